/*
 * Pause popup that titles itself by game mode, switches between a normal and a Halloween sprite
 * set, and forwards its three buttons to callbacks set by its owner. Each time it opens, OnEnable
 * hides map and replay for a trial game, and ChangePopup then picks the skin and title. Closing it
 * during an endless run calls the backup data's endless-pause hook.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sydelio;
using Sydelio.Common;
public class PopupPause : MonoBehaviour
{
    [Serializable]
    public class SpriteSet
    {
        public Sprite btnYellow;
        public Sprite btnBlue;
        public Sprite popup;
    }
    [SerializeField]
    private Image _imgMap, _imgReplay, _imgContinue, _imgPopup;

    [SerializeField]
    private ButtonAnimation
        _btnMap,
        _btnReplay,
        _btnPlay;

    [SerializeField]
    private Text
        _txtTitle;

    /// <summary>
    /// Invoked with true from the map button and read at click time, so it may be assigned after
    /// Start.
    /// </summary>
    public UnityAction<bool> OnMapClick;

    public UnityAction OnReplayClick;

    public UnityAction OnPlayClick;

    [Header("For normal mode")]
    [SerializeField]
    private SpriteSet _normalSet;

    [Header("For Halloween")]
    [SerializeField]
    private SpriteSet _halloweenSet;

    private void OnEnable()
    {
        _imgMap.gameObject.SetActive(!Service<GamePlayState>.Instance.IsTry);
        _imgReplay.gameObject.SetActive(!Service<GamePlayState>.Instance.IsTry);
        ChangePopup();
    }

    private void Start()
    {

        // OnPlayClick and OnReplayClick are added by value, so they must be assigned before Start
        // runs; OnMapClick is wrapped in a lambda and read only on click.
        _btnPlay.onClick.AddListener(OnPlayClick);
        _btnMap.onClick.AddListener(() =>
        {
            OnMapClick(true);
        });
        _btnReplay.onClick.AddListener(OnReplayClick);
    }

    void ChangeSkin(Sprite btnBlue, Sprite btnYellow, Sprite popup)
    {
        _imgReplay.sprite = btnBlue;
        _imgContinue.sprite = btnYellow;
        _imgPopup.sprite = popup;
    }

    /// <summary>
    /// Runs after the visibility settings in OnEnable, so Halloween mode overrides them by hiding
    /// the map button.
    /// </summary>
    void ChangePopup()
    {

        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Halloween)
        {
            _imgMap.gameObject.SetActive(false);

            ChangeSkin(_halloweenSet.btnBlue, _halloweenSet.btnYellow, _halloweenSet.popup);
            _txtTitle.text = string.Format("ROUND: {0}", Singleton<HalloweenModeController>.Instance.waves);
        }

        else
        {
            _imgMap.gameObject.SetActive(!Service<GamePlayState>.Instance.IsTry);

            ChangeSkin(_normalSet.btnBlue, _normalSet.btnYellow, _normalSet.popup);
            if (Service<GamePlayState>.Instance.ModePlay == ModePlay.NormalLevel)
            {
                // The level index is zero-based, so index 4 shows LEVEL 5; the endless round is
                // likewise shown one higher, while Halloween shows waves unchanged.
                _txtTitle.text = string.Format("LEVEL {0}", Service<GamePlayState>.Instance.CurrentLevelSelect + 1);
            }

            else if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
            {
                _txtTitle.text = string.Format("ROUND: {0}", Singleton<EndlessModeControler>.Instance.CurrentEndless + 1);
            }

            else
            {
                _txtTitle.text = "BOSS";
            }
        }

        // In a trial game the title stays empty
        if (Service<GamePlayState>.Instance.IsTry)
        {
            _txtTitle.text = string.Empty;
        }
    }

    private void OnDisable()
    {
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
            GameData.Instance.BackupData.OnEndlessPause(false);
    }
}
