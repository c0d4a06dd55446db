/*
 * Draws one level button on the selection map as unlocked or locked by comparing Level with the
 * player's CurrentLevel, and routes a tap to the start page. OnEnable recolors the round, key,
 * dots and Spine skeletons. SetMyState records this item as current on the parent CreateLockImg.
 * SelectLevel fills GamePlayState for a normal, non-try run of this level, then hands the item to
 * the start page's ItemPage.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sydelio;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using Spine.Unity;

public class LevelItemUI : MonoBehaviour
{
    public int Level;
    public Text TxtLevel;
    [SerializeField]
    private Image Round;
    public List<Image> Dots;
    public GameObject Lock;
    public GameObject Boss;
    [SerializeField]
    private Image Key;
    public SkeletonGraphic[] Skeleton;
    private ButtonAnimation _button;
    private int _previousLevel;
    /// <summary>
    /// True until the first full OnEnable pass. After that, OnEnable skips redrawing when
    /// TxtLevel's visibility already matches the lock state and, for an unlocked level, the
    /// player's CurrentLevel is the one it was drawn for (_previousLevel).
    /// </summary>
    private bool _isStart = true;

    private void Start()
    {
        // Keeps _button if it is already set, otherwise takes the first ButtonAnimation in the
        // children; if none is found, the item has no tap handler.
        _button = _button ?? GetComponentInChildren<ButtonAnimation>();
        if (_button)
        {
            _button.onClick.AddListener(SelectLevel);
        }
        if (this.Boss)
        {
            // Sets the boss marker's world rotation to zero.
            this.Boss.transform.eulerAngles = Vector3.zero;
        }
    }

    private void Reset()
    {
        _button = GetComponentInChildren<ButtonAnimation>();
    }

    //Current level is still available or not
    private void OnEnable()
    {
        // Returns before drawing while DataConfig is not ready, leaving _isStart true so the next
        // enable still does a full redraw.
        if (!DataConfig.Instance) return;
        var colorNotAllow = DataConfig.Instance.ColorLevelCantPlay;
        // Example with CurrentLevel 5: level 4 shows white dots, level 5 is playable with dots in
        // colorNotAllow, and level 6 is locked.
        if (MonoService<GameData>.Instance.PlayerInfo.CurrentLevel >= Level)
        {
            if (TxtLevel.gameObject.activeInHierarchy && !_isStart
                && _previousLevel == MonoService<GameData>.Instance.PlayerInfo.CurrentLevel)
            {
                return;
            }
            TxtLevel.gameObject.SetActive(true);
            Lock.SetActive(false);
            Round.color = Color.white;
            Key.color = Color.white;
            if (Skeleton != null)
                for (int i = 0; i < Skeleton.Length; i++)
                {
                    Skeleton[i].color = Color.white;
                }

            if (MonoService<GameData>.Instance.PlayerInfo.CurrentLevel > Level)
            {
                for (int i = 0; i < Dots.Count; i++)
                {
                    Dots[i].color = Color.white;
                }
            }
            else
            {
                for (int i = 0; i < Dots.Count; i++)
                {
                    Dots[i].color = colorNotAllow;
                }
            }
        }
        else
        {
            if (!TxtLevel.gameObject.activeInHierarchy && !_isStart)
            {
                return;
            }
            TxtLevel.gameObject.SetActive(false);
            Lock.SetActive(true);
            if (Skeleton != null)
                for (int i = 0; i < Skeleton.Length; i++)
                {
                    Skeleton[i].color = colorNotAllow;
                }
            Round.color = colorNotAllow;
            Key.color = colorNotAllow;
            for (int i = 0; i < Dots.Count; i++)
            {
                Dots[i].color = colorNotAllow;
            }
        }
        _previousLevel = MonoService<GameData>.Instance.PlayerInfo.CurrentLevel;
        _isStart = false;
    }

    //Use for celebrate
    public void SetMyState()
    {
        // Shows the previous current item's level number again, hides this item's number when it
        // has a Boss marker, and makes this item the parent's CurrentLevel.
        var parent = GetComponentInParent<CreateLockImg>();

        if (parent)
        {
            var prev = parent.CurrentLevel;
            Debug.Log(prev);
            if (prev)
            {
                prev.TxtLevel.gameObject.SetActive(true);
            }
            if (this.Boss)
            {
                this.TxtLevel.gameObject.SetActive(false);
            }

            parent.CurrentLevel = GetComponent<LevelItemUI>();
        }
    }

    //When select level normally
    private void SelectLevel()
    {
        SetMyState();
        // IsTry and ModePlay are set every time, so a normal selection never keeps values left by
        // an earlier mode.
        Service<GamePlayState>.Instance.IsTry = false;
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
        Service<GamePlayState>.Instance.CurrentLevelSelect = Level;
        UIManager.Instance.StartPage.ItemPage.LevelItemClicked(this);
    }
}
