/*
 * Shows one regional package with dollar prices and sells it only while the sixth ship is still
 * locked. A purchase grants fuel, gems and gold, unlocks every listed ship and drone plus that
 * sixth ship, and records and saves the pack. It then asks the quest-progress component on the
 * same object to refresh its button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class SpecialItemUSAItem : MonoBehaviour
{
    [SerializeField]
    SpecialUSA _package;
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

    public SpecialUSA Package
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
        // An empty Iap id hides the buy button and sale badge; the price texts are left as they
        // were.
        if (_package.Iap.CompareTo(string.Empty) == 0)
        {
            _buy.gameObject.SetActive(false);
            _sale.SetActive(false);
        }
        else
        {
            _buy.gameObject.SetActive(true);
            _oldPrice.gameObject.SetActive(_package.OldPrice >= float.Epsilon);
            _oldPrice.text = "$ " + _package.OldPrice;
            _newPrice.text = "$ " + _package.Price;
            _sale.SetActive(!_package.Sale.Equals(string.Empty));
            _saleNumber.text = _package.Sale;
        }
    }

    void SetupButtonBuy()
    {
        _buy.onClick.RemoveAllListeners();
		_buy.onClick.AddListener(() => {
			var data = MonoService<GameData>.Instance;
			// Ships[5].Level below zero is the gate; since the purchase sets it to 0, later clicks
			// do nothing.
			if (data.CurrentAircraftData.Ships[5].Level < 0) {
				data.DontLoadAds ();
				MonoService<UnityIap>.Instance.Buy (_package.Iap, () => {
					data.PlayerInfo.AddFuel (_package.Fuel);
					data.PlayerInfo.AddGem (_package.Gem);
					data.PlayerInfo.AddGold (_package.Coin);

					var aircraftData = data.CurrentAircraftData;

					// Each entry is a 1-based index; entries out of range, or pointing at a ship
					// whose level is not -1, are skipped.
					for(int i = 0; i < _package.ShipUnlock.Length; i++){
						if ((_package.ShipUnlock[i] >= 1 && _package.ShipUnlock[i] <= aircraftData.Ships.Count) && aircraftData.Ships [_package.ShipUnlock [i] - 1].Level == -1) {
							aircraftData.Ships [_package.ShipUnlock [i] - 1].Level = 0;
						}
					}

					for(int j = 0; j < _package.DroneUnlock.Length; j++){
						if ((_package.DroneUnlock [j] >= 1 && _package.DroneUnlock [j] <= aircraftData.Drones.Count) &&aircraftData.Drones [_package.DroneUnlock [j] - 1].Level == -1) {
							aircraftData.Drones [_package.DroneUnlock [j] - 1].Level = 0;
						}
					}

					if (aircraftData.Ships [5].Level == -1) {
						aircraftData.Ships [5].Level = 0;
					}

					// Record the pack and save the unlocked ships and drones with the player data.
					data.PlayerInfo.BoughtIapPacks.Add(_package.Content);
					data.SavePlayerInfo();

					// Requires a USAQuestProgress component on this object.
					this.GetComponent<USAQuestProgress> ().SetUIButton ();
				});
			}
		});
    }
}
