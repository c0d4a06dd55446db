/*
 * Message popup laid over whatever page is open. It is not a step of the page history: showing it
 * leaves UIManagerStatic.PageStack untouched and closing it only hides it, so a page that announces
 * and then goes back (DailyRewardPage) returns to its own previous page. The currency form adds a
 * button that opens the coin shop on the matching tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class PopupAnnounce : PageBase
{
	[SerializeField] private Text _txtTitle;
	[SerializeField] private Text _txtContent;
	[SerializeField] private Text _txtNumber;
	[SerializeField] private Image _icon;
	[SerializeField] private ButtonAnimation _btnGetMore;

	private TypeReward _typeGetMore;

	public override void Awake()
	{
		base.Awake();
		_btnGetMore.onClick.AddListener(ButtonGetMoreClicked);
	}

	/// <summary>
	/// The icon and the "xN" count show only when isShowIcon is set; a number of 0 shows no count.
	/// </summary>
	public void StartAnnounce(string title, string content, Sprite icon = null, int number = 0, bool isShowIcon = false)
	{
		ShowPage();
		_txtTitle.text = title;
		_txtContent.text = content;
		_icon.gameObject.SetActive(isShowIcon && icon != null);
		if (icon != null)
		{
			_icon.sprite = icon;
		}
		_txtNumber.gameObject.SetActive(isShowIcon && number > 0);
		_txtNumber.text = string.Format("x{0}", number);
		_btnGetMore.gameObject.SetActive(false);
	}

	/// <summary>
	/// A message about a currency (Coin, Gem or Fuel), with a button that opens the coin shop on
	/// that currency's tab.
	/// </summary>
	public void StartAnnounce(string content, TypeReward type, bool isShowIcon = false)
	{
		StartAnnounce(string.Empty, content, GetCurrencySprite(type), 0, isShowIcon);
		_typeGetMore = type;
		_btnGetMore.gameObject.SetActive(true);
	}

	/// <summary>
	/// Pays and announces the gift of a boss battle mode completed in the last run
	/// (BossBattleController stores it under IsWonModeKey), then marks it as paid.
	/// </summary>
	public void ShowRewardBossBattlePopUp()
	{
		string json = PlayerPrefs.GetString(BossBattleController.IsWonModeKey, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			return;
		}

		var info = new GiftWonModeInfo(false, 0, 0);
		JsonUtility.FromJsonOverwrite(json, info);
		if (!info.isWon || info.giftCount <= 0)
		{
			return;
		}

		BossBattleController.ReceiveGiftWinMode(info.kindOfGift, info.giftCount);
		PlayerPrefs.SetString(BossBattleController.IsWonModeKey, JsonUtility.ToJson(new GiftWonModeInfo(false, 0, 0)));

		StartAnnounce("CONGRATULATION", "You have beaten every boss of this mode!", GetBoxSprite(info.kindOfGift), info.giftCount, true);
	}

	/// <summary>
	/// Shown as an overlay: no page stack entry and no click lock.
	/// </summary>
	public override void ShowPage()
	{
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		LogScreen();
	}

	public override void ShowPageWhenOpenUIScene()
	{
		ShowPage();
	}

	public override void HideToBackToPrePage()
	{
		HidePageNonAction();
	}

	private void ButtonGetMoreClicked()
	{
		HidePageNonAction();

		var coinShop = UIManager.Instance.CoinShopPage;
		if (!coinShop)
		{
			return;
		}
		if (!coinShop.gameObject.activeInHierarchy)
		{
			coinShop.ShowPage();
		}

		switch (_typeGetMore)
		{
			case TypeReward.Gem:
				coinShop.GemTabClicked();
				break;
			case TypeReward.Fuel:
				coinShop.FuleTabClicked();
				break;
			default:
				coinShop.CoinTabClicked();
				break;
		}
	}

	private Sprite GetCurrencySprite(TypeReward type)
	{
		var dataConfig = DataConfig.Instance;
		if (!dataConfig)
		{
			return null;
		}
		return type == TypeReward.Coin ? dataConfig.CoinSprite
			: type == TypeReward.Gem ? dataConfig.GemSprite
			: type == TypeReward.Fuel ? dataConfig.FuelSprite : null;
	}

	/// <summary>
	/// Gift kinds 1, 2 and 3 are the Bad, Normal and Good chests, as in ReceiveGiftWinMode.
	/// </summary>
	private Sprite GetBoxSprite(int kindOfGift)
	{
		var dataConfig = DataConfig.Instance;
		if (!dataConfig)
		{
			return null;
		}
		return kindOfGift == (int) GiftBossBattleType.Bad ? dataConfig.BadBoxSprite
			: kindOfGift == (int) GiftBossBattleType.Normal ? dataConfig.NormalBoxSprite
			: kindOfGift == (int) GiftBossBattleType.Good ? dataConfig.GoodBoxSprite : null;
	}
}
