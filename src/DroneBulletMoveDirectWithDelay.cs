/*
 * Holds a freshly spawned bullet still for _delayTime seconds while its sprite fades in over one
 * second from the transparent colour, then moves it as a straight bullet.
 */
using DG.Tweening;
using UnityEngine;

public class DroneBulletMoveDirectWithDelay : DroneBulletMoveDirect
{
    [SerializeField] private float _delayTime;
    [SerializeField] private SpriteRenderer _render;
    private bool _isMoving;
    private float _startTime;

    private void OnEnable()
    {
        _isMoving = false;
        // Kills any fade left over from the previous pool use before starting a new one.
        _render.DOKill();
        _render.color = GameDefine.WhileTranparent;
        _render.DOFade(1, 1f).SetEase(Ease.Linear);
        _startTime = Time.time;
    }

    public override void Update()
    {
        if (_isMoving)
        {
            base.Update();
        }
        else if (Time.time - _startTime >= _delayTime)
        {
            _isMoving = true;
        }
    }
}
