/*
 * Wires the home screen's buttons to the pages and popups they open, and refreshes notice badges
 * and the treasure box badge each time the page is shown. Start registers every listener once and
 * starts a coroutine that waits for remote config before enabling the pack controller. Nearly
 * every handler first returns while UIManager.IsLockClick is set, then plays the click sound and
 * shows its target page. Handlers that leave the home screen call HideToNextToNewPage before the
 * next page's ShowPage. The back action closes the VIP popup if it is open, and otherwise toggles
 * the exit confirmation panel.
 */
using System.Collections;
using System.Linq;
using Sydelio;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;

public class HomePage : PageBase
{
    [SerializeField] private ButtonAnimation _btaShipPage;
    [SerializeField] private ButtonAnimation _btaDronePage;
    [SerializeField] private ButtonAnimation _btaCardPage;
    [SerializeField] private ButtonAnimation _btaSetting;

    [SerializeField] private ButtonAnimation _btaDaily;
    [SerializeField] private ButtonAnimation _btaSpin;
    [SerializeField] private ButtonAnimation _btaProfile;

    //Notification
    public GameObject NotifiDaily;
    public GameObject NotifiSpin;
    public GameObject NotifiTreasure;
    public GameObject USButton;
    public ButtonAnimation _btaStartGame;

    [SerializeField] private ButtonAnimation _btaExitGame;
    [SerializeField] private ButtonAnimation _btaDontExitGame;

    public GameObject ExitPanel;

    [Header("Pack")]
    [Space(20)]
    [SerializeField] ButtonAnimation _btaBlackPanel;
    /// <summary>
    /// Stays inactive until ShowOrNotPackSale enables it once remote config allows a sale.
    /// </summary>
    [SerializeField] PackController _packController;
    /// <summary>
    /// TurnOffPack puts the pack controller back under this transform after the black panel closes.
    /// </summary>
    [SerializeField] Transform _rightPanel;

    [Header("Vip")]
    [SerializeField] ButtonAnimation _btaVip;
    public VipPopup VipPopup;
    public HomeMainPanel MainPanel;

    void ButtonSettingClicked()
    {
        UIManager.Instance.SettingPopup.ShowPage();
    }

    /// <summary>
    /// Notices are refreshed and UIManagerStatic.PageStack is cleared before base.ShowPage, then
    /// the treasure countdown is checked so NotifiTreasure can be switched on.
    /// </summary>
    public override void ShowPage()
    {
        UIManager.Instance.CheckNoticeAllPage();
        UIManagerStatic.ClearCustome(UIManagerStatic.PageStack);
        UIManager.Instance.MissionPage.CheckNotice();
        UIManager.Instance.AchievementPage.CheckNotice();
        base.ShowPage();

        CheckBadBoxCountDone();
    }

    /// <summary>
    /// Called only from Start, which runs once; calling it again would add every listener a second
    /// time, and each click would then run its handler twice.
    /// </summary>
    void AssignActionToButton()
    {
        _btaShipPage.onClick.AddListener(OpenShipPage);
        _btaDronePage.onClick.AddListener(OpenDronePage);
        _btaCardPage.onClick.AddListener(OpenEquipmentPage);
        _btaSetting.onClick.AddListener(ButtonSettingClicked);

        _btaStartGame.onClick.AddListener(ButtonPlayClicked);

        _btaDaily.onClick.AddListener(ButtonDailyRewardClicked);
        _btaSpin.onClick.AddListener(ButtonSpinClicked);
        _btaProfile.onClick.AddListener(OpenProfilePage);
        
        // Both exit buttons share ExitGame: true quits, false only hides ExitPanel.
        _btaExitGame.onClick.AddListener(() => ExitGame(true));
        _btaDontExitGame.onClick.AddListener(() => ExitGame(false));

        _btaVip.onClick.AddListener(OpenVipPopup);

        // Runs as a coroutine so it can wait for remote config without holding up the button setup
        // above.
        StartCoroutine(ShowOrNotPackSale());

        _btaBlackPanel.onClick.AddListener(TurnOffPack);
    }

