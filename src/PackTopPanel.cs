/*
 * Fills the upper part of the pack popup with line and frame art from the popup's decor list, the
 * pack name, the matching ship model and the bonus rewards. Pack types ordered before ChampionPack
 * show one bonus item. The rest show a drone, without a count, next to the bonus item.
 */
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackTopPanel : MonoBehaviour
{
    [SerializeField] Image _topLine;
    [SerializeField] Image _botLine;
    [SerializeField] Image _shipFrame;
    [SerializeField] Text _txtPackName;
    [SerializeField] List<GameObject> _lsShip;

    [Header("one bonus")]
    [SerializeField] GameObject _oneBonus;
    [SerializeField] PackBonusItem _oneItem;

    [Header("two bonus")]
    [SerializeField] GameObject _twoBonus;
    [SerializeField] PackBonusItem _drone;
    [SerializeField] PackBonusItem _twoItem;

    void SetActiveBonus(bool oneBonus, bool twoBonus)
    {
        _oneBonus.SetActive(oneBonus);
        _twoBonus.SetActive(twoBonus);
    }

    public void SetTop(PackType type)
    {
        var decor = UIManager.Instance.PackPopup.PackDecors[(int)type];
        var shipSale = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];

        _topLine.sprite = _botLine.sprite = decor.Line;

        // All ships are hidden first so that only the one at the pack type's index stays visible;
        // the list must follow the enum order.
        _lsShip.ForEach(ship =>
        {
            ship.gameObject.SetActive(false);
        });

        _lsShip[(int)type].gameObject.SetActive(true);

        _txtPackName.text = shipSale.PackName;
        _shipFrame.sprite = decor.ShipFrame;


        if (type < PackType.ChampionPack)
        {
            SetActiveBonus(true, false);
            _oneItem.SetItem(shipSale.BonusReward.Icon, shipSale.BonusReward.Number);
        }
        else
        {
            SetActiveBonus(false, true);
            // The drone icon comes from the upgrade data at the pack's drone id.
            _drone.SetItem(MonoService<GameData>.Instance.DronesUpgradeData.Drones[shipSale.DroneId].Icon, 1, false);
            _twoItem.SetItem(shipSale.BonusReward.Icon, shipSale.BonusReward.Number);
        }
    }
}
