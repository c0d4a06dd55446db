using System;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start-page popup that sells one boost item for gems. Buying adds _numberPerBuy of the item and
/// returns to the item panel.
/// </summary>
public class PopupBuyItem : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private Text _txtNumber;
    [SerializeField] private Text _txtAmount;
    [SerializeField] private Text _txtPrice;
    [SerializeField] private ButtonAnimation _btnBuy;
    [SerializeField] private ButtonAnimation _btnExit;

    /// <summary>
    /// Gem price per item index: items 0, 1 and 2 cost the bullet level they give (3, 5, 10), the
    /// bomb costs as much as the smallest boost. The VIP discount applies.
    /// </summary>
    [Header("Price")]
    [SerializeField] private int[] _gemPrices = { 3, 5, 10, 3 };
    [SerializeField] private int _numberPerBuy = 1;

    private int _index;
    private Action _back;

    private void Awake()
    {
        _btnBuy.onClick.AddListener(OnBtnBuyClick);
        _btnExit.onClick.AddListener(OnBtnExitClick);
    }

    public void LoadDataBuy(StartItemInfo data, int index, Action back)
    {
        _index = index;
        _back = back;

        _icon.sprite = data.Icon;
        _icon.SetNativeSize();
        _txtNumber.text = GameData.Instance.PlayerInfo.NumberItem[index].ToString();
        _txtAmount.text = string.Format("x{0}", _numberPerBuy);
        _txtPrice.text = PriceShower.ShowPrice(_gemPrices[index], true);
    }

    private void OnBtnBuyClick()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();

        var playerInfo = GameData.Instance.PlayerInfo;
        if (playerInfo.UseGem(_gemPrices[_index], true))
        {
            // AddItem saves the player info. Back to the item panel, which reloads the counts.
            playerInfo.AddItem(_index, _numberPerBuy);
            _back();
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem, true);
        }
    }

    /// <summary>
    /// The back action is the start page's back, which returns to the item panel while this popup
    /// is open.
    /// </summary>
    public void OnBtnExitClick()
    {
        if (UIManager.IsLockClick) return;
        SoundController.Instance.RunClickSound();
        _back();
    }
}
