/*
 * Shows either a Try button or a Type object in the bottom bar, depending on whether the equipment
 * page's selected tab is Card.
 */
using UnityEngine;
using UnityEngine.UI;
public class BottomPanelCard : MonoBehaviour
{
    public GameObject Try;
    public GameObject Type;
    bool _canTry;
    public void ChangeTab()
    {
        _canTry = EquipmentPage.TypeItemSelected != EquipmentType.Card;
        Try.SetActive(EquipmentPage.TypeItemSelected != EquipmentType.Card);
        Type.SetActive(EquipmentPage.TypeItemSelected == EquipmentType.Card);
    }
    /// <summary>
    /// Reads the flag ChangeTab sets, so ChangeTab must run first for each tab; Try shows only for
    /// an aircraft at level -1 outside the Card tab.
    /// </summary>
    public void CheckTryShip(IItemShowable haventBuy)
    {
        var aircraftData = haventBuy as AircraftDataShow;
        Try.SetActive(aircraftData != null && aircraftData.CurrentLevel == -1 && _canTry);
    }
}
