/*
 * Defines which part of the profile the change popup is editing, and one selectable tile in that
 * popup. A tile keeps an id set by the popup, an index into the ship or avatar list, and on click
 * reads the popup's CurType to decide what the id means. Locked avatar tiles apply no change;
 * pressing them shows a description that hides again on release or click.
 */
using Belmevia;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// In the shown switch statements only Ship and Avatar lead to any action; the other values have no
/// effect.
/// </summary>
public enum ProfileChangeType
{
    Ship,
    Banner,
    Star,
    Rank,
    Team,
    Medal,
    Power,
    WinRate,
    Avatar
}

public class ProfileChangeItem : MonoBehaviour, IPointerDownHandler,IPointerUpHandler,IPointerClickHandler
{
    [SerializeField] private int _id;
    [SerializeField] private Image _icon;
    [SerializeField] private Image _frame;

    [SerializeField] private RectTransform _iconRect;
    [SerializeField] private ButtonAnimation _btnChoose;
    [HideInInspector]
    public bool IsLock;

    [ContextMenu("Init")]
    private void Init()
    {
        _icon = transform.Find("Icon").GetComponent<Image>();
        _frame = transform.Find("Frame").GetComponent<Image>();
        _btnChoose = transform.GetComponent<ButtonAnimation>();

        _iconRect = _icon.GetComponent<RectTransform>();
    }
	// Use this for initialization
	void Start () {
        _btnChoose.onClick.AddListener(OnChangeClick);
	}

    private void ChangeAnchor(Vector2 max, Vector2 min)
    {
        _iconRect.anchorMax = max;
        _iconRect.anchorMin = min;
    }
    private void ChangeOffSet(Vector2 max, Vector2 min)
    {
        _iconRect.offsetMax = max;
        _iconRect.offsetMin = min;
    }

    public void SetItem(int id,Sprite icon,bool isResizeIcon=false)
    {

        _id = id;
        _icon.sprite = icon;
        // Ship icons arrive with true and are centred and sized by width to 150; avatars stretch
        // to fill the tile with zero offsets.
        if (isResizeIcon)
        {
            ChangeAnchor(Vector2.one * 0.5f, Vector2.one * 0.5f);
            _icon.SetSizeFollowWidth(150);
        }
        else
        {
            ChangeAnchor(Vector2.one, Vector2.zero);
            ChangeOffSet(Vector2.zero, Vector2.zero);
        }
    }
    public void SetFrame(Sprite frame)
    {
        _frame.sprite = frame;
    }
    public void SetColor(Color color)
    {
        _icon.color = color;
    }
   
    private void OnChangeClick()
    {
        // OpenChangeItem sets CurType before filling the tiles, telling whether _id is a ship or
        // an avatar index.
        ProfileChangeType type = UIManager.Instance.ProfilePage.ChangePopup.CurType;
        ProfilePage profilePage = UIManager.Instance.ProfilePage;
        switch (type)
        {
            case ProfileChangeType.Ship:
                MonoService<GameData>.Instance.PlayerInfo.ChangeFavoriteShip(_id);
                profilePage.AircraftPanel.UpdateShipInfor();
                profilePage.ChangePopup.gameObject.SetActive(false);
                break;
            case ProfileChangeType.Banner:
                break;
            case ProfileChangeType.Star:
                break;
            case ProfileChangeType.Team:
                break;
            case ProfileChangeType.Medal:
                break;
            case ProfileChangeType.Power:
                break;
            case ProfileChangeType.WinRate:
                break;
            case ProfileChangeType.Avatar:
                // A locked avatar is ignored here; the pointer handlers show its description
                // instead.
                if (!IsLock)
                {
                    MonoService<GameData>.Instance.PlayerInfo.ChangeAvatar(_id);
                    profilePage.ChangePopup.gameObject.SetActive(false);
                    // Both the home page and the profile panel show the avatar, so both are
                    // refreshed.
                    UIManager.Instance.HomePage.SetAvatar();
                    UIManager.Instance.ProfilePage.PlayerPanel.SetAvatar();
                }
                break;
            default:
                break;
        }
    }
    #region Description
    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsLock)
        {
            // Shows the description above this tile while the pointer is down.
            UIManager.Instance.ProfilePage.ChangePopup.SetDescript(_id,true,transform);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsLock)
        {
            UIManager.Instance.ProfilePage.ChangePopup.SetDescript(_id, false, transform);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsLock)
        {
            UIManager.Instance.ProfilePage.ChangePopup.SetDescript(_id, false, transform);
        }
    }
    #endregion
}