    /// <summary>
    /// WaitUntil re-checks every frame until RemoteConfigExtra reports a fetch and SaleTitle is
    /// zero or more; while SaleTitle stays negative, the pack is never enabled.
    /// </summary>
    IEnumerator ShowOrNotPackSale()
    {
        yield return new WaitUntil(() => RemoteConfigExtra.RemoteFetched == true && !(RemoteConfigExtra.SaleTitle < 0));

        //Show pack
        this._packController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Start runs once per object, so hiding and showing the page again does not add more
    /// listeners.
    /// </summary>
    void Start()
    {
        AssignActionToButton();

        SetAvatar();
    }

    private void OnRewardVideoChanged(AdsEvent.OnRewardVideoChanged changed)
    {
        Debug.Log("Has data from server !!! is has video? " + changed.available);
    }

    #region UI event

    void ButtonPlayClicked()
    {
        // IsLockClick is set while LoadingPage.Loading or OnLoading runs, so taps made during a
        // loading transition are ignored here and in the handlers below.
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        HideToNextToNewPage();
        UIManager.Instance.SelectLevelPage.ShowPage();
    }

    /// <summary>
    /// Opens the shop page without choosing the aircraft or drone tab, unlike OpenShop.
    /// </summary>
    public void ButtonShipClicked()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        UIManager.Instance.ShopPage.ShowPage();
    }

    public void ButtonShopClicked()
    {
        if (UIManager.IsLockClick) return;

        SoundController.Instance.RunClickSound();
        MonoService<ConfigByFireBase>.Instance.SetData();

        UIManager.Instance.CoinShopPage.ShowPage();
    }

    public void ButtonSpinClicked()
    {
        if (UIManager.IsLockClick) return;

        HideToNextToNewPage();
        SoundController.Instance.RunClickSound();
        UIManager.Instance.SpinPage.ShowPage();
    }

