/*
 * Displays one loyalty-point package and sells it through the in-app purchase service. Assigning
 * Package redraws the prices and sale badge, then rebinds the buy button. A completed purchase
 * grants the package's fuel, gems, gold, loyalty points and extra lives, unlocks the listed ship
 * and drone, records the pack and saves the player data.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class LoyaltyPointPackage : MonoBehaviour
{
    [SerializeField]
    LoyaltyPoint _package;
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

    public Sprite Blank;

    public LoyaltyPoint Package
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

    void SetupUi()
    {
        // A package with an empty Iap id is a placeholder: it shows the Blank sprite and hides the
        // buy button and sale badge.
        if (_package.Iap.CompareTo(string.Empty) == 0)
        {
            _main.sprite = Blank;
            _buy.gameObject.SetActive(false);
            _sale.SetActive(false);
        }
        else
        {
            _main.sprite = _package.Icon;
            _buy.gameObject.SetActive(true);
            // The old price is shown only when it is positive; zero hides it.
            _oldPrice.gameObject.SetActive(_package.OldPrice >= float.Epsilon);
            _oldPrice.text = "$ " + _package.OldPrice;
            _newPrice.text = "$ " + _package.Price;
            _sale.SetActive(!_package.Sale.Equals(string.Empty));
            _saleNumber.text = _package.Sale;
        }
    }

    void SetupButtonBuy()
    {
        // Clearing first keeps repeated assignments from stacking several purchase handlers on the
        // button.
        _buy.onClick.RemoveAllListeners();
        _buy.onClick.AddListener(() =>
        {
            MonoService<GameData>.Instance.DontLoadAds();
            MonoService<UnityIap>.Instance.Buy(_package.Iap, () =>
            {
                // save data

                MonoService<GameData>.Instance.PlayerInfo.AddFuel(_package.Fuel);
                MonoService<GameData>.Instance.PlayerInfo.AddGem(_package.Gem);
                MonoService<GameData>.Instance.PlayerInfo.AddGold(_package.Coin);
                MonoService<GameData>.Instance.PlayerInfo.AddLP(_package.LP);
                MonoService<GameData>.Instance.PlayerInfo.AddExtraLife(_package.ExtraLife);

                var aircraftData = MonoService<GameData>.Instance.CurrentAircraftData;
                // ShipUnlock is 1-based and 0 means none, so 3 targets Ships[2]. A Level of -1
                // becomes 0 and any other level is kept, so an owned ship is not reset.
                if (_package.ShipUnlock >= 1 && _package.ShipUnlock <= aircraftData.Ships.Count)
                {
                    aircraftData.Ships[_package.ShipUnlock - 1].Level = aircraftData.Ships[_package.ShipUnlock - 1].Level == -1 ? 0 : aircraftData.Ships[_package.ShipUnlock - 1].Level;
                }

                if (_package.DroneUnlock >= 1 && _package.DroneUnlock <= aircraftData.Drones.Count)
                {
                    aircraftData.Drones[_package.DroneUnlock - 1].Level = aircraftData.Drones[_package.DroneUnlock - 1].Level == -1 ? 0 : aircraftData.Drones[_package.DroneUnlock - 1].Level;
                }

                MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Add(_package.Content);
                MonoService<GameData>.Instance.PlayerInfo.SaveData();

                // No bought check is made here, so the button stays usable after a purchase.
                SetupButtonBuy();
            });
        });
    }
}
