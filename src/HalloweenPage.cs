/*
 * Runs the weekend Halloween menu page. It shows the candy count and round records, lets the
 * player spend one candy to start a run, buy candy packs with gems, open the exchange page and
 * close popups. OnEnable refreshes the labels and checks the weekday. On Saturday or Sunday it
 * starts a countdown to the coming Monday midnight and enables Play. On other days Play is greyed
 * out. Awake loads two PlayerPrefs flags: one marks whether the exchange page has been opened,
 * which drives the exchange badge, and one marks whether the first-time free candy has been given.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class HalloweenPage : PageBase
{
    /// constant variables /////

    private const string BuyMoreCandy = "BUY MORE CANDIES?";
    private const string NotEnoughCandy = "NOT ENOUGH CANDY!!!";
    private const string ShowNotifiKey = "Show halloween notifi";
    private const string FirstTimeGetCandyKey = "FirstTimeGetCandy";
    /// <summary>
    /// Number of gem candy packs. It sets how many btnBuy entries are built and labelled, and it
    /// matches the two buy buttons wired to pack indices 0 and 1.
    /// </summary>
    private const int buyPackNum = 2;

    [SerializeField]
    private HalloweenExchangePage _exchangePage;
    [SerializeField]
    private GameObject _buyCandy;
    [SerializeField]
    private GameObject _inforPopup;
    [SerializeField]
    private GameObject _notifiExchange;
    [SerializeField]
    private GameObject _freeCandyPopup;
    [SerializeField]
    private Text _txtCandyNum;
    [SerializeField]
    private Text _txtBestWave;
    [SerializeField]
    private Text _txtLastPlay;
    [SerializeField]
    private Text _txtPlayInfor;
    [SerializeField]
    private Transform _twist;
    [SerializeField]
    private List<BtnBuyCandy> _lsBtnBuyCandies;
    /////////// Button ////////////
    [Header("Button")]
    [SerializeField]
    private ButtonAnimation _btnExchange;
    [SerializeField]
    private ButtonAnimation _btnPlay;
    [SerializeField]
    private ButtonAnimation _btnToBuyCandy;
    [SerializeField]
    private ButtonAnimation _btnInfor;
    [SerializeField]
    private ButtonAnimation _btnBuyCandy;
    [SerializeField]
    private ButtonAnimation _btnBuyCandies;
    [SerializeField]
    private ButtonAnimation _btnExitInfor;
    [SerializeField]
    private ButtonAnimation _btnClaimFreeCandy;
    [SerializeField]
    private ButtonAnimation _btnExitBuy;
    [SerializeField]
    private ButtonAnimation _btnTap;

    /////////// Private variables ////////////
    
    private bool _isBuyCandyAddBack = false;
    private bool _isInforAddBack = false;
    /// <summary>
    /// Stays 0 until the exchange page is first opened. While it is 0, CheckCanExchange always
    /// shows the badge.
    /// </summary>
    private int _showNotifi;
    private int _firstTimeGetCandy;
    /// <summary>
    /// Set only through SetBtnPlay, and the only check in PlayHalloween. It also stops
    /// CheckOpenHalloween from starting a second countdown on a later OnEnable during the same
    /// weekend.
    /// </summary>
    private bool _canPlay;
    private LocalCountDown _playTime;

    //////// Hide variables //////////
    [HideInInspector]
    public bool isFromShip;
    [HideInInspector]
    public bool isGetFreeCandy;

    public HalloweenExchangePage exchangePage{
        get{
            return _exchangePage;
        }
        set{
            _exchangePage = value;
        }
    }

    #region Inspector

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor. It fills the
    /// serialized references by their child paths, so renaming those children breaks the lookup.
    /// </summary>
    private void Reset()
    {
        _exchangePage = transform.Find("ExchangePage").GetComponent<HalloweenExchangePage>();
        _buyCandy = transform.Find("BuyPopup").gameObject;
        _inforPopup = transform.Find("InforPopup").gameObject;
        _txtCandyNum = transform.Find("CandyBar/txtNum").GetComponent<Text>();
        _txtBestWave = transform.Find("TxtSet/titleBestRecord/txtBestRecord").GetComponent<Text>();
        _txtLastPlay = transform.Find("TxtSet/titleLastPlay/txtLastPlay").GetComponent<Text>();
        _twist = transform.Find("BossSet/twist").transform;
        _notifiExchange = transform.Find("Infor/btnExchange/Notifi").gameObject;
        _freeCandyPopup = transform.Find("FreeCandyPopup").gameObject;

        _btnExchange = transform.Find("Infor/btnExchange").GetComponent<ButtonAnimation>();
        _btnPlay = transform.Find("BtnPlay").GetComponent<ButtonAnimation>();
        _btnToBuyCandy = transform.Find("CandyBar/btnPlus").GetComponent<ButtonAnimation>();
        _btnInfor = transform.Find("Infor/btnInfor").GetComponent<ButtonAnimation>();
        _btnBuyCandy = _buyCandy.transform.Find("BG/btnBuy1").GetComponent<ButtonAnimation>();
        _btnBuyCandies = _buyCandy.transform.Find("BG/btnBuy2").GetComponent<ButtonAnimation>();
        _btnExitInfor = _inforPopup.transform.Find("BG/btnExit").GetComponent<ButtonAnimation>();
        _btnClaimFreeCandy = _freeCandyPopup.transform.Find("BG/btnClaim").GetComponent<ButtonAnimation>();
        _btnExitBuy = _buyCandy.transform.Find("BG/btnExit").GetComponent<ButtonAnimation>();
        GetBtnBuyCandy();
    }

    /// <summary>
    /// Run from the component's context menu. _btnPlay must already be assigned, because its Text
    /// child shows the weekend status.
    /// </summary>
    [ContextMenu("Init")]
    void Init()
    {
        _txtPlayInfor = _btnPlay.transform.Find("Text").GetComponent<Text>();
    }
    #endregion

    #region Method



    private void OnEnable()
    {
        GetCandyNum();
        SetTxtWave();
        CheckOpenHalloween();
    }

    public override void Awake()
    {
        base.Awake();
        // GetInt returns 0 for a missing key, so a fresh install counts as exchange-never-opened
        // and free-candy-not-given.
        _showNotifi = PlayerPrefs.GetInt(ShowNotifiKey);
        _firstTimeGetCandy = PlayerPrefs.GetInt(FirstTimeGetCandyKey);
    }
    private void Start()
    {
        // Start runs after Awake and the first OnEnable. Pack labels and listeners are therefore
        // set up only once, even if the page is toggled many times.
        SetBtnBuyCandy();
        AddBtnEvent();
    }

    void AddBtnEvent()
    {
        _btnExchange.onClick.AddListener(OpenExchange);
        _btnPlay.onClick.AddListener(PlayHalloween);

        _btnToBuyCandy.onClick.AddListener(() =>
        {
            OpenBuyCandy(BuyMoreCandy);
        });
        _btnInfor.onClick.AddListener(OpenInfor);

        _btnBuyCandy.onClick.AddListener(() => { BuyCandy(0); });
        _btnBuyCandies.onClick.AddListener(() => { BuyCandy(1); });

        _btnExitInfor.onClick.AddListener(() => { BackPopup(_inforPopup); });

        _btnClaimFreeCandy.onClick.AddListener(ClaimFreeCandy);

        _btnExitBuy.onClick.AddListener(() => { BackPopup(_buyCandy); });

        _btnTap.onClick.AddListener(TapToBackPopup);
    }

    /// <summary>
    /// Adds one entry per pack, whose labels come from BG/btnBuy1, BG/btnBuy2, and so on. Entry i
    /// matches buyPack[i] in SetBtnBuyCandy.
    /// </summary>
    void GetBtnBuyCandy()
    {
        for (int i = 0; i < buyPackNum; i++)
        {
            _lsBtnBuyCandies.Add(new BtnBuyCandy());
            _lsBtnBuyCandies[i].txtName = _buyCandy.transform.Find("BG/btnBuy" + (i + 1).ToString() + "/txtName").GetComponent<Text>();
            _lsBtnBuyCandies[i].txtPrice = _buyCandy.transform.Find("BG/btnBuy" + (i + 1).ToString() + "/txtPrice").GetComponent<Text>();
        }
    }

    void SetBtnBuyCandy()
    {
        HalloweenData halloweenData = MonoService<GameData>.Instance.HalloweenData;
        for (int i = 0; i < buyPackNum; i++)
        {
            // Shows the pack size, for example "Buy x5" when number is 5.
            _lsBtnBuyCandies[i].txtName.text = string.Format("Buy x{0}", halloweenData.buyPack[i].number);
            _lsBtnBuyCandies[i].txtPrice.text = PriceShower.ShowPrice(halloweenData.buyPack[i].price, true);
        }
    }

    void GetCandyNum()
    {
        _txtCandyNum.text = MonoService<GameData>.Instance.Inventory.Candies.ToString();
    }

    public override void ShowPage()
    {
        base.ShowPage();

        CheckCanExchange();

        // Records Halloween as the play mode in the shared game state before any run is loaded
        // from this page.
        Service<Sydelio.GamePlayState>.Instance.ModePlay = ModePlay.Halloween;
    }

    public override void HideToBackToPrePage()
    {
        // While clicks are locked, back does nothing, so no popup or page changes mid-lock.
        if (UIManager.IsLockClick)
            return;
        // Back closes an open popup first, with the buy popup taking priority over the info popup.
        // The page itself is left only when neither popup is open.
        if (_buyCandy.activeInHierarchy)
        {
            BackPopup(_buyCandy);
        }
        else if (_inforPopup.activeInHierarchy)
        {
            BackPopup(_inforPopup);
        }
        else if (isFromShip)
        {
            base.HideToBackToPrePage();
            // Coming from the ship screen, the equipment and home pages are turned back on. The
            // flag is then cleared so the next back behaves normally.
            UIManager.Instance.EquipmentPage.gameObject.SetActive(true);
            UIManager.Instance.HomePage.gameObject.SetActive(true);

            isFromShip = false;
        }
        else
        {
            Debug.LogError("------ Hide Halloween");
            base.HideToBackToPrePage();
        }
    }

    public void PlayHalloween()
    {
        if (_canPlay)
        {
            // The candy spent is saved before the scene load starts, so leaving during loading
            // does not refund it. If the spend fails, the buy popup opens instead.
            if (MonoService<GameData>.Instance.Inventory.UseCandy(1))
            {
                MonoService<GameData>.Instance.Inventory.SaveData();
                Service<LoadingController>.Instance.LoadGamingScene();
            }
            else
            {
                OpenBuyCandy(NotEnoughCandy);
            }
        }
    }

    public void OpenExchange()
    {
        _exchangePage.ShowPage();

        // Opening the exchange page once is saved permanently, and from then on the badge shows
        // only when a reward is affordable.
        _showNotifi = 1;
        PlayerPrefs.SetInt(ShowNotifiKey, _showNotifi);
        PlayerPrefs.Save();

        SoundController.Instance.RunClickSound();
    }

    public void OpenBuyCandy(string title)
    {
        _buyCandy.SetActive(true);
        SoundController.Instance.RunClickSound();
        // The shared tap catcher is moved under the opened popup as its first child. UI draws
        // earlier siblings first, so it sits behind the popup content and picks up taps around it
        // for TapToBackPopup.
        _btnTap.transform.SetParent(_buyCandy.transform);
        _btnTap.transform.SetAsFirstSibling();
    }

    public void BackPopup(GameObject popup)
    {
        SoundController.Instance.RunClickSound();
        popup.SetActive(false);
    }

    public void OpenInfor()
    {
        _inforPopup.SetActive(true);
        _btnTap.transform.SetParent(_inforPopup.transform);
        _btnTap.transform.SetAsFirstSibling();
    }

    public void BuyCandy(int id)
    {
        // id is the pack index: 0 for btnBuy1 and 1 for btnBuy2. Candy is added only after UseGem
        // succeeds, and both player info and inventory are then saved.
        HalloweenBuyPack buyCandyPack = MonoService<GameData>.Instance.HalloweenData.buyPack[id];
        if (MonoService<GameData>.Instance.PlayerInfo.UseGem(buyCandyPack.price, true))
        {
            MonoService<GameData>.Instance.Inventory.AddCandy(buyCandyPack.number);
            // Tweens the label to the new total over half a second, scrambling digits along the
            // way.
            _txtCandyNum.DOText(MonoService<GameData>.Instance.Inventory.Candies.ToString(), .5f, scrambleMode: ScrambleMode.Numerals);

            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            MonoService<GameData>.Instance.Inventory.SaveData();

            Sydelio.Common.Events.ItemAction("halloween_buy", "candy", Sydelio.Common.Events.Category.Item,
                        buyCandyPack.number);
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem, true);
        }
    }

    void SetTxtWave()
    {
        PlayerInfo playerInfo = MonoService<GameData>.Instance.PlayerInfo;

        _txtBestWave.text = string.Format("ROUND {0}", playerInfo.halloweenBestWave);
        _txtLastPlay.text = string.Format("ROUND {0}", playerInfo.halloweenLastPlay);
    }

    void Twist()
    {
        // Multiplying by deltaTime gives a steady 5 degrees per second around the back axis at any
        // frame rate.
        _twist.Rotate(Vector3.back * 5 * Time.deltaTime);
    }

    public void CheckCanExchange()
    {
        // The badge shows if any of the first rewardNum rewards has its needed Halloween item
        // count met, or if the exchange has never been opened. The loop stops at the first match.
        // For example, with _showNotifi at 0, the first pass turns the badge on and breaks.
        for (int i = 0; i < _exchangePage.rewardNum; i++)
        {
            HalloweenRewardInfor reward = MonoService<GameData>.Instance.HalloweenData.rewardInfor[i];
            if (MonoService<GameData>.Instance.Inventory.HalloweenItems[(int)reward.needed.type] >= reward.needed.number || _showNotifi == 0)
            {
                _notifiExchange.SetActive(true);
                break;
            }
            else
                _notifiExchange.SetActive(false);
        }
    }

    void CheckGetFreeCandy()
    {
        if (isGetFreeCandy)
        {
            _freeCandyPopup.SetActive(true);
            isGetFreeCandy = false;
        }
    }

    void CheckFirstTimeGetCandy()
    {
        if (_firstTimeGetCandy == 0)
        {
            // The flag is saved before the popup shows, so the first-time popup appears once per
            // stored preferences.
            _firstTimeGetCandy = 1;
            PlayerPrefs.SetInt(FirstTimeGetCandyKey, _firstTimeGetCandy);
            PlayerPrefs.Save();
            _freeCandyPopup.SetActive(true);
        }
    }
    public void ClaimFreeCandy()
    {
        _freeCandyPopup.SetActive(false);
        // Grants 3 candies, saves them, then animates the label to the new total.
        MonoService<GameData>.Instance.Inventory.AddCandy(3);
        MonoService<GameData>.Instance.Inventory.SaveData();
        _txtCandyNum.DOText(MonoService<GameData>.Instance.Inventory.Candies.ToString(), .5f, scrambleMode: ScrambleMode.Numerals);
    }

    void GetPlayTime()
    {
        _playTime = MonoService<CountDownController>.Instance.CountDownHalloween;
        System.DateTime dateTime = System.DateTime.Now;
        // Gives the days left until Monday. Saturday (6) gives (1-6+7)%7 = 2, and Sunday (0) gives
        // (1-0+7)%7 = 1. resetTime is midnight at the start of that Monday, so MaxTime is the
        // number of seconds from now until then.
        int daysToMonday = ((int)System.DayOfWeek.Monday - (int)System.DateTime.Today.DayOfWeek + 7) % 7;
        System.DateTime resetTime = System.DateTime.Today.AddDays(daysToMonday);
        System.TimeSpan timeSpan = resetTime - dateTime;
        _playTime.MaxTime = (int)timeSpan.TotalSeconds;
    }

    void SetBtnPlay(bool canPlay, bool isGrayScale, bool isShiny, bool canUseAni)
    {
        _2dxFX_GrayScale grayScale = _btnPlay.GetComponent<_2dxFX_GrayScale>();
        _2dxFX_Shiny_Reflect shiny = _btnPlay.GetComponent<_2dxFX_Shiny_Reflect>();
        // Both effects are switched off first, then set from the arguments, so a stale effect
        // never stays on.
        grayScale.enabled = shiny.enabled = false;
        _btnPlay.canUseAni = canUseAni;
        _canPlay = canPlay;
        grayScale.enabled = isGrayScale;
        shiny.enabled = isShiny;
    }

    void CheckOpenHalloween()
    {
        System.DayOfWeek day = System.DateTime.Now.DayOfWeek;
        if (day == System.DayOfWeek.Saturday || day == System.DayOfWeek.Sunday)
        {
            if (!_canPlay)
            {
                GetPlayTime();
                // Each tick writes the remaining time on the Play button. When the countdown
                // completes, the tick handler is dropped and Play goes back to its weekday grey
                // state.
                _playTime.OnTick += () =>
                {
                    _txtPlayInfor.text = string.Format("Ends in {0}", _playTime.GetTime());
                };
                _playTime.StartCountDown(true);
                _playTime.OnComplete = () =>
                {
                    _playTime.OnTick = null;
                    _txtPlayInfor.text = "Only for weekend";
                    SetBtnPlay(false, true, false, false);
                };
                SetBtnPlay(true, false, true, true);
            }
        }
        else
        {
            // The countdown may not exist yet on weekdays, so the tick handler is cleared only
            // when it does.
            if(_playTime)
                _playTime.OnTick = null;
            _txtPlayInfor.text = "Only for weekend";
            SetBtnPlay(false, true, false, false);
        }

    }

    void Update()
    {
        Twist();
    }

    /// <summary>
    /// Handler for the tap catcher. It closes whichever popup is open, checking the buy popup
    /// first.
    /// </summary>
    void TapToBackPopup()
    {
        if(_buyCandy.activeInHierarchy){
             BackPopup(_buyCandy);
        }
        else if(_inforPopup.activeInHierarchy){
            BackPopup(_inforPopup);
        }
    }
    #endregion

}
