/*
 * Controls the home screen's expandable list of sale pack buttons. Awake maps the first four
 * children to pack types. CheckShowSale then shows only the packs the player has not bought for
 * the current remote-config sale, and hides the whole list when the sale is off or no pack
 * remains. Clicking the toggle runs that check again and lets Update spread the buttons apart,
 * while TurnOffSale hides them and collapses the spacing again.
 */
using Sydelio.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PackController : MonoBehaviour
{
    [SerializeField] ButtonAnimation _btnShowPack;
    [SerializeField] VerticalLayoutGroup _layout;
    Dictionary<PackType, GameObject> _dicPack;
    bool _isShow;
    private void Awake()
    {
        AddDic();
    }
    void Start()
    {
        _btnShowPack.onClick.AddListener(OnShowPackClick);
        CheckShowSale(false);
    }
    void AddDic()
    {
        // The map is filled only once, and the child order in the hierarchy decides which button
        // belongs to which pack.
        if (_dicPack == null || _dicPack.Count == 0)
        {
            _dicPack = new Dictionary<PackType, GameObject>();
            _dicPack.Add(PackType.DarkPack, transform.GetChild(0).gameObject);          
            _dicPack.Add(PackType.JusticePack, transform.GetChild(1).gameObject);
            _dicPack.Add(PackType.ChampionPack, transform.GetChild(2).gameObject);
            _dicPack.Add(PackType.Runner, transform.GetChild(3).gameObject);
        }
    }
    public void CheckShowSale(bool isNeedShowPack = true)
    {
        var titleSale = RemoteConfigExtra.SaleTitle;
        if (titleSale < 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // BigSale checks only ChampionPack and Runner again, so the other two buttons keep
            // whatever state they already had.
            switch ((PackTitle)titleSale)
            {
                case PackTitle.BigSale:
                    CheckBoughtPack(PackType.ChampionPack);
                    CheckBoughtPack(PackType.Runner);
                    break;
                case PackTitle.SpecialSale:
                case PackTitle.SuperSale:
                    CheckBoughtPack(PackType.ChampionPack);
                    CheckBoughtPack(PackType.Runner);
                    CheckBoughtPack(PackType.DarkPack);
                    CheckBoughtPack(PackType.JusticePack);
                    break;
            }
            if (!_dicPack.ToList().Exists(item => item.Value.activeInHierarchy))
            {
                gameObject.SetActive(false);
            }
            // On the first call from Start, the visibility test still runs and may disable the
            // list; after it, every button is hidden until the toggle is pressed.
            if (!isNeedShowPack)
            {
                _dicPack.ToList().ForEach(item => { item.Value.SetActive(false); });
            }
        }
       
    }

    void CheckBoughtPack(PackType type)
    {
        var data = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];
        // A pack counts as bought when its base product id, not the suffixed sale id, is in the
        // player's purchase list.
        var bought = MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Exists(item => string.Equals(item, data.IAP)
        );
        _dicPack[type].gameObject.SetActive(!bought);
    }
    void OnShowPackClick()
    {
        _isShow = true;
        CheckShowSale();
        UIManager.Instance.HomePage.ShowPack(transform);
    }
    public void TurnOffSale()
    {
        _dicPack.ToList().ForEach(pack =>
        {
            pack.Value.SetActive(false);
        });
        _layout.spacing = -160;          
        _isShow = false;
    }
    private void Update()
    {
        // Spacing grows by 20 per frame, so from the collapsed -160 it takes ten frames to reach
        // 40, where this check stops it.
        if (_isShow && _layout.spacing < 40)
        {
            _layout.spacing += 20f;
        }
    }
}
