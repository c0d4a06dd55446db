/*
 * Drives two panels under one object: the VIP purchase popup and the VIP daily-gem popup. Buying
 * goes through UnityIap with BuySuccess as the callback, which grants VIP, gems and ad removal and
 * then offers the daily reward. The daily panel opens only for a VIP player with no claim for
 * today, and claiming grants the per-day gems.
 */
using System;
using Sydelio.Common;
using UnityEngine.UI;
using UnityEngine;

public class VipPopup : MonoBehaviour
{
    [Header("for buy popup")]
    [SerializeField] GameObject _buyPopup;
    [SerializeField] ButtonAnimation _btnBuy;
    [SerializeField] ButtonAnimation _btnClose;
    [SerializeField] Text _txtPrice;

    [Header("for daily reward")] 
    [SerializeField] GameObject _dailyPopup;
    [SerializeField] ButtonAnimation _btnClaimReward;

    [ContextMenu("Init")]
    private void Init()
    {
        _btnBuy = transform.Find("BG/btnBuy").GetComponent<ButtonAnimation>();
        _btnClose = transform.Find("BG/btnClose").GetComponent<ButtonAnimation>();
        _txtPrice = _btnBuy.transform.Find("Text").GetComponent<Text>();
        _buyPopup = transform.Find("BG").gameObject;

        _dailyPopup = transform.Find("VipDailyReward").gameObject;
        _btnClaimReward = _dailyPopup.transform.Find("btnClaim").GetComponent<ButtonAnimation>();
    }
    
    private void Start()
    {
        _btnBuy.onClick.AddListener(OnBuyClick);
        _btnClose.onClick.AddListener(OnCloseClick);
        _btnClaimReward.onClick.AddListener(OnClaimClick);
        SetPrice();
        // The buy button shows only for players who are not VIP.
        SetActiveVipBtn();
    }

    private void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    private void OnBuyClick()
    {
        // A VIP player's click does nothing.
        if (!MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.IsVip)
            MonoService<UnityIap>.Instance.Buy(MonoService<GameData>.Instance.PackData.VipPack.Key,BuySuccess);
    }

    public void SetPrice()
    {
        // Offline the store price cannot be fetched, so a fixed label is shown.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            _txtPrice.text = MonoService<UnityIap>.Instance.GetLocalPrice(MonoService<GameData>.Instance.PackData.VipPack.Key).localizedPriceString;
        }
        else
        {
            _txtPrice.text = "$ 14.99";
        }
    }

    private void BuySuccess()
    {
        MonoService<GameData>.Instance.PlayerInfo.SetVip(true);
        MonoService<GameData>.Instance.PlayerInfo.AddGem(MonoService<GameData>.Instance.PackData.VipPack.InstantGem);
        MonoService<GameData>.Instance.VipController.SetBoughtDay();
        
        // check if it want to buy remove all ads 
        if (GameData.IsRemoveAds)
        {
            MonoService<GameData>.Instance.VipController.BoughtRemoveAds();
        }
        else
        {
            GameData.IsRemoveAds = true;
        }
        
        // Fuel is shown as unlimited and its countdown is hidden.
        TopBarController.Instance.Fuel.TextShow.text = "∞";
        TopBarController.Instance.Fuel.CountDown.SetActive(false);
        _btnBuy.gameObject.SetActive(false);
        ShowDailyReward();
    }

    public void ShowBuyPopup()
    {
        this.gameObject.SetActive(true);
        _buyPopup.SetActive(true);
        // For a VIP player who has not claimed yet, ShowDailyReward swaps the buy panel for the
        // daily panel.
        CheckClaimDaily();
    }

    public void ShowDailyReward()
    {
        string today = DateTime.Today.ToShortDateString();
        // isClaimedToday is true when today's date is already in ClaimDays. The daily popup opens
        // only for VIP players whose list lacks today.
        bool isClaimedToday = MonoService<GameData>.Instance.VipController.ClaimDays.Exists(day => string.Equals(day, today));
        if (MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.IsVip && !isClaimedToday)
        {
            this.gameObject.SetActive(true);
            _buyPopup.SetActive(false);
            _dailyPopup.SetActive(true);
        }
    }

    private void OnClaimClick()
    {
        MonoService<GameData>.Instance.PlayerInfo.AddGem(MonoService<GameData>.Instance.PackData.VipPack.GemPerday);
        gameObject.SetActive(false);
        _dailyPopup.SetActive(false);
        // Gems are granted and both panels hidden before the controller records the claim.
        MonoService<GameData>.Instance.VipController.SetClaimDaily(true);

    }

    private void CheckClaimDaily()
    {
        // This checks the controller's IsClaimDaily flag, and ShowDailyReward also checks
        // ClaimDays for today, so both must allow the popup.
        if (!MonoService<GameData>.Instance.VipController.IsClaimDaily)
            ShowDailyReward();
    }   

    public void SetActiveVipBtn()
    {
        _btnBuy.gameObject.SetActive(!MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.IsVip);
    }
}
