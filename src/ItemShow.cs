/*
 * Displays one IItemShowable in a slot: an icon sized to its grid cell, level text, a star border
 * and star count, plus overlays for the selected, darkened or ticked states. Assigning Data
 * redraws everything, or hides the slot when given null. SetShowData wires the click to a callback
 * and reports the item to EquipmentPage. Cards and aircraft follow different overlay rules.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ItemShow : MonoBehaviour
{
    private IItemShowable _data;
    ButtonAnimation _myBta;

    [SerializeField]
    private bool _isStretchFull;
    
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _textLevel;
    [SerializeField]
    private Image _border;
    [SerializeField]
    private GameObject _starGroup;
    [SerializeField]
    private GameObject _frameSelected;
    [SerializeField]
    private GameObject _blackPanel;
    [SerializeField]
    private GameObject _tick;
    /// <summary>
    /// Null hides the slot; any other value redraws the icon and the selection overlays.
    /// </summary>
    public IItemShowable Data
    {
        get { return _data; }
        set
        {
            _data = value;
            gameObject.SetActive(_data != null);
            if (_data != null)
            {
                UpdateUI();
                UpdateSelectedOrNot();
            }
        }
    }

    /// <summary>
    /// Fits the icon inside the parent grid cell less 30 on each axis. The width is set first,
    /// keeping the aspect ratio, and the height shrinks if the icon is still too tall. Example: a
    /// 150×150 cell and a 100×200 icon give 120×240, then 60×120. Without a GridLayoutGroup only
    /// the position is reset.
    /// </summary>
    private void SetSizeIcon()
    {
        RectTransform iconRt = _icon.GetComponent<RectTransform>();
        iconRt.anchoredPosition = Vector3.zero;
        GridLayoutGroup gLayout = GetComponentInParent<GridLayoutGroup>();
        if (gLayout == null)
            return;
        Vector2 cellSize = gLayout.cellSize;
        // Set size width
        float scaleX = (cellSize.x - 30) / iconRt.sizeDelta.x;
        iconRt.sizeDelta = new Vector2(cellSize.x - 30, iconRt.sizeDelta.y * scaleX);
        // set size height
        float scaleY = (cellSize.y - 30) / iconRt.sizeDelta.y;
        if (scaleY <= 1f)
            iconRt.sizeDelta = new Vector2(iconRt.sizeDelta.x * scaleY, cellSize.y - 30);

    }
    void Awake() { }
    
    void OnEnable()
    {
        SetSizeIcon();
    }
    Action<IItemShowable> _showData;
    /// <summary>
    /// Listeners are replaced so repeated calls don't stack. Clicks are ignored while
    /// UIManager.IsLockClick is set, as during an upgrade animation.
    /// </summary>
    public void SetShowData(Action<IItemShowable> itemShow)
    {
        _showData = itemShow;
        _myBta = _myBta ?? GetComponent<ButtonAnimation>();
        // Remove sự kiện trước
        _myBta.onClick.RemoveAllListeners();
        // Show data
        _myBta.onClick.AddListener(() =>
        {
            if (UIManager.IsLockClick)
            {
                return;
            }
            EquipmentPage.OldIndexItemSelect = _data.OrderInList;
            EquipmentPage.IsChange = false;
            _showData.Invoke(_data);
            UpdateSelectedOrNot();

        });
    }
    void UpdateUI()
    {
        _myBta = _myBta ?? GetComponent<ButtonAnimation>();
        if (_data == null)
            return;
        _icon.sprite = _data.IconShow;

        _icon.SetNativeSize();

        RectTransform iconRt = _icon.GetComponent<RectTransform>();
        if (!_isStretchFull)
        {
            iconRt.anchorMax = Vector2.one * 0.5f;
            iconRt.anchorMin = Vector2.one * 0.5f;
            iconRt.anchoredPosition = Vector3.zero;
        }
        else
        {
            iconRt.anchorMax = Vector2.one;
            iconRt.anchorMin = Vector2.zero;
            iconRt.offsetMax = Vector3.zero;
            iconRt.offsetMin = Vector3.zero;
        }
        SetSizeIcon();
        _textLevel.text = _data.LevelShow;

        if (_border == null)
            _border = transform.Find("Frame").GetComponent<Image>();
        
        // Border sprites are indexed from one star, so NumberStarShow must be at least 1.
        if (_border != null)
            _border.sprite = DataConfig.Instance.BoundIconCards[_data.NumberStarShow - 1];

        // Cards hide the star row; other items show their first NumberStarShow stars.
        _starGroup.SetActive(!(_data is CardInfo));
        int soSao = _data.NumberStarShow;
        for (int i = 0; i < _starGroup.transform.childCount; i++)
            _starGroup.transform.GetChild(i).gameObject.SetActive(i >= (soSao) ? false : true);
    }
    /// <summary>
    /// Does nothing unless all three overlays are assigned. A card with Order -1 is darkened. A
    /// selected card gets the frame in the Card shop, or darkening plus a tick elsewhere. An
    /// aircraft below level 0 is darkened, ticked when equipped and framed when selected.
    /// </summary>
    public void UpdateSelectedOrNot()
    {
        if (_frameSelected == null || _blackPanel == null || _tick == null)
            return;
        _tick.SetActive(false);
        _frameSelected.SetActive(false);
        _blackPanel.SetActive(false);
        if (_data is CardInfo)
        {
            var card = _data as CardInfo;
            if (card.Order == -1)
            {
                _blackPanel.SetActive(true);
            }
            if (!_data.IsSelected) return;

            // Update if selected
            // Checkfor card
            if (EquipmentPage.TypeShop == ShopType.Card)
                _frameSelected.SetActive(true);
            else
            {
                _blackPanel.SetActive(true);
                _tick.SetActive(true);
            }
        }
        else if (_data is AircraftDataShow)
        {
            var ship = _data as AircraftDataShow;
            if (ship.CurrentLevel < 0)
            {
                _blackPanel.SetActive(true);
            }
            _tick.SetActive(ship.IsEquip);
            if (!_data.IsSelected) return;
            _frameSelected.SetActive(true);
        }
    }
}
