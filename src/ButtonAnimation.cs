using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button that shrinks a little while pressed, unless canUseAni is off.
/// </summary>
public class ButtonAnimation : Button
{
    public bool canUseAni = true;

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (canUseAni)
        {
            transform.DOScale(0.9f, 0.1f);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (canUseAni)
        {
            transform.DOScale(1f, 0.1f);
        }
    }
}
