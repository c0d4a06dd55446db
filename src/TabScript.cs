using UnityEngine;

/// <summary>
/// One tab of a tab bar: its selected look is shown or hidden.
/// </summary>
public class TabScript : MonoBehaviour
{
    [SerializeField] private GameObject _selected;

    public void SetSelected()
    {
        _selected.SetActive(true);
    }

    public void SetDeselected()
    {
        _selected.SetActive(false);
    }
}
