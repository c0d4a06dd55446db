/*
 * Shows a full-screen loading overlay and locks clicks while it is up. Loading stores a callback
 * and plays the Show animation. OnShowLoadingCompleted runs that callback 0.3 seconds later, in
 * unscaled time, then plays Hide. OnLoading instead fades the background and text to opaque over
 * 0.5 seconds. OnHideLoadingCompleted ends either path by clearing the lock and the loading flag
 * and deactivating the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Usage:
/// If the next scene have onLoading sequence continute core config with current page:
///     LoadingPage.Instance.OnLoading();
/// 
/// If the scene is not loading scene and already load full config call:
///     LoadingPage.Instance.Loading(CallBack);
/// </summary>
public class LoadingPage : PageBase
{
    public static LoadingPage Instance;

    [SerializeField]
    private Image _bg;
    [SerializeField]
    private Text _loading;
    public bool IsLoading;
    public Animator Anim;

    private Action _callBack;

    //Load scene loading
    public void Loading(Action callBack)
    {
        // Returns while already loading or while clicks are locked, so a second request during a
        // transition is dropped, not queued.
        if (IsLoading) return;
        if (UIManager.IsLockClick) return;

        UIManager.IsLockClick = true;
        _callBack = callBack;
        IsLoading = true;
        gameObject.SetActive(true);
        Anim.Play("Show", 0, 0);
    }

    //Start show
    public void OnShowLoadingCompleted()
    {
        DOVirtual.DelayedCall(0.3f, () =>
        {
            _callBack();
            Anim.Play("Hide", 0, 0);
        }, true).SetUpdate(true);
    }

    public void OnLoading()
    {
        if (IsLoading) return;
        if (UIManager.IsLockClick) return;

        UIManager.IsLockClick = true;
        IsLoading = true;
        gameObject.SetActive(true);
        DOVirtual.Float(0f, 1f, 0.5f, UpdatePage);
    }

    /// <summary>
    /// Sets both graphics to white with alpha equal to the tween value, for example 0.5 halfway
    /// through the fade.
    /// </summary>
    void UpdatePage(float value)
    {
        Color color = Color.white;
        color.a = value;
        _bg.color = color;
        _loading.color = color;
    }

    //Hide loading
    public void OnHideLoadingCompleted()
    {
        UIManager.IsLockClick = false;
        IsLoading = false;
        gameObject.SetActive(false);
    }
}
