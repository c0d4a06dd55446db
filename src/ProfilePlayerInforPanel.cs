/*
 * Shows the player's name, rank, avatar and VIP state, and lets the player rename, open the avatar
 * picker or go to the VIP purchase popup. Start wires the handlers and sets the avatar and VIP
 * icon; each enable reloads rank, VIP state and name through GetInfor. A missing name is replaced
 * by a generated one and saved, so the profile has a name from its first showing on.
 */
using Belmevia;
using Sydelio;
using Sydelio.Common;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePlayerInforPanel : MonoBehaviour
{
    [SerializeField] private ButtonAnimation _btnAvatar;
    [SerializeField] private ButtonAnimation _btnLogin;
    [SerializeField] private ButtonAnimation _btnVip;
    [SerializeField] private Image _rankIcon;
    [SerializeField] private InputField _nameField;
    [SerializeField] private Text _txtRank;
    [SerializeField] private _2dxFX_GrayScale _vipIcon;

    [ContextMenu("Init")]
    private void Init()
    {
        // Context-menu setup from fixed child names; the VIP button sits on the same object as the
        // VIP icon.
        _btnAvatar = transform.Find("Avatar").GetComponent<ButtonAnimation>();
        _btnLogin = _btnAvatar.transform.Find("btnLogin").GetComponent<ButtonAnimation>();
        _rankIcon = _btnAvatar.transform.Find("RankIcon").GetComponent<Image>();
        _nameField = transform.Find("TxtSet/ID/NameField").GetComponent<InputField>();
        _txtRank = transform.Find("TxtSet/txtRank").GetComponent<Text>();
        _vipIcon = transform.Find("VipIcon").GetComponent<_2dxFX_GrayScale>();
        _btnVip = _vipIcon.GetComponent<ButtonAnimation>();
    }
	void OnEnable () {
        GetInfor();
	}
    void Start()
    {
        _nameField.onEndEdit.AddListener(Rename);

        _btnAvatar.onClick.AddListener(OnChangeClick);
        _btnVip.onClick.AddListener(OnVipClick);
        SetAvatar();
        SetVipIcon();
    }
    private string GetRandomName()
    {
        // The integer upper bound is exclusive, so rd runs from 1 to 9999.
        int rd = UnityEngine.Random.Range(1, 10000);
        string strNumber = string.Empty;
        // Pads to four digits: 7 gives "Pilot#0007", 42 gives "Pilot#0042", 1234 gives
        // "Pilot#1234".
        if (rd < 10)
        {
            strNumber = string.Format("000{0}", rd);
        }
        else if (rd < 100)
        {
            strNumber = string.Format("00{0}", rd);
        }
        else if (rd < 1000)
        {
            strNumber = string.Format("0{0}", rd);
        }
        else
        {
            strNumber = rd.ToString();
        }
        return string.Format("Pilot#{0}", strNumber);
    }

    private void GetInfor()
    {
        EndlessInfor myInfor = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;
        // CurRank is used directly as an index into RankInfor.
        EndlessRankInfor curInfor = MonoService<GameData>.Instance.EndlessData.RankInfor[myInfor.CurRank];
        PlayerProfile profile = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile;
        _txtRank.text = string.Format("Rank: {0}", curInfor.Title.ToString());
        _rankIcon.sprite = curInfor.RankIcon;
        _rankIcon.SetSizeFollowHeight(84);
        // 0 when the player is VIP and 1 otherwise; SetVipIcon sets the same value.
        _vipIcon._EffectAmount = profile.IsVip ? 0 : 1;
        if (string.IsNullOrEmpty(profile.Name))
        {
            // Saved at once, so later showings keep this name instead of drawing a new one.
            string name = GetRandomName();
            MonoService<GameData>.Instance.PlayerInfo.ChangeName(name);
            _nameField.text = name;
        }
        else
        {
            _nameField.text = profile.Name;
        }
    }
    /// <summary>
    /// Empty or blank input restores the previous name. Otherwise the first character is uppercased
    /// and then all spaces are removed, so "ace pilot" becomes "Acepilot" and " bob" becomes "bob".
    /// </summary>
    private void Rename(string newName)
    {
        string oldName = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.Name;
        if (!string.IsNullOrWhiteSpace(newName))
        {
            char c = newName.First();
            newName = c.ToString().ToUpper() + newName.Substring(1);
            if (newName.Contains(" "))
            {
                newName = newName.Replace(" ", string.Empty);
            }
        }
        else
        {
            newName = oldName;
        }

        // The field is rewritten with the stored form, so the player sees the capitalised,
        // space-free or restored name.
        MonoService<GameData>.Instance.PlayerInfo.ChangeName(newName);
        _nameField.text = newName;
    }

    private void OnChangeClick()
    {
        // Opens the shared popup in avatar mode; the chosen tile then calls SetAvatar here.
        UIManager.Instance.ProfilePage.ChangePopup.OpenChangeItem(ProfileChangeType.Avatar);
    }
    public void SetAvatar()
    {
        // AvatarID indexes AvatarInfor; ProfileChangeItem also calls this after an avatar change.
        _btnAvatar.GetComponent<Image>().sprite = MonoService<GameData>.Instance.AvatarData.AvatarInfor[MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.AvatarID].AvatarIcon;
    }

    private void SetVipIcon()
    {
        _vipIcon._EffectAmount = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.IsVip ? 0 : 1;
    }

    private void OnVipClick()
    {
        // The profile page is left before the home page's VIP popup is shown.
        UIManager.Instance.ProfilePage.HideToBackToPrePage();
        UIManager.Instance.HomePage.VipPopup.ShowBuyPopup();
    }
}
