/*
 * Coin shop with a coin, a gem and a fuel tab, each listing its ShopCoinData offers (Coins, Gem,
 * Fule) under a special offer (C, G, F). Offers of BuyType Gem are paid with gems at once; the
 * others go through the store (UnityIap.Buy) and are granted only in its success callback. The
 * first purchase of each coin or gem offer pays double: PlayerInfo.BonusBuyCoin/BonusBuyGem hold 2
 * until that offer is bought, then 1, and the value is the multiplier. Each tab also has a free
 * reward for watching a video, counted and cooled down by its LocalCountDownForCurrency.
 */
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class CoinShopPage : PageBase
{
	[SerializeField] private ButtonAnimation _coinTab;
	[SerializeField] private ButtonAnimation _gemTab;
	[SerializeField] private ButtonAnimation _fuelTab;

	[SerializeField] private CoinShopItemUI _special;
	[SerializeField] private CoinShopItemUI _itemPrefab;
	[SerializeField] private Transform _content;

	[Header("Free by video")]
	[SerializeField] private ButtonAnimation _btnFreeVideo;
	[SerializeField] private Text _txtFreeValue;
	[SerializeField] private Text _txtFreeCountDown;

	private readonly List<CoinShopItemUI> _items = new List<CoinShopItemUI>();
	private TypeReward _currentType = TypeReward.Coin;
	private bool _isFreeCounterSet;

	public override void Awake()
	{
		base.Awake();
		_coinTab.onClick.AddListener(CoinTabClicked);
		_gemTab.onClick.AddListener(GemTabClicked);
		_fuelTab.onClick.AddListener(FuleTabClicked);
		_btnFreeVideo.onClick.AddListener(ButtonFreeVideoClicked);
		_itemPrefab.gameObject.SetActive(false);
	}

	public override void ShowPage()
	{
		base.ShowPage();
		// The counters are hooked at the first show, once CountDownController has loaded them.
		if (!_isFreeCounterSet)
		{
			_isFreeCounterSet = true;
			SetFreeCounterAction(TypeReward.Coin);
			SetFreeCounterAction(TypeReward.Gem);
			SetFreeCounterAction(TypeReward.Fuel);
		}
		ChangeTab(_currentType);
	}

	// The tab handlers run right after ShowPage (TopBarController), while clicks are still locked,
	// so they do not check the lock.
	public void CoinTabClicked()
	{
		ChangeTab(TypeReward.Coin);
	}

	public void GemTabClicked()
	{
		ChangeTab(TypeReward.Gem);
	}

	public void FuleTabClicked()
	{
		ChangeTab(TypeReward.Fuel);
	}

	private void ChangeTab(TypeReward type)
	{
		_currentType = type;
		_coinTab.interactable = type != TypeReward.Coin;
		_gemTab.interactable = type != TypeReward.Gem;
		_fuelTab.interactable = type != TypeReward.Fuel;

		var data = MonoService<GameData>.Instance.ShopCoinData;
		var playerInfo = MonoService<GameData>.Instance.PlayerInfo;
		List<ShopCoinInfor> offers = type == TypeReward.Coin ? data.Coins : type == TypeReward.Gem ? data.Gem : data.Fule;
		List<int> bonus = type == TypeReward.Coin ? playerInfo.BonusBuyCoin : type == TypeReward.Gem ? playerInfo.BonusBuyGem : null;

		for (int i = 0; i < offers.Count; i++)
		{
			if (i >= _items.Count)
			{
				_items.Add(Instantiate(_itemPrefab, _content));
			}

			var offer = offers[i];
			var cell = _items[i];
			int index = i;
			cell.gameObject.SetActive(true);
			cell.Icon.sprite = offer.Icon;
			cell.Content.text = offer.Content;
			cell.Value.text = offer.Value.ToString();
			cell.Price.text = GetPriceText(offer.Iap, offer.Price, offer.BuyType);
			cell.OldPrice.gameObject.SetActive(false);
			cell.Sale.gameObject.SetActive(false);

			bool hasBonus = bonus != null && index < bonus.Count;
			cell.Bonus.SetActive(hasBonus);
			if (hasBonus)
			{
				playerInfo.GetFirstTimeBonus(index, bonus, cell.Bonus);
			}

			cell.BtnBuy.onClick.RemoveAllListeners();
			cell.BtnBuy.onClick.AddListener(() => Buy(type, offer.Iap, offer.Price, offer.BuyType, offer.Value,
				hasBonus ? index : -1, bonus, cell));
		}

		for (int i = offers.Count; i < _items.Count; i++)
		{
			_items[i].gameObject.SetActive(false);
		}

		ShowSpecial(type, type == TypeReward.Coin ? data.C : type == TypeReward.Gem ? data.G : data.F);
		ShowFreeVideo();
	}

	private void ShowSpecial(TypeReward type, SpecialCoinShop offer)
	{
		_special.gameObject.SetActive(offer != null && offer.Value > 0);
		if (offer == null || offer.Value <= 0)
		{
			return;
		}

		_special.Icon.sprite = offer.Icon;
		_special.Content.text = offer.Content;
		_special.Value.text = offer.Value.ToString();
		_special.Price.text = GetPriceText(offer.Iap, offer.Price, offer.BuyType);
		_special.OldPrice.gameObject.SetActive(offer.OldPrice > 0);
		_special.OldPrice.text = offer.BuyType == ShopCoinBuyType.Gem
			? Mathf.CeilToInt(offer.OldPrice).ToString()
			: "$ " + offer.OldPrice.ToString("###,##0.##");
		_special.Sale.gameObject.SetActive(!string.IsNullOrEmpty(offer.Sale));
		_special.Sale.text = offer.Sale;
		_special.Bonus.SetActive(false);

		_special.BtnBuy.onClick.RemoveAllListeners();
		_special.BtnBuy.onClick.AddListener(() => Buy(type, offer.Iap, offer.Price, offer.BuyType, offer.Value, -1, null, _special));
	}

	/// <summary>
	/// Gem offers show their gem cost. Store offers show the stored dollar price offline and the
	/// store's local price otherwise.
	/// </summary>
	private string GetPriceText(string iap, float price, ShopCoinBuyType buyType)
	{
		if (buyType == ShopCoinBuyType.Gem)
		{
			return Mathf.CeilToInt(price).ToString();
		}
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return "$ " + price.ToString("###,##0.##");
		}
		return MonoService<UnityIap>.Instance.GetLocalPrice(iap, (decimal)price, "$", "USD").localizedPriceString;
	}

	/// <summary>
	/// bonusIndex is -1 for offers without a first-purchase bonus.
	/// </summary>
	private void Buy(TypeReward type, string iap, float price, ShopCoinBuyType buyType, int value, int bonusIndex,
		List<int> bonus, CoinShopItemUI cell)
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		if (buyType == ShopCoinBuyType.Gem)
		{
			if (MonoService<GameData>.Instance.PlayerInfo.UseGem(Mathf.CeilToInt(price)))
			{
				Grant(type, value, bonusIndex, bonus, cell);
			}
			else
			{
				UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?", TypeReward.Gem);
			}
			return;
		}

		MonoService<GameData>.Instance.DontLoadAds();
		MonoService<UnityIap>.Instance.Buy(iap, () => Grant(type, value, bonusIndex, bonus, cell));
	}

	private void Grant(TypeReward type, int value, int bonusIndex, List<int> bonus, CoinShopItemUI cell)
	{
		var playerInfo = MonoService<GameData>.Instance.PlayerInfo;
		int amount = bonusIndex >= 0 ? value * bonus[bonusIndex] : value;

		playerInfo.GetReward(type, amount, 1);
		if (bonusIndex >= 0)
		{
			playerInfo.CheckBonusBuy(bonusIndex, bonus, cell.Bonus);
		}

		if (EffectCurrency.Instance)
		{
			EffectCurrency.Instance.IconFlow(cell.transform.position, amount, type);
		}
	}

	private LocalCountDownForCurrency GetFreeCounter(TypeReward type)
	{
		var countDown = MonoService<CountDownController>.Instance;
		if (!countDown)
		{
			return null;
		}
		return type == TypeReward.Coin ? countDown.CountDownFreeGold
			: type == TypeReward.Gem ? countDown.CountDownFreeGem : countDown.CountDownFreeFuel;
	}

	/// <summary>
	/// Each counter reports to the free-video button only while its own tab is shown.
	/// </summary>
	private void SetFreeCounterAction(TypeReward type)
	{
		var counter = GetFreeCounter(type);
		if (!counter)
		{
			return;
		}

		counter.SetAction((canWatch, value) =>
		{
			if (_currentType != type) return;
			_btnFreeVideo.interactable = canWatch && counter.CanWatch;
			_txtFreeValue.text = value.ToString();
			if (canWatch)
			{
				_txtFreeCountDown.text = string.Empty;
			}
		}, value =>
		{
			if (_currentType != type) return;
			_txtFreeValue.text = value.ToString();
		}, text =>
		{
			if (_currentType != type) return;
			_txtFreeCountDown.text = text;
		});
	}

	private void ShowFreeVideo()
	{
		var counter = GetFreeCounter(_currentType);
		_btnFreeVideo.gameObject.SetActive(counter != null);
		if (!counter)
		{
			return;
		}

		_btnFreeVideo.interactable = counter.CanWatch && Ads.HasRewardVideo();
		_txtFreeValue.text = counter.GetCurrent.ToString();
		if (counter.CanWatch)
		{
			_txtFreeCountDown.text = string.Empty;
		}
	}

	/// <summary>
	/// The video is counted before it plays, so its reward is the one for this view of the day. A
	/// video that fails or is skipped gives the count back.
	/// </summary>
	private void ButtonFreeVideoClicked()
	{
		if (UIManager.IsLockClick) return;
		SoundController.Instance.RunClickSound();

		var type = _currentType;
		var counter = GetFreeCounter(type);
		if (!counter || !counter.CanWatch || !Ads.HasRewardVideo())
		{
			return;
		}

		int reward = counter.GetCurrent;
		counter.StartCount();
		_btnFreeVideo.interactable = false;

		MonoService<GameData>.Instance.DontLoadAds();
		Ads.ShowRewardVideo("Free_" + type, () =>
		{
			MonoService<GameData>.Instance.PlayerInfo.GetReward(type, reward, 1);
			if (EffectCurrency.Instance)
			{
				EffectCurrency.Instance.IconFlow(_btnFreeVideo.transform.position, reward, type);
			}
			ShowFreeVideo();
		}, () =>
		{
			counter.Cancel();
			ShowFreeVideo();
		});
	}
}
