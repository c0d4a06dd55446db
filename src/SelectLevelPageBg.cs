/*
 * Scrolls a background texture with a ScrollRect. Each scroll change shifts the material's
 * _MainTex offset by the content's movement since the last change, times _bgSpeed. The listener is
 * added on enable and all listeners are removed on disable; destroy also resets the offset to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectLevelPageBg : MonoBehaviour
{
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private Image _bg;
    [SerializeField] private float _bgSpeed = 0.03f;

    private Vector2 _oldPosition;
    private readonly string _mainTex = "_MainTex";
    private void Awake()
    {
        _oldPosition = _scrollRect.content.position;
    }

    private void OnEnable()
    {
        _scrollRect.onValueChanged.AddListener(delegate (Vector2 delta)
        {
            // Example: content moving 100 units right at speed 0.03 shifts the offset by -3 in x.
            _bg.material.SetTextureOffset(_mainTex, (_oldPosition - (Vector2)_scrollRect.content.position) * _bgSpeed + _bg.material.GetTextureOffset(_mainTex));
            _oldPosition = _scrollRect.content.position;
        });
    }

    private void OnDisable()
    {
       _scrollRect.onValueChanged.RemoveAllListeners();
    }

    private void OnDestroy()
    {
        _scrollRect.onValueChanged.RemoveAllListeners();

        _bg.material.SetTextureOffset(_mainTex, Vector2.zero);
    }
}
