/*
 * Each time the object is enabled, the sprite is reset to opaque white and fades out after a
 * delay. Disabling the object kills any pending fade.
 */
using DG.Tweening;
using UnityEngine;

public class DelayFade : MonoBehaviour
{
    private SpriteRenderer _render;
    private Tween _t;

    [SerializeField] private float _delayTime = 5f;
    [SerializeField] private float _fadeDuration = .3f;

    private void Awake()
    {
        _render = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        _render.color = Color.white;
        _t = _render.DOFade(0, _fadeDuration).SetDelay(_delayTime);
    }

    private void OnDisable()
    {
        if (_t != null)
            _t.Kill(false);
    }
}
