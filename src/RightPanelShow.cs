/*
 * Detail panel for the selected ship or card. UpdateInformation resets every button and label,
 * then fills name, description, level and stars and picks which purchase controls to show. A ship
 * with CurrentLevel -1 gets buy controls, one below Levels.Count gets upgrade prices, and any
 * other gets the max label. The coin, gem and video handlers call into GameData and then
 * UpdateContentViewInfo so the owner can redraw. The video button also shares the CountDownBuyShip
 * timer, whose tick and state events keep it greyed out while the timer runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;

public class RightPanelShow : MonoBehaviour
{
	/// <summary>
	/// The last item passed to UpdateInformation; the button handlers cast it back to
	/// AircraftDataShow.
	/// </summary>
	IItemShowable _data;

	[Header("Text infor")]

	[SerializeField] Text Name;
	[SerializeField] Text Description;
	[SerializeField] Text Level;
	[SerializeField] Transform Star;

	[Header("Text upgrade")]
	[SerializeField] GameObject TxtUpgrade;
	[SerializeField] GameObject TxtMax;
	[SerializeField] GameObject TxtBuy;

	/// <summary>
	/// These labels are found inside the coin, gem and video buttons by AssignTextInButton rather
	/// than serialized.
	/// </summary>
	Text _txtCoinUpgrade;
	Text _txtGemUpgrade;
	Text _txtVideoUpgrade;
	[SerializeField] Text _txtCountDownVideo;

	[Header("Button Event")]
	[SerializeField] ButtonAnimation _btaCoinUpgrade;
	[SerializeField] ButtonAnimation _btaGemUpgrade;
	[SerializeField] ButtonAnimation _btaVideoUpgrade;
	[SerializeField] ButtonAnimation _btaCardUpgrade;
	[SerializeField] ButtonAnimation _btaEvent;
	Image _videImage;
	LocalCountDown _cdVideo;
	/// <summary>
	/// Invoked after a successful coin, gem or video action without a null check, so it must be
	/// assigned before those buttons are pressed.
	/// </summary>
	public System.Action UpdateContentViewInfo;

	AircraftDataShow _aircraftData;

	private void AssignTextInButton()
	{
		// Passing true lets GetComponentInChildren also find Text on inactive children, so lookup
		// works while the buttons are hidden.
		_txtCoinUpgrade = _btaCoinUpgrade.gameObject.GetComponentInChildren<Text>(true);
		_txtCoinUpgrade.color = DataConfig.Instance.DolarColor;
		_txtGemUpgrade = _btaGemUpgrade.gameObject.GetComponentInChildren<Text>(true);
		_txtGemUpgrade.color = DataConfig.Instance.GemColor;
		_txtVideoUpgrade = _btaVideoUpgrade.gameObject.GetComponentInChildren<Text>(true);
	}

	private void AssignEventToButton()
	{
		_btaCoinUpgrade.onClick.AddListener(ButtonUpgradeCoin);
		_btaGemUpgrade.onClick.AddListener(ButtonUpgradeGem);
		_btaVideoUpgrade.onClick.AddListener(ButtonUpgradeVideo);
		_btaCardUpgrade.onClick.AddListener(ButtonUpgradeCard);
		_btaEvent.onClick.AddListener(OnButtonEventClick);
		AssignTextInButton();
	}

	private void Awake()
	{
		// Listeners are added here once per instance; calling AssignEventToButton again would
		// register each handler twice.
		AssignEventToButton();
	}

	void Start()
	{
		_videImage = _btaVideoUpgrade.GetComponent<Image>();
		_cdVideo = MonoService<CountDownController>.Instance.CountDownBuyShip;
		// Both handlers apply one rule: while the countdown is not Done the video button is
		// disabled, gray and shows the remaining time, and once Done it is enabled, white and
		// blank.
		_cdVideo.OnTick += () =>
		{
			_btaVideoUpgrade.interactable = _cdVideo.Done;
			_videImage.color = _cdVideo.Done ? Color.white : Color.gray;
			_txtCountDownVideo.text = _cdVideo.Done ? string.Empty : _cdVideo.GetTime();
		};
		_cdVideo.OnStateChanged += () =>
		{
			_btaVideoUpgrade.interactable = _cdVideo.Done;
			_videImage.color = _cdVideo.Done ? Color.white : Color.gray;
			_txtCountDownVideo.text = _cdVideo.Done ? string.Empty : _cdVideo.GetTime();
		};
	}

	public void UpdateInformation(IItemShowable newData)
	{
		_data = newData;
		// Everything is hidden first, so each branch below only switches on what it needs.
		ClearAllButton();
		ClearAllText();

		// Null data blanks the labels and hides the stars, returning before any button is shown.
		if (newData == null)
		{
			// Clear all text
			Name.text = string.Empty;
			Description.text = string.Empty;
			Level.text = string.Empty;
			Star.gameObject.SetActive(false);
			return;
		}

		Name.text = newData.NameShow;
		Description.text = newData.DescriptionShow;
		Level.text = newData.LevelShow;

		// If upgrade card
		if (newData is CardInfo)
		{
			_btaCardUpgrade.gameObject.SetActive(true);

			TxtUpgrade.SetActive(true);
			// Cards replace the raw level with an out-of-ten form; for example, a LevelShow of 3
			// becomes "Lvl 3/10".
			Level.text = string.Format("Lvl {0}/10", newData.LevelShow);
		}
		else
		{
			AircraftDataShow aircraft = (AircraftDataShow)newData;
			if (aircraft == null) return;
			// Ship is using to buy the ship
			if (aircraft.CurrentLevel == -1)
			{
				ShowBuy(aircraft);
			}

			// Ship is using to upgrade
			else if (aircraft.CurrentLevel < aircraft.Levels.Count)
			{
				// Example: with 5 Levels, CurrentLevel 0 to 4 shows upgrade prices and 5 or more
				// shows the max label.
				ShowUpgrade(aircraft);
			}

			// Ship is max
			else
			{
				ShowMax(aircraft);
			}
		}


		Star.gameObject.SetActive(true);
		// Activates the first NumberStarShow children of Star; for example, 3 stars with 5
		// children turns on indices 0 to 2 and hides 3 and 4.
		for (int i = 0; i < Star.childCount; i++)
		{
			Star.GetChild(i).gameObject.SetActive(i < newData.NumberStarShow);
		}
	}

	private void ShowMax(AircraftDataShow data)
	{
		// Only the max label appears; all buttons stay hidden from ClearAllButton.
		TxtMax.SetActive(true);
	}

	/// <summary>
	/// There are three buy modes. With videos and ads enabled it shows "seen / count". For
	/// non-chest events it shows the event button, and coin and gem may stay hidden. For chests it
	/// shows coin and gem prices.
	/// </summary>
	private void ShowBuy(AircraftDataShow data)
	{
		TxtBuy.SetActive(true);
		// Video mode takes priority whenever videos are needed and ads are enabled, replacing the
		// buy label with a counter such as "2 / 5".
		if (data.VideoCount > 0 && Build.IsAdsEnable)
		{
			TxtBuy.SetActive(false);
			_btaVideoUpgrade.gameObject.SetActive(true);
			_txtVideoUpgrade.text = data.VideoSeen + " / " + data.VideoCount;
		}

		else if (data.Event != TypeBuyShip.Chest)
		{
			TxtBuy.SetActive(false);
			_btaEvent.gameObject.SetActive(true);
			// Looks at the level of the ship at index 6 of the current aircraft data; below zero,
			// the coin and gem buttons are kept hidden.
			if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[6].Level < 0)
			{
				_btaGemUpgrade.gameObject.SetActive(false);
				_btaCoinUpgrade.gameObject.SetActive(false);
			}
		}

		else
		{
			_btaGemUpgrade.gameObject.SetActive(true);
			_btaCoinUpgrade.gameObject.SetActive(true);
			// Chest purchases price the ship itself through CoinPrice and GemPrice.
			_txtCoinUpgrade.text = PriceShower.ShowPrice(data.CoinPrice, true);
			_txtGemUpgrade.text = PriceShower.ShowPrice(data.GemPrice, true);
		}
	}

	private void ShowUpgrade(AircraftDataShow data)
	{
		TxtUpgrade.SetActive(true);
		_btaGemUpgrade.gameObject.SetActive(true);
		_btaCoinUpgrade.gameObject.SetActive(true);
		// Prices come from the Levels entry at CurrentLevel, which UpdateInformation has already
		// bounded below Levels.Count.
		_txtCoinUpgrade.text = PriceShower.ShowPrice(data.Levels[data.CurrentLevel].Coin, true);
		_txtGemUpgrade.text = PriceShower.ShowPrice(data.Levels[data.CurrentLevel].Gem, true);
	}

	public void ButtonUpgradeCoin()
	{
		// Upgrade receives the type from EquipmentPage.TypeItemSelected and true here, while the
		// gem handler passes false.
		_aircraftData = (AircraftDataShow)_data;
		if (_aircraftData == null) return;

		if (MonoService<GameData>.Instance.Upgrade(EquipmentPage.TypeItemSelected, _aircraftData.Order, true))
		{
			Debug.Log("Upgrade success");
			UpdateContentViewInfo();
		}
		else
		{
			// A false result from Upgrade opens the funds prompt for coins.
			UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Coin);
			Debug.Log("Upgrade fail");
		}
	}

	public void ButtonUpgradeGem()
	{
		_aircraftData = (AircraftDataShow)_data;
		if (_aircraftData == null) return;
		if (MonoService<GameData>.Instance.Upgrade(EquipmentPage.TypeItemSelected, _aircraftData.Order, false))
		{
			Debug.Log("Upgrade success");
			UpdateContentViewInfo();
		}
		else
		{
			UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem);
			Debug.Log("Upgrade fail");
		}
	}

	public void ButtonUpgradeVideo()
	{
		_aircraftData = (AircraftDataShow)_data;
		if (_aircraftData == null) return;

		// Set by the skip-or-fail callback; it only blocks the countdown below if that callback
		// runs before ShowRewardVideo returns.
		bool isSkipOrFail = false;
		Ads.ShowRewardVideo("GetShip_" + _aircraftData.Order, () =>
		{
			// On reward, GameData records the view, then the panel redraws and the counter text is
			// re-read from _data.
			MonoService<GameData>.Instance.WatchVideo(EquipmentPage.TypeItemSelected, _aircraftData.Order);
			UpdateContentViewInfo();
			_btaVideoUpgrade.interactable = _cdVideo.Done;
			_videImage.color = _cdVideo.Done ? Color.white : Color.gray;
			_txtVideoUpgrade.text = ((AircraftDataShow)_data).VideoSeen + " / " + ((AircraftDataShow)_data).VideoCount;
		}, () =>
		{
			isSkipOrFail = true;
			// A skip or failure stops the shared countdown and reapplies the button state from
			// Done.
			_cdVideo.StopImmediately();
			_btaVideoUpgrade.interactable = _cdVideo.Done;
			_videImage.color = _cdVideo.Done ? Color.white : Color.gray;
		});
		if (isSkipOrFail) return;
		// Starts the shared cooldown, and the tick handlers from Start then keep the video button
		// disabled while it runs.
		_cdVideo.StartCountDown(true);
	}

	void ButtonUpgradeCard()
	{
		// Card upgrades are delegated to EquipmentPage.
		UIManager.Instance.EquipmentPage.ButtonUpgrade();
	}

	void OnButtonEventClick()
	{
		// Swaps the equipment page for the Halloween page, moves its exchange view to the ship and
		// marks that it came from here.
		UIManager.Instance.HalloweenPage.ShowPage();
		UIManager.Instance.EquipmentPage.gameObject.SetActive(false);

		UIManager.Instance.HalloweenPage.exchangePage.MoveToShip();
		UIManager.Instance.HalloweenPage.isFromShip = true;
	}

	private void ClearAllText()
	{
		TxtUpgrade.SetActive(false);
		TxtMax.SetActive(false);
		TxtBuy.SetActive(false);

		// Unity's bool test is false for missing or destroyed Text, so the labels are looked up
		// again if they were never assigned.
		if (!_txtCoinUpgrade || !_txtGemUpgrade || !_txtVideoUpgrade)
		{
			AssignTextInButton();
		}

		_txtGemUpgrade.text = string.Empty;
		_txtCoinUpgrade.text = string.Empty;
		_txtVideoUpgrade.text = string.Empty;
	}

	private void ClearAllButton()
	{
		// Every purchase button starts hidden, and each Show method switches on only its own.
		_btaCoinUpgrade.gameObject.SetActive(false);
		_btaGemUpgrade.gameObject.SetActive(false);
		_btaVideoUpgrade.gameObject.SetActive(false);
		_btaCardUpgrade.gameObject.SetActive(false);
		_btaEvent.gameObject.SetActive(false);
	}
}
