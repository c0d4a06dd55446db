/*
 * Shows the strongest aircraft each time the panel is enabled, finding the player's record for it
 * by name.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class AircraftUpdateRank : MonoBehaviour
{
    [SerializeField] private Image _aircraftShip;
    [SerializeField] private Text _aircraftName;
    [SerializeField] private Text _power;
    [SerializeField] private Text _winrate;
    [SerializeField] private Text _level;

    private void OnEnable()
    {
        ShipUpgradeData ship = MonoService<GameData>.Instance.GetStrongestAircraft();
        int index = MonoService<GameData>.Instance.ShipsUpgradeData.GetIndex(ship.Name);
        ShipDataInfor data = MonoService<GameData>.Instance.CurrentAircraftData.Ships[index];

        _aircraftShip.sprite = ship.Icon;
        _aircraftShip.SetSizeFollowWidth(120);

        _aircraftName.text = ship.Name;
        // From level 1 up this reads Levels[Level - 1], e.g. Level 2 reads Levels[1]; level 0 uses
        // the base value.
        _power.text = data.Level >= 1 ? ship.Levels[data.Level - 1].CombatPower.ToString() : ship.CombatPower.ToString();
        // No fights shows 100 %; 3 wins in 4 fights shows 75 %.
        _winrate.text = data.Fight == 0 ? "100 %" : ((float)data.Win / data.Fight * 100).ToString("###,##0") + " %";
        _level.text = (data.Level + 1).ToString();
    }
}
