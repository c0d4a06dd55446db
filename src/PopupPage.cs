/*
 * Runs the in-game popup page for revive, game over, win, pause, the Halloween and Endless end
 * screens and the boss-battle results, showing one popup at a time. Awake builds the popup list
 * and wires each child popup's button callbacks to the handlers here. Each Show method hides every
 * popup, activates one, sets NamePage where it has one and calls ShowPage; most also freeze play
 * with Time.timeScale = 0. Leaving handlers restore the time scale, stop the game, put a
 * page-setup action in UIManager.ActionLoadPage and then load the UI scene. _numberRevive and
 * _isWatchVideo hold the revive state across popups.
 */
using System.Collections;
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupPage : PageBase
{
    /// <summary>
    /// Caps paid revives per run: CheckShowOver offers the revive popup only while _numberRevive is
    /// 0 or 1, which keeps it a valid index into _goldRevives and _gemRevives.
    /// </summary>
    private const int MaximumNumberRevive = 2;
    [SerializeField] private string _popupRevive;
    [SerializeField] private string _popupGameOver;
    [SerializeField] private string _popupWin;
    [SerializeField] private string _popupPause;
    [SerializeField] private float _timeDelayAds;

    [SerializeField] private GameObject _gameoverObj;
    [SerializeField] private GameObject _gameWinnObj;
    [SerializeField] private GameObject _gamePauseObj;
    [SerializeField] private GameObject _gameRevive;
    [SerializeField] private GameObject _moreGame;
    [SerializeField] private GameObject _halloweenEndgame;
    [SerializeField] private EndlessEndgamePopup _endlessEndgame;
    [SerializeField] private BossBattlePopUpController _bossBattleCompletePopup;
    [SerializeField] private BossBattlePopUpController _bossBattleOverPopup;
    [SerializeField] private SkipBossBattlePopup _skipBossBattlePopup;
    /// <summary>
    /// Revive price buttons whose _Saturation SetupColor sets from whether the player can pay.
    /// </summary>
    [SerializeField] private _2dxFX_ColorChange[] _buttonCoins;
    [SerializeField] private _2dxFX_ColorChange[] _buttonGems;
    [SerializeField] private _2dxFX_ColorChange[] _buttonVideo;
    /// <summary>
    /// Revives used in the current run. It indexes the price arrays, rises after each revive and
    /// goes back to 0 on game over, map, replay, next and ship upgrade.
    /// </summary>
    [SerializeField] private int _numberRevive;

    [Header("Revive")]
    [SerializeField] private int[] _goldRevives = { 500, 100 };
    [SerializeField] private int[] _gemRevives = { 2, 4 };

    private int countWin = 0;
    /// <summary>
    /// Set after a rewarded video has been used on the revive popup, so the video button only works
    /// once. It is cleared when a game over, win, map or replay starts a new round.
    /// </summary>
    private bool _isWatchVideo = false;
    /// <summary>
    /// PlayerPrefs key for the win counter that decides when a win interstitial is due.
    /// </summary>
    private const string KeyAds = "ShowFullWin";

    public Text GoldShow;
    public Text GemShow;

    public string SwordManIos;
    public string SwordManAndroid = "com.swordman.monsterhunter";
    public string OverdriveIos;
    public string OverdriveAndroid = "com.swordfighting.stickmanshadow";
    private List<GameObject> popupGameObjects;

    private void InitPopups()
    {
        // HideAllPopup walks this list, so a popup left out of it would stay open under the next
        // one.
        popupGameObjects = new List<GameObject> {_gameoverObj, _gameWinnObj, _gamePauseObj, _gameRevive, _moreGame, _halloweenEndgame, _endlessEndgame.gameObject, _bossBattleCompletePopup.gameObject, _bossBattleOverPopup.gameObject, _skipBossBattlePopup.gameObject};
    }

    private void Awake()
    {
        // Must run before the wiring calls below, which read serialized references that PageBase's
        // setup does not touch.
        base.Awake();
        InitPopups();
        AddActionRevive();
        AddActionPause();
        AddActionHalloween();
        AddActionEndless();
    }

    private void AddActionRevive()
    {
        // The child popups only raise callbacks; the actual revive, pause and claim logic lives in
        // this class.
        var controler = _gameRevive.GetComponent<RevicePopup>();
        controler.OnCoinClick = ButtonCoinReviveClick;
        controler.OnGemClick = ButtonGemReviveClick;
        controler.OnVideoClick = ButtonVideoReviveClick;
        controler.OnBackClick = ButtonRevivePopupQuitClick;
    }

    private void AddActionPause()
    {
        var controler = _gamePauseObj.GetComponent<PopupPause>();
        controler.OnMapClick = ButtonMapClick;
        controler.OnPlayClick = ButtonContinueClick;
        controler.OnReplayClick = ButtonReplayClick;
    }
    
    private void AddActionHalloween()
    {
        var controler = _halloweenEndgame.GetComponent<HalloweenEndgamePopup>();
        controler.OnClaimClick = ButtonHalloweenClaim;
    }

    private void AddActionEndless()
    {
        // Saying no on the Endless popup just closes the page and resumes play, the same as
        // Continue on the pause popup.
        _endlessEndgame.OnNoClick = ButtonContinueClick;
        _endlessEndgame.OnClaimClick = ButtonEndlessClaim;
    }

    public void CheckShowOver()
    {
        // A trial run never offers a revive. It stops the game and returns to the equipment page
        // through the loading scene.
        if (Service<GamePlayState>.Instance.IsTry)
        {
            GameController.Instance.StopGame();
            UIManager.ActionLoadPage = () => UIManager.Instance.ShowEquipmentPage();
            Service<LoadingController>.Instance.LoadUIScene();
        }
        else
        {
            // Example: on the first death _numberRevive is 0, so the revive popup opens; after two
            // paid revives it is 2 and the run ends.
            if (_numberRevive < MaximumNumberRevive)
            {
                ShowRevivePopup();
                return;
            }

            // Reset here so the next run starts with full revives, before the game over popup
            // reads it.
            _numberRevive = 0;
            ShowGameoverPopup();
            if (!GameData.IsRemoveAds) Ads.ShowInterstitial("game_over");
        }
    }

    public void ShowSkipBossBattle(UnityAction startAttackBeforeHidePage, UnityAction destroyBoss)
    {
        ShowPage();
        _skipBossBattlePopup.SetActionSkipBossBattle(startAttackBeforeHidePage, destroyBoss);
    }

    /// <summary>
    /// Shows the game-over interstitial and finishes on the next frame.
    /// </summary>
    private IEnumerator ShowFullGameOver()
    {
        Ads.ShowInterstitial("game_over");
        yield return null;
    }

    public void ShowHalloweenPopup()
    {
        if (!GameData.IsRemoveAds)
        {
            Ads.ShowInterstitial("game_over_halloween");
        }
        // Reports the wave count reached as the level completed in Halloween mode.
        Events.LevelComplete(Singleton<HalloweenModeController>.Instance.waves.ToString(), "Halloween");
        Time.timeScale = 0;
        HideAllPopup();
        _halloweenEndgame.SetActive(true);
        ShowPage();
    }

    public void ShowEndlessPopup(bool isGameOver)
    {
        Time.timeScale = 0;
        HideAllPopup();
        _endlessEndgame.gameObject.SetActive(true);
        // A real game over shows an interstitial and the result view; otherwise the popup opens in
        // MakeSure mode, used when the player asks to leave.
        if (isGameOver)
        {
            if (!GameData.IsRemoveAds)
            {
                Ads.ShowInterstitial("game_over_endless");
            }
            _endlessEndgame.GameOver();
        }
        else
        {
            _endlessEndgame.MakeSure();
        }

        ShowPage();
    }

    public void ShowGameoverPopup()
    {
        //Reset watch video
        _isWatchVideo = false;
        QuestController.Instance.SaveData();
        LogEvent.FinishLevel(Service<GamePlayState>.Instance.ModePlay, LevelManager.GetLevel, false);
        NamePage = _popupGameOver;
        // Clears the trial flag so the next CheckShowOver takes the normal revive path.
        Service<GamePlayState>.Instance.IsTry = false;
        //stop game
        Time.timeScale = 0;
        HideAllPopup();
        //show game over page
        _gameoverObj.SetActive(true);
        ShowPage();
    }

    public void ShowGameWinPopup()
    {
        _isWatchVideo = false;
        var mode = Service<GamePlayState>.Instance.ModePlay;
        // Endless mode reports CurrentEndless + 1 as the level, so an index of 0 is logged as
        // level 1.
        var level = mode == ModePlay.Endless ? Singleton<EndlessModeControler>.Instance.CurrentEndless + 1 : LevelManager.GetLevel;
        LogEvent.FinishLevel(mode, level, true);
        LogEvent.GetCoin(mode, level, Service<GamePlayState>.Instance.InGameCoin);

        // Coins collected during the run are added to the saved gold only on a win.
        MonoService<GameData>.Instance.PlayerInfo.AddGold(Service<GamePlayState>.Instance.InGameCoin);
        ShowWin();
        // Win counter kept in PlayerPrefs across sessions. Example: first win stores 1 and shows
        // no ad; the second stores 2 and asks for an interstitial, whose callback sets the count
        // back to 0.
        countWin = PlayerPrefs.GetInt(KeyAds, 0) + 1;
        PlayerPrefs.SetInt(KeyAds, countWin);
        if (countWin >= 2 && !GameData.IsRemoveAds)
        {
            StartCoroutine(ShowFullWin());
        }
    }
    
    private IEnumerator ShowFullWin()
    {
        Ads.ShowInterstitial("game_win", () =>
        {
            PlayerPrefs.SetInt(KeyAds, 0);
        });
        // Waits _timeDelayAds of real time, since timeScale may be 0 while the popup is open.
        yield return new WaitForSecondsRealtime(_timeDelayAds);
    }
    
    private void ShowWin()
    {
        QuestController.Instance.SaveData();
        NamePage = _popupWin;
        HideAllPopup();
        _gameWinnObj.SetActive(true);
        ShowPage();
    }


    public void ShowRevivePopup()
    {
        Time.timeScale = 0;
        NamePage = _popupRevive;
        QuestController.Instance.SaveData();
        HideAllPopup();
        _gameRevive.SetActive(true);
        // Must run after the popup is activated and while _numberRevive still points at the
        // upcoming revive, so prices and button states match.
        SetupColor();
        ShowPage();
    }

    public void ShowGamePausePopup()
    {
        QuestController.Instance.SaveData();
        NamePage = _popupPause;
        Time.timeScale = 0;
        HideAllPopup();
        _gamePauseObj.SetActive(true);
        ShowPage();
    }

    public void ShowGameWinBossBattle(BossBattleLoader.BossBattleMode mode, List<int> gifts, int gem, int coin, int totalStages, int indexStagesClear)
    {
        HideAllPopup();
        ShowPage();
        // Boss-battle popups switch the first child on themselves, after ShowPage, because they do
        // not go through the NamePage setup the other Show methods use.
        transform.GetChild(0).gameObject.SetActive(true);
        _bossBattleCompletePopup.gameObject.SetActive(true);
        _bossBattleCompletePopup.ShowWinPopUp(mode, gifts, gem, coin, totalStages, indexStagesClear);
    }
    

    public void ShowGameOverBossBattle(BossBattleLoader.BossBattleMode mode, int totalStages, int indexStagesClear)
    {
        HideAllPopup();
        ShowPage();
        transform.GetChild(0).gameObject.SetActive(true);
        _bossBattleOverPopup.gameObject.SetActive(true);
        _bossBattleOverPopup.ShowOverPopUp(mode, totalStages, indexStagesClear);
    }

    private void HideAllPopup()
    {
        // Lets a Show method run before Awake has built the list.
        if (popupGameObjects == null)
        {
            InitPopups();
        }
        for (int i = 0; i < popupGameObjects.Count; i++)
        {
            if (popupGameObjects[i].activeSelf)
            {
                popupGameObjects[i].SetActive(false);
            }
        }
    }

    public void SetupColor()
    {
        for (int i = 0; i < _buttonVideo.Length; i++)
        {
            // The video button gets -1 only when ads are enabled, a rewarded video is ready and
            // none has been used yet; otherwise 0.
            _buttonVideo[i]._Saturation = (Build.IsAdsEnable && Ads.HasRewardVideo()) && !_isWatchVideo ? -1 : 0;
        }

        for (int i = 0; i < _buttonGems.Length; i++)
        {
            // Gem and coin buttons get -1 when the player holds enough for the current price, else
            // 0.
            _buttonGems[i]._Saturation = MonoService<GameData>.Instance.PlayerInfo.CheckGem(_gemRevives[_numberRevive]) ? -1 : 0;
        }

        for (int i = 0; i < _buttonCoins.Length; i++)
        {
            _buttonCoins[i]._Saturation = MonoService<GameData>.Instance.PlayerInfo.CheckGold(_goldRevives[_numberRevive]) ? -1 : 0;
        }

        GoldShow.text = _goldRevives[_numberRevive].ToString();
        GemShow.text = _gemRevives[_numberRevive].ToString();
    }

    public void ButtonMapClick(bool fromInGamePopup = false)
    {
        _isWatchVideo = false;
        SoundController.PlayBackgroundSound(SoundController.Instance.Menu);
        _numberRevive = 0;
        SoundController.Instance.RunClickSound();

        // In Endless mode leaving goes through the Endless popup in MakeSure mode instead of
        // loading the map right away.
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
        {
            ShowEndlessPopup(false);
            return;
        }

        // Time scale is restored before leaving, since the popups set it to 0.
        Time.timeScale = 1;
        GameController.Instance.StopGame();
        HideToNextToNewPage();
        // Assigned before LoadUIScene is called. It drops the start page when the call came from
        // an in-game popup, always drops the boss-battle page, then opens level select.
        UIManager.ActionLoadPage = () =>
        {
            if (fromInGamePopup)
            {
                UIManagerStatic.RemovePageFromStack<PageBase>(UIManagerStatic.PageStack, RemovePageNameFromStack.StartPage);
            }
            UIManagerStatic.RemovePageFromStack<PageBase>(UIManagerStatic.PageStack, RemovePageNameFromStack.BossBattlePage);
            UIManager.Instance.SelectLevelPage.ShowPage();
        };
        Service<LoadingController>.Instance.LoadUIScene();
    }

    public void ButtonReplayClick()
    {
        _isWatchVideo = false;
        SoundController.PlayBackgroundSound(SoundController.Instance.Menu);
        _numberRevive = 0;
        SoundController.Instance.RunClickSound();
        // Halloween, Boss and Endless runs route to their own end flows instead of restarting.
        switch (Service<GamePlayState>.Instance.ModePlay)
        {
            case ModePlay.Halloween:
                ShowHalloweenPopup();
                return;
            case ModePlay.Boss:
                ButtonGoSelectBossBattleClick();
                return;
            case ModePlay.Endless:
                ShowEndlessPopup(false);
                return;
        }

        Time.timeScale = 1;
        GameController.Instance.StopGame();
        // Clears power-ups and score so the next run starts from base values.
        ResetCurrentData();

        HideToNextToNewPage();
        UIManager.ActionLoadPage = () => { UIManager.Instance.TopBarController.gameObject.SetActive(true); };
        Service<LoadingController>.Instance.LoadUIScene();
    }

    public void ButtonHalloweenClaim()
    {
        SoundController.PlayBackgroundSound(SoundController.Instance.Menu);
        Time.timeScale = 1;
        GameController.Instance.StopGame();
        ResetCurrentData();
        UIManager.Instance.GamePage.HideToNextToNewPage();
        HideToNextToNewPage();

        // Empty action, so leaving from here only loads the UI scene with no page set up.
        UIManager.ActionLoadPage = () =>
        {

        };
        Service<LoadingController>.Instance.LoadUIScene();
    }

    private void ButtonEndlessClaim()
    {
        SoundController.PlayBackgroundSound(SoundController.Instance.Menu);
        Time.timeScale = 1;
        GameController.Instance.StopGame();
        ResetCurrentData();
        UIManager.Instance.GamePage.HideToNextToNewPage();
        HideToNextToNewPage();

        UIManager.ActionLoadPage = () =>
        {

        };
        Service<LoadingController>.Instance.LoadUIScene();
    }

    public void ButtonNextClick()
    {
        SoundController.PlayBackgroundSound(SoundController.Instance.Menu);
        _numberRevive = 0;
        SoundController.Instance.RunClickSound();
        Time.timeScale = 1;
        GameController.Instance.StopGame();
        ResetCurrentData();
        UIManager.Instance.GamePage.HideToNextToNewPage();
        HideToNextToNewPage();
        UIManager.ActionLoadPage = () =>
        {
            UIManager.Instance.HomePage.HideToNextToNewPage();
            // At or past the last level index (NumLevelOfGame - 1) an announcement is shown and
            // the level is not advanced. Example: with 20 levels, index 19 shows the announcement;
            // index 5 moves to 6 and opens the start page.
            if (Service<GamePlayState>.Instance.CurrentLevelSelect >= GameConfig.Instance.NumLevelOfGame - 1)
            {
                UIManager.Instance.Announce.StartAnnounce(string.Empty, "We will update next map soon, Thanks!!!");
            }
            else
            {
                Service<GamePlayState>.Instance.CurrentLevelSelect++;
                UIManager.Instance.StartPage.ShowPage();
            }

            UIManager.Instance.TopBarController.gameObject.SetActive(true);
        };
        Service<LoadingController>.Instance.LoadUIScene();
    }

    public void ButtonShopClick()
    {
        SoundController.Instance.RunClickSound();
    }

    public void ButtonUpgradeShipClick()
    {
        SoundController.Instance.RunClickSound();
        Time.timeScale = 1;
        _numberRevive = 0;
        GameController.Instance.StopGame();
        ResetCurrentData();

         UIManager.ActionLoadPage = () =>
         {
             // Clears the page stack down to home before opening the equipment page on the ship
             // tab.
             UIManagerStatic.ClearFromTopToHome<PageBase>(UIManagerStatic.PageStack);
             UIManager.Instance.TopBarController.gameObject.SetActive(true);
             EquipmentPage.LastTypeEquipmentPage = EquipmentType.Ship;
             UIManager.Instance.EquipmentPage.ShowPage();
         };
         HideToNextToNewPage();
         Service<LoadingController>.Instance.LoadUIScene();
    }

    public void ButtonContinueClick()
    {
        SoundController.Instance.RunClickSound();
        Time.timeScale = 1;
        // Only closes the popup and restores time; the run goes on where it stopped.
        HideToNextToNewPage();
    }

    public void ButtonGoSelectBossBattleClick()
    {
        UIManager.ActionLoadPage = () =>
        {
            UIManagerStatic.RemovePageFromStack<PageBase>(UIManagerStatic.PageStack, RemovePageNameFromStack.StartPage);
        };
        HideToNextToNewPage();
        Service<LoadingController>.Instance.LoadUIScene();
    }
    
    public void ButtonVideoReviveClick()
    {
        // One video revive per revive popup session until _isWatchVideo is cleared.
        if (_isWatchVideo) return;
        MonoService<GameData>.Instance.DontLoadAds();
        // The first callback revives the player, closes the page and counts the revive; the second
        // only marks the video as used and updates the button look. Both set _isWatchVideo before
        // updating, so every video button gets 0.
        Ads.ShowRewardVideo("Revive", () =>
        {
            _isWatchVideo = true;
            for(int i = 0;i < _buttonVideo.Length;i++)
            {
                _buttonVideo[i]._Saturation = (Ads.HasRewardVideo() && !_isWatchVideo) ? -1 : 0;
            }
            PlayerController.Instance.RevivePlayer();
            HideToNextToNewPage();
            // Raised after the revive, so the next CheckShowOver sees the used count.
            _numberRevive++;
        }, () =>
        {
            _isWatchVideo = true;
            for(int i = 0;i < _buttonVideo.Length;i++)
            {
                _buttonVideo[i]._Saturation = (Ads.HasRewardVideo() && !_isWatchVideo) ? -1 : 0;
            }
        });
    }

    public void ButtonCoinReviveClick()
    {
        // UseGold returns false when the player cannot pay; the popup then stays open and nothing
        // changes.
        if (!MonoService<GameData>.Instance.PlayerInfo.UseGold(_goldRevives[_numberRevive])) return;
        PlayerController.Instance.RevivePlayer();
        // Logs the spend as a negative amount, using the price at the current index before
        // _numberRevive is raised.
        Events.CurrencyFlow("Revive", -_goldRevives[_numberRevive], Events.Currency.Coin);
        HideToNextToNewPage();
        _numberRevive++;
    }

    public void ButtonGemReviveClick()
    {
        if (!MonoService<GameData>.Instance.PlayerInfo.UseGem(_gemRevives[_numberRevive])) return;
        PlayerController.Instance.RevivePlayer();
        Events.CurrencyFlow("Revive", -_gemRevives[_numberRevive], Events.Currency.Gem);
        HideToNextToNewPage();
        _numberRevive++;
    }

    public void ButtonRevivePopupQuitClick()
    {
        SoundController.Instance.RunClickSound();
        SoundController.PlayBackgroundSound(SoundController.Instance.Menu);
        // Quitting the revive popup counts as a loss and records the finished game before showing
        // game over.
        Events.LevelGameOver(Service<GamePlayState>.Instance.CurrentLevelSelect.ToString(), 1);
        MonoService<GameData>.Instance.CurrentAircraftData.FinishGame(false);
        ShowGameoverPopup();
        // The interstitial is delayed by _timeDelayAds real seconds and only shown if ads are
        // enabled at that point.
        if (!GameData.IsRemoveAds) StartCoroutine(DelayShowFull());
    }

    private IEnumerator DelayShowFull()
    {
        yield return new WaitForSecondsRealtime(_timeDelayAds);
        if (Build.IsAdsEnable)
        {
            Ads.ShowInterstitial("revive_popup");
        }
    }

    public void ResetCurrentData()
    {
        PlayerController.Instance.IsSuper = false;
        PlayerController.Instance.PlayerBulletLevel = 1;
        Service<GamePlayState>.Instance.InGameScore = 0;
    }

    public override void HideToBackToPrePage()
    {
        // Back navigation: win or game over goes to the map, pause resumes play, and on the revive
        // popup it acts like the quit button. With no popup active, nothing happens.
        if (_gameWinnObj.activeInHierarchy || _gameoverObj.activeInHierarchy)
        {
            ButtonMapClick();
            Time.timeScale = 1;
            base.HideToBackToPrePage();
            return;
        }
        if (_gamePauseObj.activeInHierarchy)
        {
            Time.timeScale = 1;
            base.HideToBackToPrePage();
            return;
        }
        if (_gameRevive.activeInHierarchy)
        {
            ButtonRevivePopupQuitClick();
            return;
        }
    }

    private void OnDisable()
    {
        // Restores normal time whenever this page is disabled, so play is not left frozen at
        // timeScale 0.
        Time.timeScale = 1;
    }
    
    public void ButtonLinkOverDrive()
    {
        // Opens the store page for the package name held in OverdriveAndroid; the iOS fields are
        // not read here.
        Application.OpenURL("market://details?id=" + OverdriveAndroid);
    }

    public void ButtonLinkSwordMan()
    {
        Application.OpenURL("market://details?id=" + SwordManAndroid);
    }
}
