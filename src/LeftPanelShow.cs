using UnityEngine;
using UnityEngine.UI;

public class LeftPanelShow : MonoBehaviour
{
    public LeftPanelCard CardShow;
    public LeftPanelAircraft AircraftShow;
    [SerializeField] private ButtonAnimation _btaEquip;

    /// <summary>
    /// Shows the panel matching the item type; any other value, null included, hides both.
    /// </summary>
    public void UpdateInformation(IItemShowable item)
    {
        // case : update aircraft
        if (item is AircraftDataShow)
        {
            CardShow.ShowInformation(null);
            AircraftShow.ShowInformation(item);
        }
        // case : show card
        else if (item is CardInfo)
        {
            CardShow.ShowInformation(item);
            AircraftShow.ShowInformation(null);
        }
        else //null
        {
            CardShow.ShowInformation(null);
            AircraftShow.ShowInformation(null);
        }

        _btaEquip.gameObject.SetActive(item != null);

        // A null item counts as locked, an aircraft below level 0 is locked,
        // and a card never is.
        var isLocked = item == null;


        if (item is AircraftDataShow)
        {
            var data = item as AircraftDataShow;
            isLocked = data.CurrentLevel <= -1;
        }

         
            // For null, isLocked is true, so IsEquip is never read.
            _btaEquip.interactable = !(isLocked || item.IsEquip);

        if (isLocked)
        {
            _btaEquip.GetComponent<Image>().color = Color.gray;
            _btaEquip.GetComponentInChildren<Text>(true).text = "LOCKED";

        }
        else
        {
            _btaEquip.GetComponentInChildren<Text>(true).text = "EQUIP";

            Debug.Log("have Equipped : " + item.IsEquip);
            // An equipped item stays grey and disabled.
            _btaEquip.GetComponent<Image>().color = item.IsEquip ? Color.gray : Color.white;
        }

    }

}
