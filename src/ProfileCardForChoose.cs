/*
 * Card shown in the profile's change popup as a choice for the slot being edited. SetCard stores
 * the card's position in ProfilePage.LsAllCard as _id. Clicking makes that card the favorite for
 * ChangedCardID, refreshes the slot's card and saves inventory and player data.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class ProfileCardForChoose : ProfileCard
{
    /// <summary>
    /// Same as the base Init but without the back side, which choice cards do not use.
    /// </summary>
    [ContextMenu("Init for choose")]
    private new void Init()
    {
        _imgFrame = transform.Find("frame").GetComponent<Image>();
        _imgIcon = transform.Find("icon").GetComponent<Image>();
        _txtLvl = transform.Find("Level/Text").GetComponent<Text>();
        _txtEffect = transform.Find("txtEffect").GetComponent<Text>();
        _txtName = transform.Find("txtName").GetComponent<Text>();
        _btnChange = transform.GetComponent<ButtonAnimation>();
    }

    private void Start()
    {
        _btnChange.onClick.AddListener(OnChangeClick);
    }

    public override void SetCard(PlayerCard favoriteCard, int tempId = 0)
    {
        base.SetCard(favoriteCard, tempId);
        // After the base setup, _id holds the card's index in LsAllCard, passed in as tempId.
        _id = tempId;
    }

    protected override void OnChangeClick()
    {
        ProfilePage profile = UIManager.Instance.ProfilePage;
        profile.ChangePopup.gameObject.SetActive(false);
        // The popup is hidden first, then the chosen card becomes the favorite for the slot that
        // opened the picker.
        profile.LsAllCard[_id].ChangeFavoriteCard(profile.LsAllCard, profile.ChangedCardID, _id);
        profile.LsCard[profile.ChangedCardID].GetInfor();
        // Saves both stores so the new favorite persists.
        MonoService<GameData>.Instance.Inventory.SaveData();
        MonoService<GameData>.Instance.PlayerInfo.SaveData();
    }
}
