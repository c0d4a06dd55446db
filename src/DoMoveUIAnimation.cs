/*
 * Slides a RectTransform with DOTween from _originAnchorPos to _targetAnchorPos over _duration
 * with the chosen ease. DoMove can run from Awake, which first caches the RectTransform, and again
 * from OnEnable, each under its own flag.
 */
using UnityEngine;
using DG.Tweening;
using Sydelio.Common;

public class DoMoveUIAnimation : MonoBehaviour
{
    [SerializeField] private bool _playOnAwake = true;
    [SerializeField] private bool _playOnEnable = true;
    [SerializeField] private float _duration = 1;
    [SerializeField] private Ease _kindOfEasing = Ease.Linear;

    public Vector3 _targetAnchorPos = Vector3.zero;
    public Vector3 _originAnchorPos = Vector3.zero;

    [HideInInspector] public Vector3 _targetPos = Vector3.zero;
    [HideInInspector] public Vector3 _originPos = Vector3.zero;

    public RectTransform _rectTrans;

    private void Awake()
    {
        _rectTrans = GetComponent<RectTransform>();
        if (_playOnAwake)
        {
            DoMove();
        }
    }

    private void OnEnable()
    {
        if (_playOnEnable)
        {
            DoMove();
        }
    }

    public void DoMove()
    {
        if (_rectTrans == null)
        {
            Logs.LogError("Null RectTransform");
            return;
        }

        // Snapping to the origin first makes each replay start from the same place rather than
        // wherever the last tween left it.
        _rectTrans.anchoredPosition = _originAnchorPos;
        _rectTrans.DOAnchorPos(_targetAnchorPos, _duration).SetEase(_kindOfEasing);
    }
}
