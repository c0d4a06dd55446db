// The shop jobs: the coin shop, the special offers page, loyalty-point packs, the home sale packs, VIP,
// the rotating special offer, the USA special, the server backup and the comeback reminders. First as a
// player types them from the start (the store answers unpaid: the request reaches it and nothing is
// granted), then in the process with the store set to paid, for what a purchase grants and the rules
// around it.
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using Sydelio.Notification;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Runs the shop features two ways and checks what they grant. The first group plays scripted
/// command lists through GameRun.Play and reads shown values back with GameRun.Value. The second
/// loads UIScene in the process, drives the engine loop by hand and reads GameData directly. The
/// constructor gives every test its own empty data directory and clears the static engine, tween,
/// click-lock and page state, and Dispose does the same after the test. UnityIap.PaidForTests
/// decides which product keys the store reports as paid; left null, a purchase is logged as "not
/// paid" and grants nothing.
/// </summary>
[Collection("Engine")]
public class ShopTests : IDisposable
{
	public ShopTests()
	{
		// A fresh directory per test, named by a new GUID, so one test's saves are not read by the
		// next.
		string dir = Path.Combine(Path.GetTempPath(), "shops-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		// The reset runs both here and in Dispose, so each test starts from an empty loop whatever
		// the previous one left queued.
		EngineLoop.Reset();
		DOTween.KillAll();
		// The click lock and page lists are static, so a page left open or a lock left set by an
		// earlier test would otherwise change what the taps below reach.
		UIManager.IsLockClick = false;
		UIManagerStatic.PagesName.Clear();
		UIManagerStatic.PageStack.Clear();
	}

	public void Dispose()
	{
		// Cleared so that a later test whose store hook is never set sees every purchase as
		// unpaid.
		UnityIap.PaidForTests = null;
		EngineLoop.Reset();
		DOTween.KillAll();
	}

	// ---- from the start, as a player types it ----

	[Fact]
	public void CoinShopGivesFreeVideoRewardsAndFirstPurchaseBonus()
	{
		// The script opens the shop, takes the free gem video, and tries the video again while it
		// cools down. It then tries to buy the first gem item from the unpaid store, and finally
		// spends the video's gems on the first coin item.
		var output = new GameRun().Play(
			"call HomePage.ButtonShopClicked", "wait 1",
			"show UIManager.CoinShopPage.gameObject.activeSelf",
			"tap UIManager/TopBarController/_btaGem", "wait 1",
			"tap UIManager/CoinShopPage/_btnFreeVideo", "wait 1",
			"show GameData.PlayerInfo.Gem",
			"show UIManager/CoinShopPage/_txtFreeCountDown",
			"tap UIManager/CoinShopPage/_btnFreeVideo",
			"tap UIManager/CoinShopPage/_content/_itemPrefab(Clone)/BtnBuy",
			"tap UIManager/CoinShopPage/_coinTab", "wait 1",
			"tap UIManager/CoinShopPage/_content/_itemPrefab(Clone)/BtnBuy", "wait 1",
			"show GameData.PlayerInfo.Gold",
			"show UIManager/TopBarController/_btaCoin/TextShow",
			"show UIManager/TopBarController/_btaFeul/TextShow");
		Assert.Equal("True", GameRun.Value(output, "UIManager.CoinShopPage.gameObject.activeSelf"));
		// The gems are shown before the coin purchase, so this is the video reward alone.
		Assert.Equal("10", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		// The one-second wait after the video has passed, so the countdown reads 00:5x, somewhere
		// in its last ten seconds of the first minute.
		Assert.StartsWith("Next video in: 00:5", GameRun.Value(output, "UIManager/CoinShopPage/_txtFreeCountDown"));
		// GameRun reports a tap on a button that does not accept it with this line rather than
		// failing the run.
		Assert.Contains("not tappable: UIManager/CoinShopPage/_btnFreeVideo", output);
		Assert.Contains("[IAP] gem_1 not paid", output);
		// 10 gems for 1000 coins, doubled as the first purchase of that offer.
		Assert.Equal("2000", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("2000", GameRun.Value(output, "UIManager/TopBarController/_btaCoin/TextShow"));
		// Fuel is untouched by the shop steps and stays full.
		Assert.Equal("20/20", GameRun.Value(output, "UIManager/TopBarController/_btaFeul/TextShow"));
	}

	[Fact]
	public void SpecialOffersPageOpensItsTabsAndAsksTheStore()
	{
		var output = new GameRun().Play(
			"call HomePage.OpenPackage", "wait 1",
			"show UIManager/SpecialPage/ContentSpecial/ItemSpecial/_newPrice",
			"show UIManager/SpecialPage/ContentSpecial/ItemSpecial/_oldPrice",
			"tap UIManager/SpecialPage/ContentSpecial/ItemSpecial/_buy",
			"call SpecialPage.ButtonChangeTab 1", "wait 1",
			"show UIManager/SpecialPage/FirstBuyContent",
			"show UIManager/SpecialPage/ContentSpecial",
			"show GameData.PlayerInfo.Gold", "show GameData.PlayerInfo.BoughtIapPacks.Count");
		// The old price is shown at twice the new one, 4.99 × 2 = 9.98.
		Assert.Equal("$ 4.99", GameRun.Value(output, "UIManager/SpecialPage/ContentSpecial/ItemSpecial/_newPrice"));
		Assert.Equal("$ 9.98", GameRun.Value(output, "UIManager/SpecialPage/ContentSpecial/ItemSpecial/_oldPrice"));
		Assert.Contains("[IAP] special_starter not paid", output);
		// Tab 1 swaps the visible content: the first-buy panel shows and the special list hides.
		Assert.Equal("active", GameRun.Value(output, "UIManager/SpecialPage/FirstBuyContent"));
		Assert.Equal("inactive", GameRun.Value(output, "UIManager/SpecialPage/ContentSpecial"));
		// With the store unpaid, neither gold nor the bought-pack list changes.
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.BoughtIapPacks.Count"));
	}

	[Fact]
	public void LoyaltyPackReachesTheStoreUnpaid()
	{
		var output = new GameRun().Play(
			"call HomePage.ButtonLPClicked", "wait 1",
			"show UIManager.LPPage.gameObject.activeSelf",
			"call HomePage.OpenPremium", "wait 1",
			"show UIManager/SpecialPage/ContentPremium/Loyalty/_newPrice",
			"tap UIManager/SpecialPage/ContentPremium/Loyalty/_buy",
			"show GameData.PlayerInfo.CurrentLp");
		// ButtonLPClicked and OpenPremium are two separate routes: the first opens LPPage, the
		// second opens the premium tab of SpecialPage.
		Assert.Equal("True", GameRun.Value(output, "UIManager.LPPage.gameObject.activeSelf"));
		Assert.Equal("$ 4.99", GameRun.Value(output, "UIManager/SpecialPage/ContentPremium/Loyalty/_newPrice"));
		Assert.Contains("[IAP] lp_1 not paid", output);
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.CurrentLp"));
	}

	[Fact]
	public void LoyaltyExtraLivesAreKeptOnTheNextStart()
	{
		var run = new GameRun();
		// Seed writes the save entry before the run starts; Saved reads back what the game wrote,
		// so this checks both the load and the rewrite.
		run.Seed("_playerData", "{'_extraLife': 2}");
		var output = run.Play("show GameData.PlayerInfo.ExtraLife");
		Assert.Equal("2", GameRun.Value(output, "GameData.PlayerInfo.ExtraLife"));
		// The saved value must survive the game's own save at start, not only be read.
		Assert.Equal(2, (int)run.Saved("_playerData")["_extraLife"]);
	}

	[Fact]
	public void SalePackOpensFromTheHomeListAndAsksTheStore()
	{
		// The first tap opens the pack list on the home page; the Champion pack is then opened
		// from that list and its buy button tapped.
		var output = new GameRun().Play(
			"tap UIManager/HomePage/_rightPanel/_packController/_btnShowPack", "wait 1",
			"show UIManager/HomePage/_btaBlackPanel/_packController/DarkPack",
			"tap UIManager/HomePage/_btaBlackPanel/_packController/ChampionPack/_btnClick", "wait 1",
			"show UIManager/PackPopup/_topPanel/_txtPackName",
			"tap UIManager/PackPopup/_botPanel/_btnBuy",
			"show GameData.PlayerInfo.BoughtIapPacks.Count");
		// Remote config's sale title is BigSale, which offers Champion and Runner only.
		Assert.Equal("inactive", GameRun.Value(output, "UIManager/HomePage/_btaBlackPanel/_packController/DarkPack"));
		// The popup title comes from the pack that was tapped in the list.
		Assert.Equal("Champion Pack", GameRun.Value(output, "UIManager/PackPopup/_topPanel/_txtPackName"));
		Assert.Contains("[IAP] pack_champion not paid", output);
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.BoughtIapPacks.Count"));
	}

	[Fact]
	public void VipPopupAsksTheStoreAndAVipClaimsTheDailyGemsOnce()
	{
		// Kept as one constant because the same claim tap is used in both runs.
		const string claim = "tap UIManager/HomePage/VipPopup/VipDailyReward/btnClaim";
		var run = new GameRun();
		var output = run.Play(
			"tap UIManager/HomePage/_btaVip", "wait 1",
			"show UIManager/HomePage/VipPopup/BG/btnBuy/Text",
			"tap UIManager/HomePage/VipPopup/BG/btnBuy", claim,
			"show GameData.PlayerInfo.PlayerProfile.IsVip", "show GameData.PlayerInfo.Gem");
		Assert.Equal("$ 14.99", GameRun.Value(output, "UIManager/HomePage/VipPopup/BG/btnBuy/Text"));
		Assert.Contains("[IAP] vip_pack not paid", output);
		// Before buying VIP, the daily reward button refuses the tap.
		Assert.Contains("not tappable: UIManager/HomePage/VipPopup/VipDailyReward/btnClaim", output);
		Assert.Equal("False", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.IsVip"));
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.Gem"));

		// A member since three days: the daily reward shows at the start, once.
		run.Seed("_playerData", "{'_gem':5,'_playerProfile':{'IsVip':true}}");
		// BoughtDay is stored as the ticks of a calendar day three days back.
		run.SeedString("VipController", "{\"BoughtDay\":" + DateTime.Today.AddDays(-3).Ticks + "}");
		// The first claim comes right after start. The second claim follows reopening the VIP
		// popup and must be refused.
		output = run.Play(claim, "wait 1", "show GameData.PlayerInfo.Gem", "tap UIManager/HomePage/_btaVip", "wait 1", claim,
			"show GameData.PlayerInfo.Gem");
		// Value returns the last shown value: 5 seeded gems + 20 from the one accepted claim = 25.
		Assert.Equal("25", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.Contains("not tappable", output);
	}

	[Fact]
	public void RotatingOfferShowsItsPackAndAsksTheStore()
	{
		var output = new GameRun().Play(
			"call SpecialHalloween.ShowPage", "wait 1",
			"show UIManager/SpecialHalloween/_oldPrice",
			"show UIManager/SpecialHalloween/_newPrice",
			"show UIManager/SpecialHalloween/Item0/_number",
			"tap UIManager/SpecialHalloween/_buy",
			"show GameData.PlayerInfo.Gem");
		Assert.Equal("$10 ->", GameRun.Value(output, "UIManager/SpecialHalloween/_oldPrice"));
		Assert.Equal("$5", GameRun.Value(output, "UIManager/SpecialHalloween/_newPrice"));
		Assert.Equal("x 100", GameRun.Value(output, "UIManager/SpecialHalloween/Item0/_number"));
		Assert.Contains("[IAP] offer_1 not paid", output);
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
	}

	[Fact]
	public void UsaSpecialShowsTheQuestAndAsksTheStoreForItsPack()
	{
		var output = new GameRun().Play(
			"call HomePage.OpenUSBuy", "wait 1",
			"show UIManager/SpecialPage/_contentUSA/USAQuest/_txtProgress",
			"call USAQuestProgress.ButtonGetItemByPassLevel",
			"tap UIManager/SpecialPage/_contentUSA/USAQuest/_buy",
			"show GameData.PlayerInfo.Gold");
		// The quest counts levels passed toward a goal of 10, and a fresh player has passed none.
		Assert.Equal("0/10", GameRun.Value(output, "UIManager/SpecialPage/_contentUSA/USAQuest/_txtProgress"));
		// At level 0 the pass-level route refuses and logs this text.
		Assert.Contains("Cant get item", output);
		Assert.Contains("[IAP] usa_pack not paid", output);
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
	}

	[Fact]
	public void ServerBackupRestoresTheSavedCoins()
	{
		// Traced: the first load fails with nothing stored. The coin video then gives 200 gold,
		// and Save stores that. The gem video gives 10 gems, which buy 1000 coins doubled to 2000,
		// making 2200 gold. Load then puts back 200 gold and 0 gems.
		var output = new GameRun().Play(
			// Nothing backed up yet: the error is logged and the game goes on.
			"call ServerController.ButtonLoad", "wait 1",
			"tap UIManager/TopBarController/_btaCoin", "wait 1",
			"tap UIManager/CoinShopPage/_btnFreeVideo", "wait 1",
			"call ServerController.ButtonSave", "wait 1",
			"tap UIManager/CoinShopPage/_gemTab", "wait 1",
			"tap UIManager/CoinShopPage/_btnFreeVideo",
			"tap UIManager/CoinShopPage/_coinTab", "wait 1",
			"tap UIManager/CoinShopPage/_content/_itemPrefab(Clone)/BtnBuy", "wait 1",
			"show GameData.PlayerInfo.Gold",
			"call ServerController.ButtonLoad", "wait 1",
			"show GameData.PlayerInfo.Gold", "show GameData.PlayerInfo.Gem",
			"show UIManager/TopBarController/_btaCoin/TextShow",
			"show LoadingPage.Instance.gameObject.activeSelf");
		// Gold is shown twice, so the lines are collected in order; the first is the value before
		// the load.
		var golds = output.Split('\n').Where(l => l.StartsWith("GameData.PlayerInfo.Gold = ")).ToList();
		Assert.Equal("GameData.PlayerInfo.Gold = 2200", golds[0].TrimEnd('\r'));
		// GameRun.Value returns the last shown value, here the one after the load.
		Assert.Equal("200", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.Equal("200", GameRun.Value(output, "UIManager/TopBarController/_btaCoin/TextShow"));
		// The loading page opened by the load is hidden again once it finishes.
		Assert.Equal("False", GameRun.Value(output, "LoadingPage.Instance.gameObject.activeSelf"));
		Assert.Contains("Error: NullReferenceException", output);
	}

	// ---- in the process ----

	private static GameData Data
	{
		// The shared GameData instance that the in-process tests read and change directly.
		get { return MonoService<GameData>.Instance; }
	}

	private static void StartMenu()
	{
		// Three seconds of engine time let the menu scene finish starting before any tap.
		Scenes.Register();
		SceneManager.LoadScene("UIScene");
		EngineLoop.Run(3f);
	}

	private static void Tap(string path)
	{
		// One second after each tap lets the page it opens finish appearing before the next step.
		GameHost.Tap(path);
		EngineLoop.Run(1f);
	}

	[Fact]
	public void ComebackRemindersAreScheduledOnPauseAndClearedOnResume()
	{
		StartMenu();
		// Emptied first so that only the reminders scheduled by this pause are counted.
		Notification.ScheduledNotifications.Clear();
		EngineLoop.SendApplicationPause(true);
		var reminders = Notification.ScheduledNotifications;
		// Two a day on channels 2 to 8 for the next seven days, plus one today while 20:00 is ahead.
		Assert.Equal(DateTime.Now.TimeOfDay.TotalSeconds < 72000 ? 15 : 14, reminders.Count);
		// Channel 8 gets two reminders like every other day in the seven-day span.
		Assert.Equal(2, reminders.Count(n => n.Channel == 8));
		// The last reminder falls at 20:00 seven days ahead, allowing two seconds of drift.
		Assert.InRange((reminders.Last().Time - DateTime.Today.AddDays(7).AddHours(20)).TotalSeconds, -2, 2);
		Assert.All(reminders, n => Assert.False(string.IsNullOrEmpty(n.Title)));
		// Resuming clears every scheduled reminder.
		EngineLoop.SendApplicationPause(false);
		Assert.Empty(Notification.ScheduledNotifications);
	}

	[Fact]
	public void CoinShopPaidGemsDoubleOnlyTheFirstTimeAndGemOffersNeedGems()
	{
		StartMenu();
		// Only gem_1 is paid, so no other key can grant anything here.
		UnityIap.PaidForTests = key => key == "gem_1";
		Tap("UIManager/TopBarController/_btaGem");
		Tap("UIManager/CoinShopPage/_content/_itemPrefab(Clone)/BtnBuy");
		// The first buy gives 100, the item's 50 gems doubled. BonusBuyGem[0] records that its
		// bonus is used, so the second buy adds just 50, reaching 150.
		Assert.Equal(100, Data.PlayerInfo.Gem);
		Assert.Equal(1, Data.PlayerInfo.BonusBuyGem[0]);
		Tap("UIManager/CoinShopPage/_content/_itemPrefab(Clone)/BtnBuy");
		Assert.Equal(150, Data.PlayerInfo.Gem);

		// The fuel special: 50 fuel for 60 gems, twice, then refused.
		Tap("UIManager/TopBarController/_btaFeul");
		// Each fuel special costs 60 gems and adds 50 fuel.
		Tap("UIManager/CoinShopPage/_special/BtnBuy");
		Tap("UIManager/CoinShopPage/_special/BtnBuy");
		// 150 − 2 × 60 = 30 gems, and 20 + 2 × 50 = 120 fuel.
		Assert.Equal(30, Data.PlayerInfo.Gem);
		Assert.Equal(120, Data.PlayerInfo.Fuel);
		// 30 gems are less than the 60 needed, so nothing changes and the announce shows the funds
		// message.
		Tap("UIManager/CoinShopPage/_special/BtnBuy");
		Assert.Equal(30, Data.PlayerInfo.Gem);
		Assert.Equal(120, Data.PlayerInfo.Fuel);
		Assert.StartsWith("You don't have enough funds!", GameHost.Show("UIManager/Announce/_txtContent"));
	}

	[Fact]
	public void FreeVideosFollowTheirCooldownAndDailyCount()
	{
		StartMenu();
		Tap("UIManager/TopBarController/_btaGem");
		var counters = MonoService<CountDownController>.Instance;
		// Running totals, not rewards: the videos give 10, 15 and 20 gems.
		int[] gems = { 10, 25, 45 };
		for (int i = 0; i < gems.Length; i++)
		{
			Assert.True(counters.CountDownFreeGem.CanWatch);
			Tap("UIManager/CoinShopPage/_btnFreeVideo");
			Assert.Equal(gems[i], Data.PlayerInfo.Gem);
			Assert.False(counters.CountDownFreeGem.CanWatch);
			// 61 seconds is enough for the cooldown between videos to run out.
			EngineLoop.Run(61f);
		}
		// Three videos a day: the cooldown is over, the count is not.
		Assert.True(counters.CountDownFreeGem.transform.Find("Cooldown").GetComponent<LocalCountDown>().Done);
		Assert.False(counters.CountDownFreeGem.CanWatch);
		// The remaining count shown for gem videos is zero.
		Assert.Equal("0", GameHost.Show("UIManager/CoinShopPage/_txtFreeValue"));
		Assert.True(counters.CountDownFreeGold.CanWatch);
	}

	[Fact]
	public void PaidSpecialPackGrantsItsContentOnce()
	{
		StartMenu();
		string bought = null;
		// Every key is paid, and the last key asked for is kept so the test can check which
		// product was requested.
		UnityIap.PaidForTests = key => { bought = key; return true; };
		GameHost.Call("HomePage.OpenPackage", new string[0]);
		EngineLoop.Run(1f);
		var hornet = "UIManager/SpecialPage/ContentSpecial/ItemSpecial(Clone)/_buy";
		// The hornet item is a clone created by the page; its buy requests special_hornet.
		Tap(hornet);
		Assert.Equal("special_hornet", bought);
		// Level −1 marks a locked ship: the pack unlocks ship 1 at level 0 and leaves ship 2
		// locked.
		Assert.Equal(20000, Data.PlayerInfo.Gold);
		Assert.Equal(200, Data.PlayerInfo.Gem);
		Assert.Equal(0, Data.CurrentAircraftData.Ships[1].Level);
		Assert.Equal(-1, Data.CurrentAircraftData.Ships[2].Level);
		// The pack's name is recorded as bought and its buy button stops accepting taps.
		Assert.Contains("Hornet pack", Data.PlayerInfo.BoughtIapPacks);
		Assert.False(GameObject.FindByPath(hornet).GetComponent<UnityEngine.UI.Button>().interactable);
	}

	[Fact]
	public void SpecialPackWithoutASaleShowsItsPriceAndNoBadge()
	{
		StartMenu();
		// Clearing the first package's Sale text before the page opens makes the item show its
		// price without a sale badge or old price.
		Data.SpecialData.SpecialPackages[0].Sale = "";
		GameHost.Call("HomePage.OpenPackage", new string[0]);
		EngineLoop.Run(1f);
		Assert.Equal("$ 4.99", GameHost.Show("UIManager/SpecialPage/ContentSpecial/ItemSpecial/_newPrice"));
		Assert.Equal("inactive", GameHost.Show("UIManager/SpecialPage/ContentSpecial/ItemSpecial/_sale"));
		Assert.False(GameObject.FindByPath("UIManager/SpecialPage/ContentSpecial/ItemSpecial/_oldPrice").activeSelf);
	}

	[Fact]
	public void LoyaltyPacksAddPointsRaiseTheRankAndCanBeBoughtAgain()
	{
		StartMenu();
		UnityIap.PaidForTests = key => true;
		GameHost.Call("HomePage.OpenPremium", new string[0]);
		EngineLoop.Run(1f);
		Assert.Equal(0, Data.GetRankIndex());
		// Each loyalty pack adds 250 points, 2 extra lives and 20000 gold.
		Tap("UIManager/SpecialPage/ContentPremium/Loyalty(Clone)/_buy");
		Assert.Equal(250, Data.PlayerInfo.CurrentLp);
		Assert.Equal(2, Data.PlayerInfo.ExtraLife);
		Assert.Equal(20000, Data.PlayerInfo.Gold);
		Assert.Equal(0, Data.GetRankIndex());
		// 250 is below the 500 needed, so the rank stays at index 0.
		Assert.Equal(500, Data.GetNextRank().Lp);
		Tap("UIManager/SpecialPage/ContentPremium/Loyalty(Clone)/_buy");
		Assert.Equal(500, Data.PlayerInfo.CurrentLp);
		// Two packs reach exactly 500, which moves the rank to index 1 with the next rank at 2000.
		Assert.Equal(1, Data.GetRankIndex());
		Assert.Equal(2000, Data.GetNextRank().Lp);
	}

	[Fact]
	public void SalePacksGrantTheirShipsAndHideOnceBought()
	{
		StartMenu();
		UnityIap.PaidForTests = key => true;
		// SuperSale offers the Dark pack, which BigSale hides. The setting is static and not reset
		// by the constructor, so the finally block puts it back to 0.
		RemoteConfigSettings.Fetched.SaleTitle = (int)PackTitle.SuperSale;
		try
		{
			Tap("UIManager/HomePage/_rightPanel/_packController/_btnShowPack");
			Tap("UIManager/HomePage/_btaBlackPanel/_packController/DarkPack/_btnClick");
			Tap("UIManager/PackPopup/_botPanel/_btnBuy");
			// The Dark pack unlocks ship 6 and gives 50000 gold.
			Assert.Equal(0, Data.CurrentAircraftData.Ships[6].Level);
			Assert.Equal(50000, Data.PlayerInfo.Gold);
			Assert.Contains("pack_dark", Data.PlayerInfo.BoughtIapPacks);

			Tap("UIManager/HomePage/_rightPanel/_packController/_btnShowPack");
			// A bought pack is hidden from the list when it is opened again.
			Assert.Equal("inactive", GameHost.Show("UIManager/HomePage/_btaBlackPanel/_packController/DarkPack"));
			Tap("UIManager/HomePage/_btaBlackPanel/_packController/ChampionPack/_btnClick");
			Tap("UIManager/PackPopup/_botPanel/_btnBuy");
			Assert.Equal(0, Data.CurrentAircraftData.Ships[4].Level);
			Assert.Equal(0, Data.CurrentAircraftData.Drones[4].Level);
			Assert.Equal(1, Data.Inventory.Treasures[(int)TreasureType.Good].num);
		}
		finally
		{
			// Restored even when an assertion above throws.
			RemoteConfigSettings.Fetched.SaleTitle = 0;
		}
	}

	[Fact]
	public void SalePacksStayHiddenWhileRemoteConfigTurnsTheSaleOff()
	{
		// Set before the menu starts, because the home page reads it while starting.
		RemoteConfigSettings.Fetched.SaleTitle = -1;
		try
		{
			StartMenu();
			Assert.Equal("inactive", GameHost.Show("UIManager/HomePage/_rightPanel/_packController"));
		}
		finally
		{
			RemoteConfigSettings.Fetched.SaleTitle = 0;
		}
	}

	[Fact]
	public void VipGivesGemsDailyOnceFreeFuelAndDiscountsUntilItExpires()
	{
		StartMenu();
		UnityIap.PaidForTests = key => key == "vip_pack";
		Tap("UIManager/HomePage/_btaVip");
		Tap("UIManager/HomePage/VipPopup/BG/btnBuy");
		Assert.True(Data.PlayerInfo.PlayerProfile.IsVip);
		// Buying VIP also turns on the static remove-ads flag.
		Assert.True(GameData.IsRemoveAds);
		Assert.Equal(300, Data.PlayerInfo.Gem);
		Assert.Equal("∞", GameHost.Show("UIManager/TopBarController/_btaFeul/TextShow"));
		Assert.Equal("active", GameHost.Show("UIManager/HomePage/VipPopup/VipDailyReward"));
		Tap("UIManager/HomePage/VipPopup/VipDailyReward/btnClaim");
		Assert.Equal(320, Data.PlayerInfo.Gem);
		Tap("UIManager/HomePage/_btaVip");
		Assert.Equal("inactive", GameHost.Show("UIManager/HomePage/VipPopup/VipDailyReward"));

		// While VIP, spending fuel succeeds without lowering it.
		Assert.True(Data.PlayerInfo.UseFuel(5));
		Assert.Equal(20, Data.PlayerInfo.Fuel);
		Data.PlayerInfo.AddGold(100);
		// From 0 gold, adding 100 and spending 100 with true leaves 20, so only 80 was taken.
		Assert.True(Data.PlayerInfo.UseGold(100, true));
		Assert.Equal(20, Data.PlayerInfo.Gold);

		// 29 days after buying, the check still leaves VIP on.
		Data.VipController.BoughtDay = DateTime.Today.AddDays(-29).Ticks;
		Data.VipController.CheckOutDate();
		Assert.True(Data.PlayerInfo.PlayerProfile.IsVip);
		// At 30 days the check ends VIP and turns the remove-ads flag off.
		Data.VipController.BoughtDay = DateTime.Today.AddDays(-30).Ticks;
		Data.VipController.CheckOutDate();
		Assert.False(Data.PlayerInfo.PlayerProfile.IsVip);
		Assert.False(GameData.IsRemoveAds);
		// Without VIP, fuel is spent again: 20 − 5 = 15.
		Data.PlayerInfo.UseFuel(5);
		Assert.Equal(15, Data.PlayerInfo.Fuel);
	}

	[Fact]
	public void RotatingOfferChangesWithItsTimerAndGrantsItsItems()
	{
		StartMenu();
		GameHost.Call("SpecialHalloween.ShowPage", new string[0]);
		EngineLoop.Run(1f);
		Assert.Equal("$5", GameHost.Show("UIManager/SpecialHalloween/_newPrice"));
		// The menu scene is loaded again, as on coming back from play; the old page lets go of the timer.
		SceneManager.LoadScene("UIScene");
		EngineLoop.Run(3f);
		GameHost.Call("SpecialHalloween.ShowPage", new string[0]);
		EngineLoop.Run(1f);
		// The offer moves on with the fuel timer, which runs once fuel is spent.
		Data.PlayerInfo.UseFuel(2);
		EngineLoop.Run(301f);
		Assert.Equal("$10", GameHost.Show("UIManager/SpecialHalloween/_newPrice"));
		Assert.Equal(19, Data.PlayerInfo.Fuel);

		// Only the second offer's key is paid, so the grant below must come from the pack now
		// shown.
		UnityIap.PaidForTests = key => key == "offer_2";
		Tap("UIManager/SpecialHalloween/_buy");
		// The $10 pack gives 250 gems, 20000 gold, 3 of item 1 and unlocks ship 4, while ship 5
		// stays locked.
		Assert.Equal(250, Data.PlayerInfo.Gem);
		Assert.Equal(20000, Data.PlayerInfo.Gold);
		Assert.Equal(3, Data.PlayerInfo.NumberItem[1]);
		Assert.Equal(0, Data.CurrentAircraftData.Ships[4].Level);
		Assert.Equal(-1, Data.CurrentAircraftData.Ships[5].Level);
		// Once bought, the pack cannot be bought again.
		Tap("UIManager/SpecialHalloween/_buy");
		// The second tap grants no more gems.
		Assert.Equal(250, Data.PlayerInfo.Gem);
	}

	[Fact]
	public void UsaShipUnlocksByLevelByDronesOrByItsPack()
	{
		StartMenu();
		GameHost.Call("HomePage.OpenUSBuy", new string[0]);
		EngineLoop.Run(1f);
		var quest = UnityEngine.Object.FindObjectOfType<USAQuestProgress>();
		var ships = Data.CurrentAircraftData.Ships;

		// At level 0 and with no drones, both routes refuse and ship 5 stays locked.
		quest.ButtonGetItemByPassLevel();
		quest.ButtonGetItemByBuyItem();
		Assert.Equal(-1, ships[5].Level);
		// Reaching level 10 meets the pass-level goal and unlocks the ship.
		Data.PlayerInfo.CurrentLevel = 10;
		quest.ButtonGetItemByPassLevel();
		Assert.Equal(0, ships[5].Level);

		// The ship is locked again and the level set just under the goal, so only the drone route
		// can unlock it.
		ships[5].Level = -1;
		Data.PlayerInfo.CurrentLevel = 9;
		// Buying drones 1 and 2 meets the item route.
		Data.CurrentAircraftData.BuyDrone(1);
		Data.CurrentAircraftData.BuyDrone(2);
		quest.ButtonGetItemByBuyItem();
		Assert.Equal(0, ships[5].Level);

		// The pack is offered only while the ship is locked.
		string bought = null;
		UnityIap.PaidForTests = key => { bought = key; return true; };
		// With the ship already unlocked, the buy sends no request to the store.
		Tap("UIManager/SpecialPage/_contentUSA/USAQuest/_buy");
		Assert.Null(bought);
		// Locked again, the same tap now asks for usa_pack, which unlocks ship 5, drone 4 and
		// 50000 gold.
		ships[5].Level = -1;
		Tap("UIManager/SpecialPage/_contentUSA/USAQuest/_buy");
		Assert.Equal("usa_pack", bought);
		Assert.Equal(0, ships[5].Level);
		Assert.Equal(0, Data.CurrentAircraftData.Drones[4].Level);
		Assert.Equal(50000, Data.PlayerInfo.Gold);
		// What the pack gave is saved: read back as the next start reads it.
		Data.CurrentAircraftData.LoadDrone();
		Data.PlayerInfo.LoadData();
		Assert.Equal(0, Data.CurrentAircraftData.Drones[4].Level);
		Assert.Contains("Independence pack", Data.PlayerInfo.BoughtIapPacks);
	}
}
