/*
 * Displays and sells one special package. Assigning Package draws the icon, prices and sale badge
 * and binds the buy button, and enabling the object redraws the prices. Prices come from the
 * package's dollar price when the device has no network, otherwise from the purchase service's
 * local price, and the old price is derived from the Sale percentage. A purchase grants fuel, gems
 * and gold, unlocks the listed ship and drone, records the pack, saves player info and refreshes
 * the shop page.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class SpecialItemUI : MonoBehaviour
{
    [SerializeField]
    SpecialPackage _package;
    [SerializeField]
    Image _main;
    [SerializeField]
    Text _oldPrice;
    [SerializeField]
    Text _newPrice;
    [SerializeField]
    Text _saleNumber;
    [SerializeField]
    GameObject _sale;
    [SerializeField]
    Button _buy;
    [SerializeField]
    _2dxFX_ColorChange _color;

    public Sprite Blank;

    public SpecialPackage Package
    {
        get
        {
            return _package;
        }
        set
        {
            _package = value;
            SetupUi();
            SetupButtonBuy();
        }
    }
    private void OnEnable()
    {
        // Redrawing on enable picks the offline or local-price branch again for the current
        // network state.
        SetupUi();
    }
    void SetupUi()
    {
        if (string.Compare(_package.Iap, string.Empty, StringComparison.Ordinal) == 0)
        {
            _main.sprite = Blank;
            _buy.gameObject.SetActive(false);
            _sale.SetActive(false);
        }
        else
        {
            _main.sprite = _package.Icon;
            _buy.gameObject.SetActive(true);
            // The old price only shows when the package has a sale.
            _oldPrice.gameObject.SetActive(!_package.Sale.Equals(string.Empty));
           
            if(Application.internetReachability==NetworkReachability.NotReachable)
            {
                string symbol = "$";
                float priceFull = _package.Price;
                // Sale must end in one non-digit character, which is dropped. "20%" gives a factor
                // of 0.8, so a price of 4 shows an old price of 5. An empty Sale gives 1.
                float percent = _package.Sale.Equals(string.Empty) ? 1 : 1 - float.Parse(_package.Sale.Substring(0, _package.Sale.Length - 1)) / 100f;
                float oldPrice = priceFull / percent;
                _newPrice.text = symbol+" "+ _package.Price.ToString("###,##0.##");
                _oldPrice.text = symbol + " " + oldPrice.ToString("###,##0.##");

            } else
            {
                // The float price is converted to decimal through its string form.
                var localPrice = MonoService<UnityIap>.Instance.GetLocalPrice(_package.Iap, decimal.Parse(_package.Price.ToString()), "$", "USD");
                _newPrice.text = localPrice.localizedPriceString;

                char symbol = localPrice.symbol;
                decimal priceFull = localPrice.localizedPrice;
                float percent = _package.Sale.Equals(string.Empty) ? 1 : 1 - float.Parse(_package.Sale.Substring(0, _package.Sale.Length - 1)) / 100f;
                // Same derivation as the offline branch but on the local price: 100 with a "20%"
                // sale gives 100 / 0.8 = 125.
                float oldPrice = (float)priceFull / percent;
                _oldPrice.text = symbol + " " + oldPrice.ToString("###,##0.##");
            }
            
          
            _sale.SetActive(!_package.Sale.Equals(string.Empty));
            _saleNumber.text = _package.Sale;
        }
    }

    void SetupButtonBuy()
    {
        // Bought state is keyed by Content, which the purchase callback adds, so a bought package
        // stays disabled on later setups.
        bool isBought = MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Contains(_package.Content);
        _buy.interactable = !isBought;

        // The color effect is optional and only updated when assigned.
        if(_color)
        _color._Saturation = isBought? 0: -1;

        _buy.onClick.RemoveAllListeners();
        
        if (!isBought)
            _buy.onClick.AddListener(() =>
            {
                MonoService<GameData>.Instance.DontLoadAds();
                MonoService<UnityIap>.Instance.Buy(_package.Iap, () =>
                {
                    MonoService<GameData>.Instance.PlayerInfo.AddFuel(_package.Fuel);
                    MonoService<GameData>.Instance.PlayerInfo.AddGem(_package.Gem);
                    MonoService<GameData>.Instance.PlayerInfo.AddGold(_package.Coin);

                    var aircraftData = MonoService<GameData>.Instance.CurrentAircraftData;

                    // ShipUnlock and DroneUnlock are 1-based with out-of-range values ignored; a
                    // level of -1 is raised to 0 and any other level is kept.
                    if (_package.ShipUnlock >= 1 && _package.ShipUnlock <= aircraftData.Ships.Count)
                    {
                        aircraftData.Ships[_package.ShipUnlock - 1].Level = aircraftData.Ships[_package.ShipUnlock - 1].Level == -1 ? 0 : aircraftData.Ships[_package.ShipUnlock-1].Level;
                    }

                    if (_package.DroneUnlock >= 1 && _package.DroneUnlock <= aircraftData.Drones.Count)
                    {
                        aircraftData.Drones[_package.DroneUnlock - 1].Level =aircraftData.Drones[_package.DroneUnlock - 1].Level == -1 ? 0: aircraftData.Drones[_package.DroneUnlock-1].Level;
                    }

                    MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Add(_package.Content);
                    MonoService<GameData>.Instance.SavePlayerInfo();
                    UIManager.Instance.ShopPage.RepairAfterLoad();

                    // Rebinding after the purchase finds the pack bought, which disables the
                    // button and leaves it without a listener.
                    SetupButtonBuy();
                });
            });
    }
}
