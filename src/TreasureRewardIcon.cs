using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card icon in the preview strip, with its frame and a particle effect.
/// </summary>
public class TreasureRewardIcon : MonoBehaviour
{

    [SerializeField] private Image _frame;
    [SerializeField] private Image _icon;
    [SerializeField] private ParticleSystem _effect;

    private void Reset()
    {
        _icon = GetComponent<Image>();
        _effect = transform.Find("effect").GetComponent<ParticleSystem>();
        _frame = transform.Find("rewardFrame").GetComponent<Image>();
    }

    /// <summary>
    /// The effect runs only while the cell is shown. The cell is a UI image with no renderer, so
    /// Unity sends it no visibility callbacks; enabling and disabling the cell start and stop it.
    /// </summary>
    private void OnEnable()
    {
        OnBecameVisible();
    }

    private void OnDisable()
    {
        _effect.Stop();
    }

    private void OnBecameVisible()
    {
        _effect.gameObject.SetActive(true);
        _effect.Play();
    }

    private void OnBecameInvisible()
    {
        _effect.Stop();
        _effect.gameObject.SetActive(false);
    }

    public Image frame
    {
        get => _frame;
        set => _frame = value;
    }

    public Image icon
    {
        get => _icon;
        set => _icon = value;
    }
}
