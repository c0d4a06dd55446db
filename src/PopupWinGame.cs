/*
 * Fills the end-of-game result popup from the current GamePlayState and player data each time it
 * opens, and offers a one-time rewarded video tied to the coin reward. Start wires the navigation
 * buttons to the PopupPage on UIManager. OnEnable records the finished level, writes the mode
 * title, scores and coin figures, and shows the video offer when ads are enabled and a reward
 * video is ready. wasSeenVideo is cleared on every open and stops the offer from running twice in
 * one showing.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Sydelio;
using Sydelio.Common;

public class PopupWinGame : MonoBehaviour
{
    [SerializeField]
    private Text
        Mode,
        Level,
        NumberScore,
        HighestScore,
        HighestWave,
        Coin,
        CoinUp;

    [SerializeField]
    private GameObject
        HighestWaveShow;

    [SerializeField]
    private _2dxFX_ColorChange
        BtnVideo;

    [SerializeField]
    private ButtonAnimation
        BtnNext,
        BtnUpgradeShip,
        BtnReplay,
        BtnLevelPage;

    [SerializeField]
    private GameObject
        EfxDoubleCoin;
    [SerializeField] bool wasSeenVideo;

    void Start()
    {
        // Next and upgrade buttons are null-checked and may be absent from a layout; replay and
        // level page are used without a check.
        if (BtnNext != null)
            BtnNext.onClick.AddListener(UIManager.Instance.PopupPage.ButtonNextClick);

        if (BtnUpgradeShip != null)
            BtnUpgradeShip.onClick.AddListener(UIManager.Instance.PopupPage.ButtonUpgradeShipClick);
        BtnReplay.onClick.AddListener(UIManager.Instance.PopupPage.ButtonReplayClick);
        BtnLevelPage.onClick.AddListener(() =>
        {
            UIManager.Instance.PopupPage.ButtonMapClick(true);
        });
    }
    void OnEnable()
    {
        wasSeenVideo = false;
        // Runs on every open, so each showing of this popup calls FinishLevel once.
        GameData.Instance.PlayerInfo.FinishLevel();

        // Normal mode shows the zero-based level plus one, endless shows CurrentEndless as is, and
        // other modes add nothing after their label.
        string modeInfo = Service<GamePlayState>.Instance.ModePlay == ModePlay.NormalLevel ? (Service<GamePlayState>.Instance.CurrentLevelSelect + 1).ToString() :
            Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless ? Singleton<EndlessModeControler>.Instance.CurrentEndless.ToString() : string.Empty;
        string numberScore = Service<GamePlayState>.Instance.InGameScore.ToString();
        // HighestScore is indexed by the selected level, so it needs an entry at that index.
        string highestScore = Service<GamePlayState>.Instance.ModePlay == ModePlay.NormalLevel ? GameData.Instance.PlayerInfo.HighestScore[Service<GamePlayState>.Instance.CurrentLevelSelect].ToString()
            : Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless ? GameData.Instance.PlayerInfo.EndlessHighestScore.ToString() : string.Empty;

        Mode.text = (Service<GamePlayState>.Instance.ModePlay == ModePlay.NormalLevel ? "LEVEL" : Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless ?
            "ENDLESS: " : "BOSS") + " " + modeInfo;

        // Replaces the text built above, which would read BOSS for this mode.
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Halloween)
        {
            Mode.text = String.Format("ROUND: {0}", Singleton<HalloweenModeController>.Instance.waves);
        }

        if (HighestWaveShow)
        {
            HighestWaveShow.SetActive(Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless);
        }

        if (NumberScore)
        {
            NumberScore.text = numberScore;
        }

        if (HighestScore)
        {
            HighestScore.text = highestScore;
        }

        if (Coin)
        {
            Coin.text = Service<GamePlayState>.Instance.InGameCoin.ToString();
        }

        if (BtnVideo)
        {
            BtnVideo.gameObject.SetActive(Build.IsAdsEnable);
            // Saturation is -1 while a reward video is ready and 0 otherwise; both video callbacks
            // set it back to 0.
            BtnVideo._Saturation = Ads.HasRewardVideo() ? -1 : 0;
        }

        if (EfxDoubleCoin)
        {
            EfxDoubleCoin.SetActive(Ads.HasRewardVideo());
        }

        // activeInHierarchy also depends on parent objects, so the wave is written only when the
        // panel is actually shown; it displays the larger of the current wave and the stored best.
        if (HighestWaveShow && HighestWaveShow.activeInHierarchy)
        {
            HighestWave.text = Singleton<EndlessModeControler>.Instance.CurrentEndless > GameData.Instance.PlayerInfo.EndlessHighestWave ?
                Singleton<EndlessModeControler>.Instance.CurrentEndless.ToString() : GameData.Instance.PlayerInfo.EndlessHighestWave.ToString();
        }

        if (CoinUp)
        {
            CoinUp.gameObject.SetActive(Build.IsAdsEnable && Ads.HasRewardVideo());
            CoinUp.text = "+ " + Service<GamePlayState>.Instance.InGameCoin;
        }

        if (BtnNext)
        {
            BtnNext.gameObject.SetActive(Service<GamePlayState>.Instance.ModePlay != ModePlay.Endless);
        }
    }

    /// <summary>
    /// Leaves the extra-coin label fully transparent when the popup closes.
    /// </summary>
    void OnDisable()
	{
        if (CoinUp)
        {
            var colorAlpha = CoinUp.color;
            colorAlpha.a = 0;
            CoinUp.color = colorAlpha;
        }
	}

    public void ButtonVideoDoubleCoin()
    {		
        SoundController.Instance.RunClickSound();
        // The click sound plays even when the offer is spent or no video is ready.
        if (!wasSeenVideo && Ads.HasRewardVideo())
        {
            GameData.Instance.DontLoadAds();

            // The placement name follows the mode; Halloween falls to the same Boss name as boss
            // mode.
            Ads.ShowRewardVideo(Service<GamePlayState>.Instance.ModePlay == ModePlay.NormalLevel ? "Watch_Coin_Double" :
                Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless ? "Watch_Coin_Double_Endless" :
                "Boss",
				() =>
            {
                // The first callback pays out: it hides the offer, counts the coin label up to
                // twice its value and adds InGameCoin through AddGold. With 40 coins shown, the
                // label counts up to 80 over two seconds while 40 gold is added.
                wasSeenVideo = true;
                if (EfxDoubleCoin)
                {
                    EfxDoubleCoin.SetActive(false);
                }

                if (CoinUp)
                {
                    CoinUp.gameObject.SetActive(false);
                }

                if (Coin)
                {
                    // Parses the text written in OnEnable, so Coin.text must still hold a plain
                    // integer.
                    Coin.DOText((int.Parse(Coin.text) * 2).ToString(), 2f, false, ScrambleMode.Numerals).SetEase(Ease.Linear);
                }

                var currentCoin = Service<GamePlayState>.Instance.InGameCoin;

                // The level logged is CurrentEndless + 1 in endless mode and LevelManager.GetLevel
                // otherwise.
                LogEvent.GetCoin(Service<GamePlayState>.Instance.ModePlay, Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless ?
                    Singleton<EndlessModeControler>.Instance.CurrentEndless + 1 : LevelManager.GetLevel, currentCoin);

                GameData.Instance.PlayerInfo.AddGold(currentCoin);
                BtnVideo._Saturation = 0;
            }, () =>
            {
                // The second callback only retires the offer and adds no coins.
                wasSeenVideo = true;
                if (EfxDoubleCoin)
                {
                    EfxDoubleCoin.SetActive(false);
                }

                if (CoinUp)
                {
                    CoinUp.gameObject.SetActive(false);
                }

                if (BtnVideo)
                {
                    BtnVideo._Saturation = 0;
                }
            }, 0, 0.05f);
        }
    }
}
