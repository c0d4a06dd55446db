/*
 * Shows short Spine status animations in reaction to game events. Start hides the skeleton and
 * subscribes to wave-end, stop and wave-start events, and OnDestroy removes the same listeners.
 * Each playback waits 0.8 seconds through DOTween, then shows the object and plays the animation
 * once.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class StatusController : Singleton<StatusController>
{
    [SerializeField] private SkeletonAnimation _ani;
    [SerializeField, SpineAnimation] public List<string> _aniNames;
    [SerializeField, SpineAnimation] public string _warningBoss;

    private void Start()
    {
        _ani.gameObject.SetActive(false);
        EventDispatcher.AddListener<GameEvent.OnEndWave>(OnEndWave);
        EventDispatcher.AddListener<GameEvent.OnStopGame>(OnStopGame);
        EventDispatcher.AddListener<GameEvent.OnStartWave>(OnStartWave);
    }

    public override void OnAwake()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.RemoveListener<GameEvent.OnEndWave>(OnEndWave);
        EventDispatcher.RemoveListener<GameEvent.OnStopGame>(OnStopGame);
        EventDispatcher.RemoveListener<GameEvent.OnStartWave>(OnStartWave);
    }

    private void OnStopGame()
    {
        _ani.gameObject.SetActive(false);
    }

    private void OnEndWave(GameEvent.OnEndWave eventParam)
    {
        ViewRandomStatus();
    }

    [ContextMenu("start")]
    private void Init()
    {
        // Run from the context menu to fill the random pool with every animation name in the
        // skeleton data.
        _aniNames = _ani.Skeleton.data.animations.Select(s => s.Name).ToList();
    }

    public void ViewStatus(string animationName)
    {
        // Calls made within the delay are not merged: each one plays later, and the last to fire
        // owns track 0.
        DOVirtual.DelayedCall(0.8f, () =>
        {
            _ani.gameObject.SetActive(true);
            _ani.state.SetAnimation(0, animationName, false);
        });
    }

    public void ViewRandomStatus()
    {
        // Random.Range with ints excludes the upper bound, so indices run from 0 to Count-1; the
        // list must not be empty.
        ViewStatus(_aniNames[Random.Range(0, _aniNames.Count)]);
    }

    public void ViewWarnningStatus()
    {
        ViewStatus(_warningBoss);
    }

    private void OnStartWave(GameEvent.OnStartWave eventParam)
    {
        // The warning plays only for a Boss wave outside Boss mode.
        if (eventParam.modePlay != ModePlay.Boss)
        {
            if (eventParam.waveType == WaveType.Boss)
            {
                ViewWarnningStatus();
            }
        }
    }

    public void OnEndAnimation()
    {
        // Hides the skeleton again; nothing in this class calls it.
        _ani.gameObject.SetActive(false);
    }
}
