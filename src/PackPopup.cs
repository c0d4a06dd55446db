/*
 * Shows one sale pack in a popup and grants its contents after purchase. ShowPack records the
 * pack's base product id, fills the top and bottom panels, and hands the bottom panel a suffixed
 * sale id plus a callback. When the store reports success, OnCompletedPurchase stores the base id
 * as bought, runs that pack's reward method, closes the popup and refreshes the home page sale
 * list.
 */
using Sydelio.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackPopup : PageBase
{
    [SerializeField] PackTopPanel _topPanel;
    [SerializeField] PackBotPanel _botPanel;
    [SerializeField] Image _BG;
    [SerializeField] Image _titleSale;

    [SerializeField] string _curIapKey;
    /// <summary>
    /// Maps each pack type to the method that grants its rewards; it is built lazily on the first
    /// ShowPack.
    /// </summary>
    Dictionary<PackType, Action> _dicOnCompleted;
    /// <summary>
    /// Indexed by the pack type's integer value, so entries must be in enum order; the top and
    /// bottom panels read it too.
    /// </summary>
    public List<PackDecor> PackDecors = new List<PackDecor>();
    void AddDic()
    {
        if (_dicOnCompleted == null || _dicOnCompleted.Count == 0)
        {
            _dicOnCompleted = new Dictionary<PackType, Action>();
            _dicOnCompleted.Add(PackType.DarkPack, CompleteBuyDark);
            _dicOnCompleted.Add(PackType.JusticePack, CompleteBuyJustice);
            _dicOnCompleted.Add(PackType.ChampionPack, CompletedBuyChampion);
            _dicOnCompleted.Add(PackType.Runner, CompletedBuyRunner);
        }
    }

    void CompleteBuyDark()
    {
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip(6, true);
        MonoService<GameData>.Instance.PlayerInfo.AddGold(MonoService<GameData>.Instance.PackData.DarkPack.CoinBonus);
    }
    void CompleteBuyJustice()
    {
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip(5, true);
        MonoService<GameData>.Instance.PlayerInfo.AddGold(MonoService<GameData>.Instance.PackData.JusticePack.CoinBonus);
    }
    void CompletedBuyChampion()
    {
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip(4, true);
        MonoService<GameData>.Instance.CurrentAircraftData.BuyDrone(4);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, 1);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }
    void CompletedBuyRunner()
    {
        MonoService<GameData>.Instance.CurrentAircraftData.BuyShip(3, true);
        MonoService<GameData>.Instance.CurrentAircraftData.BuyDrone(3);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, 1);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }
    void OnCompletedPurchase(Action completedBuy)
    {
        // Recording the base id matches what the home sale list checks, so the button for the
        // bought pack disappears on refresh.
        MonoService<GameData>.Instance.PlayerInfo.AddBoughtIapPack(_curIapKey);
        completedBuy();
        HideToBackToPrePage();
        UIManager.Instance.HomePage.CheckShowSale();
    }
    public void ShowPack(PackType type)
    {
        // Kept in a field because the purchase callback reads it later to mark the pack as bought.
        _curIapKey = (MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type].IAP);
        string iap = string.Empty;
        ShowPage();
        AddDic();
        _topPanel.SetTop(type);

        // ChampionPack and Runner use one remote-config suffix and the other two packs use
        // another, combined the same way as in the bottom panel's price lookup.
        if (type == PackType.ChampionPack || type == PackType.Runner)
        {
            iap = string.Format("{0}{1}", _curIapKey, RemoteConfigExtra.SaleChampionRunner);
        }
        else
        {
            iap = string.Format("{0}{1}", _curIapKey, RemoteConfigExtra.SaleDarkJustice);
        }

        // The lambda captures type, so the reward dictionary is read when the purchase finishes,
        // not now.
        _botPanel.SetBot(type, iap, () =>
        {
            OnCompletedPurchase(_dicOnCompleted[type]);
        });

        _BG.sprite = PackDecors[(int)type].BG;
        SetSaleTitle(type);
    }

    void SetSaleTitle(PackType type)
    {
        var data = MonoService<GameData>.Instance.PackData.ShipSalePacks[(int)type];
        // A title value that matches no case leaves the previous sprite in place before it is
        // resized.
        switch ((PackTitle)RemoteConfigExtra.SaleTitle)
        {
            case PackTitle.BigSale:
                _titleSale.sprite = data.BigSaleIcon;
                break;
            case PackTitle.SuperSale:
                _titleSale.sprite = data.SuperSaleIcon;
                break;
            case PackTitle.SpecialSale:
                _titleSale.sprite = data.SpecialSaleIcon;
                break;
        }
        _titleSale.SetNativeSize();
    }
    [Serializable]
    public class PackDecor
    {
        public Sprite BG;
        public Sprite Line;
        public Sprite ShipFrame;
        public Sprite SaleTitle;
        public Color PriceColor;
    }
}
