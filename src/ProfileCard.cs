/*
 * Shows the player's favorite card for one profile slot, chosen by _id. GetInfor finds a card in
 * the profile's card list flagged as favorite for that slot and shows it, or shows the back side
 * when none is found. Clicking records the slot in ProfilePage.ChangedCardID and opens the card
 * picker, whose cards (ProfileCardForChoose) read that slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio;
using Sydelio.Common;
using DG.Tweening;

public class ProfileCard : MonoBehaviour
{
    /// <summary>
    /// Slot index into each PlayerCard's IsFavorite array. ProfileCardForChoose uses it as an index
    /// into LsAllCard instead.
    /// </summary>
    [SerializeField] protected int _id;
    [SerializeField] protected Image _imgIcon;
    [SerializeField] protected Image _imgFrame;
    [SerializeField] protected Text _txtName;
    [SerializeField] protected Text _txtEffect;
    [SerializeField] protected Text _txtLvl;
    [SerializeField] private GameObject _backSide;
    [SerializeField] protected ButtonAnimation _btnChange;

    public int Id { get { return _id; } }

    [ContextMenu("Init")]
    private void Init()
    {
        _imgFrame = transform.Find("frame").GetComponent<Image>();
        _imgIcon = transform.Find("icon").GetComponent<Image>();
        _txtLvl = transform.Find("Level/Text").GetComponent<Text>();
        _txtEffect = transform.Find("txtEffect").GetComponent<Text>();
        _txtName = transform.Find("txtName").GetComponent<Text>();
        _backSide = transform.Find("BackSide").gameObject;
        _btnChange = transform.GetComponent<ButtonAnimation>();
    } 

    private void Start()
    {
        _btnChange.onClick.AddListener(OnChangeClick);
    }

    public virtual void SetCard(PlayerCard favoriteCard, int tempId = 0)
    {
        CardInfo Card = MonoService<GameData>.Instance.CardData.GetInfo(favoriteCard.Index);
        // Level is stored zero-based, so level 0 is shown as 1.
        _txtLvl.text = (favoriteCard.Level + 1).ToString();
        _imgIcon.sprite = Card.Icon;
        // Star is 1-based, so a 1-star card uses BoundCards[0].
        _imgFrame.sprite = DataConfig.Instance.BoundCards[(int)Card.Star - 1];
        _txtName.text = Card.Name.ToString();
        // Numeral is copied from the player's card before GetShortInfo is read for the effect
        // text.
        Card.Numeral = favoriteCard.Numeral;
        _txtEffect.text = Card.GetShortInfo;
    }

    public void GetInfor()
    {
        bool isHaveCard = false;
        List<PlayerCard> ListAllCard = UIManager.Instance.ProfilePage.LsAllCard;

        for (int i = 0; i < ListAllCard.Count; i++)
        {
            // The first matching card wins; later cards flagged for the same slot are ignored.
            if (ListAllCard[i].IsFavorite[_id])
            {
                SetCard(ListAllCard[i]);
                isHaveCard = true;
                _backSide.SetActive(false);
                break;
            }
        }

        if (!isHaveCard)
        {
            _backSide.SetActive(true);
        }
    }

    protected virtual void OnChangeClick()
    {
        UIManager.Instance.ProfilePage.ChangePopup.OpenChangeCard();
        UIManager.Instance.ProfilePage.ChangedCardID = _id;
    }
}
