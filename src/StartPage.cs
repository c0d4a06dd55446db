/*
 * Hosts the pre-game item page together with a buy-item popup and a combat-power warning, and
 * makes back navigation close an open popup before leaving the page.
 */
using Sydelio;
using UnityEngine;

public class StartPage : PageBase
{
    public SelectItemStartGameUI ItemPage;
    public PopupBuyItem PopupBuyItem;
    public CombatPowerAnnoune WarningCp;
    /// <summary>
    /// Routes the item page's exit and the warning's upgrade button through this page before
    /// base.Awake runs.
    /// </summary>
    public override void Awake()
    {
        ItemPage.BackButton = HideToBackToPrePage;
        WarningCp.OnUpgradeClick = OpenUpgradePage;
        base.Awake();
    }

    void Start()
    {
        _btnBack.onClick.RemoveAllListeners();
        _btnBack.onClick.AddListener(TapToBack);
    }

    private void TapToBack()
    {
        if (PopupBuyItem.gameObject.activeInHierarchy)
        {
            PopupBuyItem.OnBtnExitClick();

        }
        else
            HideToBackToPrePage();
    }

    public override void ShowPage()
    {
        ShowItemPage();
        base.ShowPage();
    }

    private void ShowItemPage()
    {
        ItemPage.gameObject.SetActive(true);
        PopupBuyItem.gameObject.SetActive(false);
        WarningCp.gameObject.SetActive(false);
    }


    public void ShowWanring()
    {
        WarningCp.SetData();
        WarningCp.gameObject.SetActive(true);
    }

    public void OpenUpgradePage()
    {
        HideToBackToPrePage();
        UIManager.Instance.HomePage.OpenShipPage();
    }

    public override void HideToBackToPrePage()
    {
        // && binds tighter than ||, so either popup being present and active sends the user back
        // to the item page instead of leaving the page.
        if (PopupBuyItem != null && PopupBuyItem.gameObject.activeInHierarchy ||
        WarningCp != null && WarningCp.gameObject.activeInHierarchy)
        {
            ShowItemPage();
            return;
        }

        base.HideToBackToPrePage();
    }
}
