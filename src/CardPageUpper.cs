/*
 * Passes a selected item to the left and right info panels and switches the upper area between
 * that info view and the card upgrade panel, handing the shown card across in each direction.
 */
using UnityEngine;
using UnityEngine.UI;
public class CardPageUpper : MonoBehaviour
{
    public RightPanelShow RightPanel;
    public LeftPanelShow LeftPanel;
    public CardUpgradePanel UpgradePanel;

    public void UpdateInformation(IItemShowable item)
    {
        RightPanel.UpdateInformation(item);
        LeftPanel.UpdateInformation(item);
    }

    public bool AddItemToIngredient(IItemShowable item)
    {
        return UpgradePanel.AddItemToIngredient(item);
    }

    /// <summary>
    /// The upgrade panel gets whatever card the left panel is showing, so UpdateInformation must
    /// have run before this.
    /// </summary>
    public void OpenUpgrade()
    {
        UIManager.Instance.EquipmentPage.ShowUperInfomation(false);
        var card = LeftPanel.CardShow.Data;
        UpgradePanel.gameObject.SetActive(true);
        UpgradePanel.SetMainData(card);
        RightPanel.gameObject.SetActive(false);
        LeftPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both info panels are refilled from the upgrade panel's main item, so stats changed by an
    /// upgrade appear on return.
    /// </summary>
    public void OpenInfomation()
    {
        UIManager.Instance.EquipmentPage.ShowUperInfomation(true);
        var card = UpgradePanel.MainItem.Data;
        RightPanel.UpdateInformation(card);
        LeftPanel.UpdateInformation(card);
        UpgradePanel.gameObject.SetActive(false);
        RightPanel.gameObject.SetActive(true);
        LeftPanel.gameObject.SetActive(true);
    }
}