    public void ButtonDailyRewardClicked()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        UIManager.Instance.DailyRewardPage.ShowPage();
    }

    public void ButtonMissionClicked()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        UIManager.Instance.MissionPage.ShowPage();
    }

    public void ButtonAchivementClicked()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        UIManager.Instance.AchievementPage.ShowPage();
    }

    public void ButtonLPClicked()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        UIManager.Instance.LPPage.ShowPage();
    }

    /// <summary>
    /// OpenPackage, OpenFirstBuy, OpenUSBuy and OpenPremium differ only in the index 0 to 3 they
    /// pass to SpecialPage.ButtonOpenFromStart, and none of them plays the click sound.
    /// </summary>
    public void OpenPackage()
    {
        if (UIManager.IsLockClick) return;

        UIManager.Instance.SpecialPage.ButtonOpenFromStart(0);
    }

    public void OpenFirstBuy()
    {
        if (UIManager.IsLockClick) return;
        UIManager.Instance.SpecialPage.ButtonOpenFromStart(1);
    }

    public void OpenUSBuy()
    {
        if (UIManager.IsLockClick) return;

        UIManager.Instance.SpecialPage.ButtonOpenFromStart(2);
    }

    public void OpenPremium()
    {
        if (UIManager.IsLockClick) return;

        UIManager.Instance.SpecialPage.ButtonOpenFromStart(3);
    }

    /// <summary>
    /// The tab is chosen before ShowPage, so the shop opens on the aircraft list when isShip is
    /// true and on the drone list otherwise.
    /// </summary>
    public void OpenShop(bool isShip)
    {
        if (UIManager.IsLockClick) return;
        if (isShip)
        {
            UIManager.Instance.ShopPage.OpenAircraftShop();
        }
        else
        {
            UIManager.Instance.ShopPage.OpenDroneShop();
        }
        SoundController.Instance.RunClickSound();
        UIManager.Instance.ShopPage.ShowPage();
    }

    public void OpenTreasure()
    {
        if (UIManager.IsLockClick) return;

        SoundController.Instance.RunClickSound();
        UIManager.Instance.TreasurePage.ShowPage();
    }

    /// <summary>
    /// OpenEquipmentPage, OpenShipPage and OpenDronePage open the same page and differ only in the
    /// EquipmentType tab. The tab is set before the home page hides and the equipment page shows.
    /// </summary>
    public void OpenEquipmentPage()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        UIManager.Instance.EquipmentPage.ButtonChangeTab(EquipmentType.Card);
        HideToNextToNewPage();
        UIManager.Instance.EquipmentPage.ShowPage();
    }

    public void OpenShipPage()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        UIManager.Instance.EquipmentPage.ButtonChangeTab(EquipmentType.Ship);
        HideToNextToNewPage();
        UIManager.Instance.EquipmentPage.ShowPage();
    }

    public void OpenDronePage()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        UIManager.Instance.EquipmentPage.ButtonChangeTab(EquipmentType.Drone);
        HideToNextToNewPage();
        UIManager.Instance.EquipmentPage.ShowPage();
    }
    #endregion

    public override void HideToBackToPrePage()
    {
        // Because && binds tighter than ||, this reads as (a tutorial controller exists and a
        // tutorial is running) or clicks are locked.
        if (TutorialController.Instance && TutorialController.Instance.IsInTutorial || UIManager.IsLockClick)
            return;

        // An open VIP popup takes the back press by itself, so the exit panel only toggles when no
        // popup is showing.
        if (VipPopup.gameObject.activeInHierarchy)
        {
            VipPopup.gameObject.SetActive(false); return;
            
        }

        // Toggling means a second back press closes the exit panel again.
        ExitPanel.SetActive(!ExitPanel.activeInHierarchy);

    }

    void ExitGame(bool state)
    {
        if (state)
            Application.Quit();
        else
        {
            ExitPanel.gameObject.SetActive(false);
        }
    }

    public void ButtonExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hands the shared CountDownBox from CountDownController to the treasure page, then switches
    /// NotifiTreasure on once that countdown is Done. This method only ever switches the badge on.
    /// </summary>
    void CheckBadBoxCountDone()
    {
        UIManager.Instance.TreasurePage.CountDownBox = MonoService<CountDownController>.Instance.CountDownBox;
        if (UIManager.Instance.TreasurePage.CountDownBox.Done)
        {
            NotifiTreasure.SetActive(true);
        }
    }

    void OpenProfilePage()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        HideToNextToNewPage();
        UIManager.Instance.ProfilePage.ShowPage();
    }
    void OpenVipPopup()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        VipPopup.ShowBuyPopup();
    }

    /// <summary>
    /// Uses the player's AvatarID as an index into AvatarData.AvatarInfor; an ID outside that
    /// collection's range throws. It runs from Start, so a later avatar change is shown only after
    /// another call.
    /// </summary>
    public void SetAvatar()
    {
        _btaProfile.GetComponent<Image>().sprite = MonoService<GameData>.Instance.AvatarData.AvatarInfor[MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.AvatarID].AvatarIcon;
    }

    /// <summary>
    /// Shows the black overlay and reparents the given pack under it. The overlay's button calls
    /// TurnOffPack, which hides the overlay and moves _packController back under _rightPanel.
    /// </summary>
    public void ShowPack(Transform pack)
    {
        _btaBlackPanel.gameObject.SetActive(true);
        pack.SetParent(_btaBlackPanel.transform);
    }

    public void TurnOffPack()
    {
        _btaBlackPanel.gameObject.SetActive(false);
        _packController.transform.SetParent(_rightPanel);
        _packController.TurnOffSale();
    }

    public void CheckShowSale()
    {
        _packController.CheckShowSale(false);
    }


}
