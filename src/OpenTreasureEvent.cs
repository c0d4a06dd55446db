using Spine.Unity;
using UnityEngine;

public class OpenTreasureEvent : MonoBehaviour
{
    [SpineEvent]
    [SerializeField]
    string _eventOpen;

    /// <summary>
    /// Hooks openedIcon's Spine animation callbacks each time this object is enabled, and unhooks
    /// them when it is disabled.
    /// </summary>
    private void OnEnable() {
        ShowEffect();
    }

    private void OnDisable() {
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Event -= HandleEvent;
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Complete -= AnimationState_Complete;
    }

    void ShowEffect()
    {
        // TreasurePage also hooks HandleEvent when it sets the chest's skin, so it is taken off first.
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Event -= HandleEvent;
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Event += HandleEvent;
        UIManager.Instance.TreasurePage.openedIcon.AnimationState.Complete += AnimationState_Complete;
    }

    /// <summary>
    /// The opening effect is hidden when any animation on openedIcon completes.
    /// </summary>
    private void AnimationState_Complete(Spine.TrackEntry trackEntry)
    {
        UIManager.Instance.TreasurePage.OpeningEffect.SetActive(false);
    }

    public void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Only the configured open event plays the sound, shows the opened effect and starts the
        // card reveal.
        if (e.Data.Name == _eventOpen)
        {
            SoundController.PlaySoundEffect(SoundController.Instance.OpenBox.Clip,1f);

            UIManager.Instance.TreasurePage.openedEffect.SetActive(true);

            UIManager.Instance.TreasurePage.PlayAniShowCard();

        }
    }
}
