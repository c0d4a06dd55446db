/*
 * Popup that lets the player pick a favourite aircraft, an avatar or a card. OpenChangeItem and
 * OpenChangeCard are the entry points: each hides the relevant pooled entries through
 * SettingPopup, switches which container the scroll view shows, then takes entries from
 * GameConfig's ItemPool and fills them. Tiles read CurType and call SetDescript back through
 * UIManager's ProfilePage, so popup and tiles depend on each other.
 */
using Belmevia;
using Sydelio;
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileChangePopup : MonoBehaviour
{
    [SerializeField] private Text _txtTitle;
    [SerializeField] private ScrollRect _itemList;
    [SerializeField] private RectTransform _shipAndAvatar;
    [SerializeField] private RectTransform _cards;
    [SerializeField] private ProfileChangeItem _sampleItem;
    [SerializeField] private List<ProfileChangeItem> _lsItem;
    [SerializeField] private ProfileCardForChoose _sampleCard;
    [SerializeField] private List<ProfileCardForChoose> _lsCard;
    [SerializeField] private GameObject _dontHaveCard;
    [SerializeField] private ButtonAnimation _btnBack;
    [SerializeField] private GameObject _descriptFrame;

    [HideInInspector]
    public ProfileChangeType CurType;
    public Sprite NormalFrame;
    public Sprite SelectedFrame;

    [ContextMenu("Init")]
    private void Init()
    {
        _lsItem.Clear();
        _lsCard.Clear();
        _txtTitle = transform.Find("Popup/Title").GetComponent<Text>();
        _itemList = transform.Find("Popup/ItemList").GetComponent<ScrollRect>();
        _shipAndAvatar = _itemList.transform.Find("ShipAndAvatar").GetComponent<RectTransform>();
        _cards = _itemList.transform.Find("Cards").GetComponent<RectTransform>();
        _sampleItem = _shipAndAvatar.transform.Find("Item").GetComponent<ProfileChangeItem>();
        _sampleCard = _cards.transform.Find("Card").GetComponent<ProfileCardForChoose>();

        _lsItem.Add(_sampleItem);
        _lsCard.Add(_sampleCard);
        _dontHaveCard = transform.Find("Popup/DontHaveCard").gameObject;
        _btnBack = transform.Find("Popup/btnBack").GetComponent<ButtonAnimation>();
        _descriptFrame = transform.Find("Popup/DescriptFrame").gameObject;
    }
	// Use this for initialization
	void Start () {
        _btnBack.onClick.AddListener(()=>{ gameObject.SetActive(false); });
	}

    private void SettingPopup<T>(List<T> entries,bool isActiveCard,bool isActiveItem,RectTransform content) where T : MonoBehaviour
    {
        // Entries from a previous opening are hidden first; the fill step that follows takes the
        // ones it needs from the same list.
        entries.ForEach(HideEntry);
        gameObject.SetActive(true);
        _shipAndAvatar.gameObject.SetActive(isActiveItem);
        _cards.gameObject.SetActive(isActiveCard);
        // Points the scroll view at whichever container is visible.
        _itemList.content = content;
    }
    /// <summary>
    /// Change Ship
    /// </summary>
    private void OpenChangeShip()
    {
        List<ShipDataInfor> lsShipData = MonoService<GameData>.Instance.CurrentAircraftData.Ships;
        for (int i = 0; i < lsShipData.Count; i++)
        {
            // Ships with a negative level are left out; the rest are shown unlocked with the
            // normal frame.
            if (lsShipData[i].Level >= 0)
            {
                ProfileChangeItem item = GameConfig.Instance.ItemPool(_sampleItem, _lsItem, _shipAndAvatar);
                // i indexes both CurrentAircraftData.Ships and ShipsUpgradeData.Ships, so the two
                // lists must line up; the same i becomes the tile id later passed to
                // ChangeFavoriteShip.
                item.SetItem(i, MonoService<GameData>.Instance.ShipsUpgradeData.Ships[i].Icon, true);
                item.SetColor(Color.white);
                item.SetFrame(UIManager.Instance.ProfilePage.ChangePopup.NormalFrame);
                item.IsLock = false;
            }
            
        }
        _txtTitle.text = "CHOOSE YOUR FAVORITE AIRCRAFT";
    }
    /// <summary>
    /// Change Avatar
    /// </summary>
    private void OpenChangeAvatar()
    {
        ProfileChangePopup popup = UIManager.Instance.ProfilePage.ChangePopup;
        List<AvatarInfor> lsAvatarInfo = MonoService<GameData>.Instance.AvatarData.AvatarInfor;
        for (int i = 0; i < lsAvatarInfo.Count; i++)
        {
            ProfileChangeItem item = GameConfig.Instance.ItemPool(_sampleItem, _lsItem, _shipAndAvatar);
            item.SetItem(i, lsAvatarInfo[i].AvatarIcon,false);
            //Change Color And Lock
            if (QuestController.Instance.AllAvatarProgress[i].Number < lsAvatarInfo[i].NumberNeeded)
            {
                item.SetColor(Color.grey);
                item.IsLock = true;
            }
            else
            {
                item.SetColor(Color.white);
                item.IsLock = false;
            }
            //Change Frame
            if (i == MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.AvatarID)
            {
                item.SetFrame(popup.SelectedFrame);
            }
            else
            {
                item.SetFrame(popup.NormalFrame);
            }
        }
        _txtTitle.text = "CHOOSE YOUR AVATAR";
    }

    public void OpenChangeItem(ProfileChangeType type)
    {
        // Set first, because tiles read CurType on click to know what their id means.
        CurType = type;
        SettingPopup(_lsItem, false, true, _shipAndAvatar);
        // The no-card notice belongs to card mode, so it is cleared here.
        _dontHaveCard.SetActive(false);
        switch (CurType)
        {
            case ProfileChangeType.Ship:
                OpenChangeShip();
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
                OpenChangeAvatar();
                break;
            default:
                break;
        }
    }

    public void OpenChangeCard()
    {
        _txtTitle.text = "CHOOSE YOUR FAVORITE CARDS";
        SettingPopup(_lsCard,true,false,_cards);
        List<PlayerCard> cards = new List<PlayerCard>();
        // An equipped card, marked by an Index of 0 or more, is listed first, then the inventory
        // cards; an equipped card and two inventory cards give positions 0, 1 and 2 for SetCard.
        if (MonoService<GameData>.Instance.PlayerInfo.Card.Index>=0)
        {
            cards.Add(MonoService<GameData>.Instance.PlayerInfo.Card);           
        }
        cards.AddRange(MonoService<GameData>.Instance.Inventory.Cards);
        if (cards.Count == 0)
        {
            _dontHaveCard.SetActive(true);
        }
        else
        {
            _dontHaveCard.SetActive(false);
            for (int i = 0; i < cards.Count; i++)
            {
                ProfileCardForChoose cardItem = GameConfig.Instance.ItemPool(_sampleCard, _lsCard, _cards);
                cardItem.SetCard(cards[i],i);
            }
        }
    }
    #region Description
    public void SetDescript(int id,bool isActive, Transform target)
    {
        if (isActive)
        {
            // One world unit above the pressed tile.
            _descriptFrame.transform.position = target.position + new Vector3(0, 1);
            // id is read as an avatar index, the id avatar tiles were given in OpenChangeAvatar.
            _descriptFrame.GetComponentInChildren<Text>().text = MonoService<GameData>.Instance.AvatarData.AvatarInfor[id].Description;
        }
        // A call with false only hides the frame, keeping its last text and position.
        _descriptFrame.SetActive(isActive);
    }
    #endregion
    private static void HideEntry<T>(T entry) where T : MonoBehaviour
    {
        entry.gameObject.SetActive(false);
    }
}
