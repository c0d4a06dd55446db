/*
 * Revive popup that forwards its four buttons to callbacks; Start adds each delegate by value, so
 * all four must be assigned before Start runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class RevicePopup : MonoBehaviour
{
    [SerializeField]
    private ButtonAnimation _btnVideo, _btnCoin, _btnGem, _btnBack;

    public UnityAction OnVideoClick, OnCoinClick, OnGemClick, OnBackClick;
    void Start()
    {
        _btnGem.onClick.AddListener(OnGemClick);
        _btnCoin.onClick.AddListener(OnCoinClick);
        _btnVideo.onClick.AddListener(OnVideoClick);
        _btnBack.onClick.AddListener(OnBackClick);
    }
}
