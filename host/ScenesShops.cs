// What the shop pages need set in the menu scene, beside what host/Scenes.cs builds: the top-bar counters
// and the fuel refill timer, the coin shop's free-video counters, the tabs and cells of the special offers
// page, the home sale-pack list and its popup, the VIP popup laid out as its Init wires it, the rotating
// special offer page, the loading overlay that the server backup shows, and the texts of the comeback
// reminders. Values that the inspector would have set on private fields are set by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void SetUpShops(UIManager ui)
	{
		SetUpTopBar(ui.TopBarController);
		SetUpFreeVideos(MonoService<CountDownController>.Instance);
		SetUpCurrencyIcon();
		SetUpSpecialPage(ui.SpecialPage);
		SetUpSalePacks(ui.HomePage, ui.PackPopup);
		SetUpVipPopup(ui.HomePage.VipPopup);
		SetUpSpecialHalloween(ui);
		var notification = MonoService<NotificationController>.Instance;
		notification.Title = new[] { "Your squadron is waiting", "Fuel tanks are full" };
		notification.Message = new[] { "Come back and clear the next zone!", "Take off and defend the galaxy!" };
	}

	/// <summary>Each currency button of the top bar shows its value (DataShow).</summary>
	static void SetUpTopBar(TopBarController topBar)
	{
		string[] buttons = { "_btaFeul", "_btaCoin", "_btaGem" };
		for (int i = 0; i < buttons.Length; i++)
		{
			var button = topBar.transform.Find(buttons[i]).gameObject;
			if (button.GetComponent<DataShow>() == null)
			{
				var show = button.AddComponent<DataShow>();
				SetField(show, "_type", (DataType)i);
				// The fuel button's refill timer.
				if ((DataType)i == DataType.Fuel)
				{
					show.CountDown.AddComponent<FuelCountDownShow>();
				}
			}
		}
	}

	/// <summary>
	/// The VIP popup, hidden until opened, laid out as its editor-only Init finds and wires it: the buy
	/// part "BG" holding "btnBuy" (its price in "Text") and "btnClose", the daily reward
	/// "VipDailyReward" holding "btnClaim", hidden until ShowDailyReward shows it.
	/// </summary>
	static void SetUpVipPopup(VipPopup popup)
	{
		foreach (var blank in new[] { "_buyPopup", "_btnBuy", "_btnClose", "_txtPrice", "_dailyPopup", "_btnClaimReward" })
		{
			SetField(popup, blank, null);
		}
		var buy = Child(popup.transform, "BG");
		Child<Text>(Child<ButtonAnimation>(buy.transform, "btnBuy"), "Text");
		Child<ButtonAnimation>(buy.transform, "btnClose");
		var daily = Child(popup.transform, "VipDailyReward");
		Child<ButtonAnimation>(daily.transform, "btnClaim");
		typeof(VipPopup).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, null);
		daily.SetActive(false);
		popup.gameObject.SetActive(false);
	}

	/// <summary>
	/// The free coin, gem and fuel videos of the coin shop, each with its own two countdowns, laid out as
	/// its Reset wires them: the daily window on its object, the cooldown between two videos on its first
	/// child. NumberItem holds the reward of each video of the day; their count caps the videos a day.
	/// </summary>
	static void SetUpFreeVideos(CountDownController countDown)
	{
		SetUpFreeVideo(countDown.CountDownFreeGold, new[] { 200, 300, 500 });
		SetUpFreeVideo(countDown.CountDownFreeGem, new[] { 10, 15, 20 });
		SetUpFreeVideo(countDown.CountDownFreeFuel, new[] { 2, 3, 5 });
	}

	static void SetUpFreeVideo(LocalCountDownForCurrency counter, int[] rewards)
	{
		counter.NumberItem = rewards;
		if (counter.GetComponent<LocalCountDown>() == null)
		{
			counter.gameObject.AddComponent<LocalCountDown>().MaxTime = 24 * 3600;
			Child<LocalCountDown>(counter, "Cooldown").MaxTime = 60;
			counter.Reset();
		}
	}

	/// <summary>The flying currency icon of the coin shop's rewards is an image.</summary>
	static void SetUpCurrencyIcon()
	{
		var icon = UnityEngine.Object.FindObjectOfType<EffectCurrency>().Icon;
		if (icon.GetComponent<Image>() == null)
		{
			icon.gameObject.AddComponent<Image>();
		}
	}

	/// <summary>
	/// Tabs and contents match by index: 0 special packs, 1 first-buy pack, 2 USA special, 3 premium
	/// (loyalty-point packs), as HomePage.OpenPackage, OpenFirstBuy, OpenUSBuy and OpenPremium open them.
	/// Each cell template is the first child of a content that holds only cells.
	/// </summary>
	static void SetUpSpecialPage(SpecialPage page)
	{
		var tabUSA = page.transform.Find("_tabUSA").gameObject;
		var contentUSA = page.transform.Find("_contentUSA").gameObject;
		page.ItemTabs = new[] { Child<Image>(page, "TabSpecial"), Child<Image>(page, "TabFirstBuy"), tabUSA.AddComponent<Image>(), Child<Image>(page, "TabPremium") };
		foreach (var tab in page.ItemTabs)
		{
			tab.sprite = new Sprite();
		}
		page.ItemContents = new[] { Child(page.transform, "ContentSpecial"), page.FirstBuyContent, contentUSA, Child(page.transform, "ContentPremium") };

		page.ItemSpecial.transform.SetParent(page.ItemContents[0].transform, false);
		EmptyPackage(page.ItemSpecial.AddComponent<SpecialItemUI>());
		EmptyPackage(Child<SpecialItemUI>(page.FirstBuyContent.transform, "ItemFirstBuy"));
		page.Loyalty.transform.SetParent(page.ItemContents[3].transform, false);
		page.Loyalty.AddComponent<LoyaltyPointPackage>();

		// The USA pack and its quest share one object: a bought pack refreshes the quest's buttons.
		var usa = Child<SpecialItemUSAItem>(contentUSA.transform, "USAQuest");
		var quest = usa.gameObject.AddComponent<USAQuestProgress>();
		SetField(quest, "_item", usa);
		SetField(quest, "_levelGet", 10);
		SetField(quest, "_droneUnlock", new[] { 1, 2 });
		SetField(quest, "_shipGet", 5);
		var icons = new Image[2];
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i] = Child<Image>(usa.transform, "IconDrone" + i);
			Child(icons[i].transform.transform, "Owned");
		}
		SetField(quest, "_iconDrone", icons);
		contentUSA.AddComponent<USASpecialPackage>().Items = new[] { usa };
	}

	/// <summary>
	/// A cell that draws itself when enabled holds the inspector's empty package until the page fills it.
	/// </summary>
	static void EmptyPackage(SpecialItemUI cell)
	{
		SetField(cell, "_package", new SpecialPackage { Content = string.Empty, Iap = string.Empty, Sale = string.Empty });
	}

	/// <summary>
	/// The home sale-pack list (its first four children are the Dark, Justice, Champion and Runner buttons),
	/// hidden until remote config allows it, on the home page's right panel; the black panel behind an open
	/// list; and one decor and one ship picture per pack in the pack popup.
	/// </summary>
	static void SetUpSalePacks(HomePage home, PackPopup popup)
	{
		var packs = home.transform.Find("_packController");
		packs.SetParent(home.transform.Find("_rightPanel"), false);
		foreach (PackType type in Enum.GetValues(typeof(PackType)))
		{
			var button = Child<PackBtn>(packs, type.ToString());
			button.transform.SetSiblingIndex((int)type);
			SetField(button, "_type", type);
		}
		packs.gameObject.SetActive(false);
		home.transform.Find("_btaBlackPanel").gameObject.SetActive(false);

		var ships = new List<GameObject>();
		foreach (PackType type in Enum.GetValues(typeof(PackType)))
		{
			popup.PackDecors.Add(new PackPopup.PackDecor { PriceColor = Color.white });
			ships.Add(Child(popup.transform.Find("_topPanel").transform, "Ship" + type));
		}
		SetField(popup.transform.Find("_topPanel").GetComponent<PackTopPanel>(), "_lsShip", ships);
	}

	/// <summary>
	/// The rotating special offer, a page that UIManager does not list: hidden under UIManager until it
	/// is opened, with one slot per item of a pack.
	/// </summary>
	static void SetUpSpecialHalloween(UIManager ui)
	{
		var go = new GameObject("SpecialHalloween");
		go.transform.SetParent(ui.transform, false);
		go.SetActive(false);
		var page = go.AddComponent<SpecialHalloween>();
		var slots = new SpecialIapItemUI[5];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = Child<SpecialIapItemUI>(go.transform, "Item" + i);
		}
		SetField(page, "_itemsShow", slots);
	}
}
