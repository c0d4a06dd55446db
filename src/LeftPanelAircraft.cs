/*
 * Shows an aircraft's short info text and icon, scaling the icon to a fixed width with its native
 * aspect ratio; a null item hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftPanelAircraft : MonoBehaviour
{

    private IItemShowable _data;
    [SerializeField] private Text _combatPower;
    [SerializeField] private Image _imgAircraft;
    private RectTransform _rectAircraft;
    [SerializeField] private float _widthImgAirCraft = 200f;

    private void Awake()
    {
        _rectAircraft = _imgAircraft.GetComponent<RectTransform>();
    }

    private void SetupUI()
    {
        // Fetched again if Awake has not set it.
        if (_rectAircraft == null)
        {
            _rectAircraft = _imgAircraft.GetComponent<RectTransform>();
        }
        _combatPower.text = _data.GetShortInfo;
        _imgAircraft.sprite = _data.IconShow;
        _imgAircraft.SetNativeSize();

        // The ratio of target to native width is applied to the height: a 400×300 sprite with
        // width 200 gives 0.5 and a 200×150 image.
        var valueCompared = _widthImgAirCraft / _rectAircraft.sizeDelta.x;

        _rectAircraft.sizeDelta = new Vector2(_widthImgAirCraft, _rectAircraft.sizeDelta.y * valueCompared);
    }

    public void ShowInformation(IItemShowable item)
    {
        if (item == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        _data = item;
        SetupUI();
    }
}
