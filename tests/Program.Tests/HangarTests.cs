// The hangar jobs through the start as a player types them; saved data is set between sessions where
// a job needs a player who already has something.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of this collection never run at the same time as other engine tests.
/// </summary>
[Collection("Engine")]
public class HangarTests : IDisposable
{
	/// <summary>
	/// Tile followed by a number picks a tile in the equipment scroll list.
	/// </summary>
	const string Tile = "UIManager/EquipmentPage/MainContent/ScrollBase/_mainScroll/Item";
	const string Right = "UIManager/EquipmentPage/RightPanel/";
	const string Upgrade = "UIManager/EquipmentPage/UpgradePanel/";
	const string Chest = "UIManager/TreasurePage/";
	/// <summary>
	/// A dotted name shows a member's value. A slashed path shows an object's text, or active or
	/// inactive.
	/// </summary>
	const string Gold = "GameData.PlayerInfo.Gold";
	const string Gem = "GameData.PlayerInfo.Gem";
	const string Fuel = "GameData.PlayerInfo.Fuel";
	const string Announce = "UIManager/Announce/_txtContent";
	const string Mission = "UIManager/MissionPage/_missionUIController/UIPrefabs(Clone)/";
	const string Achievement = "UIManager/AchievementPage/_achievementUIController/UIPrefabs(Clone)/";
	const string Cp = "UIManager/StartPage/ItemPage/_playerCp";

	// Coin Bonus (1 star, level 1), Combat Power +30 (2 stars, level 3), Shield (3 stars, level 2).
	const string ThreeCards = "{\"Cards\":[" +
		"{\"Index\":0,\"Level\":0,\"Numeral\":[10,0,0],\"IsFavorite\":[false,false,false]}," +
		"{\"Index\":6,\"Level\":2,\"Numeral\":[30,0,0],\"IsFavorite\":[false,false,false]}," +
		"{\"Index\":17,\"Level\":1,\"Numeral\":[3,20,0],\"IsFavorite\":[false,false,false]}]}";

	// ---- one test per job ----

	[Fact]
	public void ShipIsBoughtWithCoinsUpgradedWithGemsAndKept()
	{
		// A player who has started once, with 6000 coins and 100 gems.
		var run = Player(("_gold", 6000), ("_gem", 100));
		var output = run.Play("tap UIManager/HomePage/_btaShipPage", "wait 1", "tap " + Tile + "1", "show " + Right + "_btaCoinUpgrade/Text",
			"tap " + Right + "_btaCoinUpgrade", "tap " + Right + "_btaGemUpgrade", "show " + Gold, "show " + Gem);
		// Hornet's first level costs 5000, so 6000 - 5000 leaves 1000 coins.
		Assert.Equal("5000", GameRun.Value(output, Right + "_btaCoinUpgrade/Text"));
		Assert.Equal("1000 99", GameRun.Value(output, Gold) + " " + GameRun.Value(output, Gem));

		// A second session on the same folder reads the level back from the saved data.
		output = run.Play("tap UIManager/HomePage/_btaShipPage", "wait 1", "tap " + Tile + "1", "show " + Right + "Level");
		Assert.Equal("1 / 20", GameRun.Value(output, Right + "Level"));
	}

	[Fact]
	public void DroneVideoCountsTowardsItsUnlockThenWaitsForTheCooldown()
	{
		var output = new GameRun().Play("tap UIManager/HomePage/_btaDronePage", "wait 1", "tap " + Tile + "2",
			"tap " + Right + "_btaVideoUpgrade", "show " + Right + "_btaVideoUpgrade/Text",
			"tap " + Right + "_btaVideoUpgrade", "show " + Right + "_txtCountDownVideo");
		// The third drone (Frost) is unlocked by three videos.
		Assert.Equal("1 / 3", GameRun.Value(output, Right + "_btaVideoUpgrade/Text"));
		// After one video the button can't be tapped, and its cooldown shows 30:00.
		Assert.Contains("not tappable: " + Right + "_btaVideoUpgrade", output);
		Assert.Equal("30:00", GameRun.Value(output, Right + "_txtCountDownVideo"));
	}

	[Fact]
	public void EquippedShipShowsOnHomeAndInCombatPower()
	{
		var run = Player();
		// Two owned ships, the second, Hornet, at stored level 3. The third ship has no entry.
		run.SeedString("shipData", "{\"Items\":[{\"Level\":0},{\"Level\":3}]}");
		// The first tap closes the day's reward page, which opens over home.
		var output = run.Play("tap UIManager/DailyRewardPage/_btnTap", "wait 0.5", "tap UIManager/HomePage/_btaShipPage", "wait 1",
			"tap " + Tile + "1", "tap UIManager/EquipmentPage/_btaEquipItem", "show UIManager/EquipmentPage/_btaEquipItem/Text",
			"tap " + Tile + "2", "show UIManager/EquipmentPage/_btaEquipItem/Text", "tap UIManager/EquipmentPage/_btaEquipItem",
			"tap UIManager/EquipmentPage/_btaBackPage", "wait 1", "show UIManager.HomePage.MainPanel.ShipIcon.skeletonDataAsset",
			"show GameData.PlayerInfo.IndexShip", "call StartPage.ShowPage", "wait 1", "show " + Cp);
		// Value gives the last show, made after tapping tile 2. The third ship, missing from
		// shipData, shows LOCKED, and its equip tap leaves IndexShip at 1.
		Assert.Equal("LOCKED", GameRun.Value(output, "UIManager/EquipmentPage/_btaEquipItem/Text"));
		Assert.Equal("1", GameRun.Value(output, "GameData.PlayerInfo.IndexShip"));
		Assert.StartsWith("Ship2 ", GameRun.Value(output, "UIManager.HomePage.MainPanel.ShipIcon.skeletonDataAsset"));
		// Hornet at level 3: the combat power of its third level.
		Assert.Equal("COMBAT POWER : 195", GameRun.Value(output, Cp));
	}

	[Fact]
	public void DroneShownFirstOnItsTabIsEquippedWithoutATap()
	{
		var run = Player();
		run.SeedString("droneData", "{\"Items\":[{\"Level\":0}]}");
		var output = run.Play("tap UIManager/HomePage/_btaDronePage", "wait 1", "tap UIManager/EquipmentPage/_btaEquipItem",
			"show GameData.PlayerInfo.IndexDrone");
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.IndexDrone"));
	}

	[Fact]
	public void CardsSortByTypeRarityAndLevelAndTheEquippedOneAddsItsEffect()
	{
		var run = Player();
		run.SeedString("Inventory", ThreeCards);
		// The first show is taken while cards sort by type. Two taps on the sort button bring it
		// to sort by level.
		var output = run.Play("tap UIManager/HomePage/_btaCardPage", "wait 1", "show " + Tile + "0/_textLevel",
			"tap UIManager/EquipmentPage/_btaSortType", "tap UIManager/EquipmentPage/_btaSortType",
			"show UIManager/EquipmentPage/_textType", "show " + Tile + "0/_textLevel",
			"tap " + Tile + "0", "show " + Right + "Name", "tap UIManager/EquipmentPage/_btaEquipItem", "wait 0.5",
			"show GameData.Inventory.Cards.Count", "call StartPage.ShowPage", "wait 1", "show " + Cp);
		Assert.Equal("Level", GameRun.Value(output, "UIManager/EquipmentPage/_textType"));
		// By type the Coin Bonus card (level 1) leads; by level the level-3 Combat Power card.
		Assert.Equal("1", First(output, Tile + "0/_textLevel"));
		Assert.Equal("3", GameRun.Value(output, Tile + "0/_textLevel"));
		Assert.Equal("Combat Power", GameRun.Value(output, Right + "Name"));
		// The equipped card leaves the listed cards, so 3 become 2.
		Assert.Equal("2", GameRun.Value(output, "GameData.Inventory.Cards.Count"));
		Assert.Equal("COMBAT POWER : 130", GameRun.Value(output, Cp));
	}

	[Fact]
	public void CardUpgradeMergesIngredientsForGold()
	{
		var run = Player(("_gold", 1000));
		// Four cards at indices 0, 5, 10 and 15, each with Numeral [10,1,0]. The first is upgraded
		// and the other three are tapped as its ingredients.
		run.SeedString("Inventory", "{\"Cards\":[" + string.Join(",", new[] { 0, 5, 10, 15 }.Select(i =>
			"{\"Index\":" + i + ",\"Numeral\":[10,1,0],\"IsFavorite\":[false,false,false]}")) + "]}");
		var output = run.Play("tap UIManager/HomePage/_btaCardPage", "wait 1", "tap " + Right + "_btaCardUpgrade",
			"tap " + Tile + "0", "tap " + Tile + "1", "tap " + Tile + "2", "show " + Upgrade + "Cost",
			"tap " + Upgrade + "_btaUpgradeCard", "wait 3", "show " + Gold, "show GameData.Inventory.Cards.Count",
			"tap UIManager/EquipmentPage/_btaBackPage", "show " + Right + "Level");
		// Three one-star level-1 cards give 3 x 20 exp (50 needed for level 2) for 3 x 100 gold.
		Assert.Equal("300", GameRun.Value(output, Upgrade + "Cost"));
		// 1000 - 300 leaves 700. The three ingredients are used up, leaving 1 card. Its saved
		// Level 1 shows as Lvl 2.
		Assert.Equal("700", GameRun.Value(output, Gold));
		Assert.Equal("1", GameRun.Value(output, "GameData.Inventory.Cards.Count"));
		Assert.Equal("Lvl 2/10", GameRun.Value(output, Right + "Level"));
		Assert.Equal(1, (int)run.Saved("Inventory")["Cards"][0]["Level"]);
	}

	[Fact]
	public void FreeChestOpensFiveCardsAndTheClaimPaysItsCurrency()
	{
		// Four flips come before the claim button is read, and the fifth comes after.
		var flips = Enumerable.Range(0, 5).Select(i => "tap " + Chest + "earnedCardSet/Card" + i + "/_backSide/_btnFlip").ToArray();
		var texts = Enumerable.Range(0, 5).Select(i => "show " + Chest + "earnedCardSet/Card" + i + "/_txtEffect").ToArray();
		var output = new GameRun().Play(new[] { "call HomePage.OpenTreasure", "wait 1", "show " + Chest + "Cell0/_txtTime",
				"tap " + Chest + "_btnOpen", "wait 1.5" }
			.Concat(flips.Take(4)).Concat(new[] { "show " + Chest + "_btnClaim" }).Concat(flips.Skip(4)).Concat(texts)
			.Concat(new[] { "show GameData.Inventory.Cards.Count", "tap " + Chest + "_btnClaim", "wait 1",
				"show " + Gold, "show " + Gem, "show " + Fuel, "show " + Chest + "Cell0/_txtTime" }).ToArray());
		// Cell0 reads Free before opening, and the claim button stays inactive while one card is
		// still face down.
		Assert.Equal("Free inactive", First(output, Chest + "Cell0/_txtTime") + " " + GameRun.Value(output, Chest + "_btnClaim"));
		var slots = Enumerable.Range(0, 5).Select(i => GameRun.Value(output, Chest + "earnedCardSet/Card" + i + "/_txtEffect")).ToList();
		// A slot whose text starts with a currency name paid that currency. Every other slot is a
		// card.
		Func<string, int> count = name => slots.Count(s => s.StartsWith(name + ": + "));
		Assert.Equal(5 - count("Coin") - count("Gem") - count("Fuel"), int.Parse(GameRun.Value(output, "GameData.Inventory.Cards.Count")));
		// A coin slot pays 300 and a gem slot 3. A fuel slot pays 3 on top of a new player's 20
		// fuel.
		Assert.Equal(300 * count("Coin"), int.Parse(GameRun.Value(output, Gold)));
		Assert.Equal(3 * count("Gem"), int.Parse(GameRun.Value(output, Gem)));
		Assert.Equal(20 + 3 * count("Fuel"), int.Parse(GameRun.Value(output, Fuel)));
		// The next free chest is four hours off, so just after claiming it reads 3:59:5 and a last
		// digit.
		Assert.Equal("3:59:5", GameRun.Value(output, Chest + "Cell0/_txtTime").Substring(0, 6));
	}

	[Fact]
	public void DailyRewardIsClaimedOncePerDay()
	{
		var run = new GameRun();
		var output = run.Play("show UIManager.DailyRewardPage.gameObject.activeSelf",
			"tap UIManager/DailyRewardPage/Days/DayCell/_buttonClaim", "wait 1", "show " + Gold,
			"show UIManager.DailyRewardPage.gameObject.activeSelf");
		// A new player finds the daily page open on the first start.
		Assert.Equal("True", First(output, "UIManager.DailyRewardPage.gameObject.activeSelf"));
		Assert.Equal("500", GameRun.Value(output, Gold));
		Assert.Equal("False", GameRun.Value(output, "UIManager.DailyRewardPage.gameObject.activeSelf"));

		// The second session is on the same day. The page stays shut, and its claim button can't
		// be tapped again.
		output = run.Play("show UIManager.DailyRewardPage.gameObject.activeSelf", "tap UIManager/HomePage/_btaDaily", "wait 1",
			"tap UIManager/DailyRewardPage/Days/DayCell/_buttonClaim", "show " + Gold);
		Assert.Equal("False", GameRun.Value(output, "UIManager.DailyRewardPage.gameObject.activeSelf"));
		Assert.Contains("not tappable: UIManager/DailyRewardPage/Days/DayCell/_buttonClaim", output);
		Assert.Equal("500", GameRun.Value(output, Gold));
	}

	[Fact]
	public void WheelPaysOneSlotThenWaitsForTheNextFreeSpin()
	{
		var output = new GameRun().Play("tap UIManager/HomePage/_btaSpin", "wait 1", "show UIManager/SpinPage/_txtFreeTime",
			"tap UIManager/SpinPage/_btnFreeSpin", "wait 6", "show " + Gold, "show " + Gem, "show " + Fuel,
			"tap UIManager/SpinPage/_btnFreeSpin", "show UIManager/SpinPage/_txtFreeTime");
		Assert.Equal("FREE", First(output, "UIManager/SpinPage/_txtFreeTime"));
		Assert.Contains("not tappable: UIManager/SpinPage/_btnFreeSpin", output);
		// The next free spin is eight hours off, so it reads 7:59:5 and a last digit.
		Assert.StartsWith("7:59:5", GameRun.Value(output, "UIManager/SpinPage/_txtFreeTime"));
		// One of the wheel's currency slots, or an item slot (then no currency changed).
		var won = (int.Parse(GameRun.Value(output, Gold)), int.Parse(GameRun.Value(output, Gem)), int.Parse(GameRun.Value(output, Fuel)));
		// Each triple is (gold, gems, fuel), counted from a new player's 0, 0 and 20.
		Assert.Contains(won, new[] { (500, 0, 20), (0, 5, 20), (0, 0, 25), (1000, 0, 20), (0, 20, 20), (0, 0, 20) });
	}

	[Fact]
	public void MissionsAdvanceFromPlayPayOnceAndStayForTheDay()
	{
		var run = new GameRun();
		var progress = new[] { "PlayGame", "PlayGame", "PlayGame", "CompleteNewLevel", "CompleteNewLevel", "ClearZone",
			"PlayerDie", "PlayerDie", "PlayerDie", "UseItem", "UseItem", "GetDailyReward" }.Select(t => "call QuestController.Progress " + t);
		var output = run.Play(progress.Concat(new[] { "call HomePage.ButtonMissionClicked", "wait 1", "show UIManager.MissionPage.IsHaveMission",
			"tap " + Mission + "_btaClaim", "tap " + Mission + "_btaClaim" }).ToArray());
		Assert.Equal("True", GameRun.Value(output, "UIManager.MissionPage.IsHaveMission"));
		// Two claim taps print two gold payments and save two missions as taken.
		Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("Get item Gold")));
		var missions = run.Saved("CurrentMissionData").ToJsonString();
		var claimed = run.Saved("CurrentMissionProgress")["Items"].AsArray().Count(m => (bool)m["WasGet"]);
		Assert.Equal(2, claimed);

		// Reopened in a new session on the same day, the missions and the taken claims are
		// unchanged.
		run.Play("call HomePage.ButtonMissionClicked", "wait 1");
		Assert.Equal(missions, run.Saved("CurrentMissionData").ToJsonString());
		Assert.Equal(claimed, run.Saved("CurrentMissionProgress")["Items"].AsArray().Count(m => (bool)m["WasGet"]));
	}

	[Fact]
	public void MissionClaimedByItsTypePaysOnce()
	{
		var run = Player();
		// Seed turns single quotes into double quotes and merges these fields into what is already
		// saved.
		run.Seed("CurrentMissionData", "{'Items': [{'Name': 'Play Game', 'Type': 0, 'NumberNeeded': 3, 'RewardGold': 500}]}");
		run.Seed("CurrentMissionProgress", "{'Items': [{'Type': 0, 'Current': 3}]}");
		// Claimed twice for the same type, the mission pays its 500 once.
		var output = run.Play("call QuestController.TestGetItemMission", "call QuestController.TestGetItemMission", "show " + Gold);
		Assert.Equal("500", GameRun.Value(output, Gold));
	}

	[Fact]
	public void AchievementPaysItsTierThenCountsTowardsTheNext()
	{
		// The claim tap made before any play has nothing to pay.
		var output = new GameRun().Play(new[] { "call HomePage.ButtonAchivementClicked", "wait 1", "tap " + Achievement + "_btnClaim" }
			.Concat(Enumerable.Repeat("call QuestController.Progress PlayGame", 11))
			.Concat(new[] { "call AchievementPage.CheckNotice", "show " + Achievement + "_progressNumber",
				"show QuestController/_noticeAchievement/Text", "tap " + Achievement + "_btnClaim", "tap " + Achievement + "_btnClaim",
				"show " + Gold, "show " + Achievement + "_txtContentAchieve", "show " + Achievement + "_progressNumber" }).ToArray());
		// 11 plays show as 10 / 10, the first tier's target, and the notice counts 1 claim
		// waiting.
		Assert.Equal("10 / 10", First(output, Achievement + "_progressNumber"));
		Assert.Equal("1", GameRun.Value(output, "QuestController/_noticeAchievement/Text"));
		// Two claim taps pay the tier's 1000 once. Then the 50 tier shows 10 / 50.
		Assert.Equal("1000", GameRun.Value(output, Gold));
		Assert.Equal("Play Game 50 times", GameRun.Value(output, Achievement + "_txtContentAchieve"));
		Assert.Equal("10 / 50", GameRun.Value(output, Achievement + "_progressNumber"));
	}

	[Fact]
	public void ProfileRenamesAndChoosesAvatarShipAndFavouriteCard()
	{
		var run = Player();
		run.SeedString("shipData", "{\"Items\":[{\"Level\":0,\"Win\":1,\"Fight\":4},{\"Level\":3}]}");
		run.SeedString("Inventory", ThreeCards);
		// Three entries of type 0 at 5 and two of type 1.
		run.SeedString("CurrentUnlockAvatarProgress", "{\"Items\":[{\"Type\":0,\"Number\":5},{\"Type\":0,\"Number\":5},{\"Type\":0,\"Number\":5},{\"Type\":1},{\"Type\":1}]}");
		const string popup = "UIManager/ProfilePage/ChangePopup/";
		var output = run.Play("tap UIManager/HomePage/_btaProfile", "wait 1", "show GameData.PlayerInfo.PlayerProfile.Name",
			"show UIManager/ProfilePage/AircraftPanel/_txtWinrate", "type UIManager/ProfilePage/PlayerPanel/_nameField ace pilot", "type UIManager/ProfilePage/PlayerPanel/_nameField",
			"tap UIManager/ProfilePage/PlayerPanel/_btnAvatar", "wait 0.5", "tap " + popup + "_shipAndAvatar/Item2/_btnChoose",
			"show GameData.PlayerInfo.PlayerProfile.AvatarID", "tap " + popup + "_shipAndAvatar/Item1/_btnChoose",
			"tap UIManager/ProfilePage/AircraftPanel/_btnChange", "wait 0.5", "tap " + popup + "_shipAndAvatar/Item1/_btnChoose",
			"tap UIManager/ProfilePage/Card2/_btnChange", "wait 0.5", "tap " + popup + "_cards/Card1/_btnChange");
		// A new player's name is Pilot# and four digits.
		Assert.Matches("^Pilot#[0-9]{4}$", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.Name"));
		// 1 win out of 4 fights is 25.00 %.
		Assert.Equal("Winrate: 25.00 %", GameRun.Value(output, "UIManager/ProfilePage/AircraftPanel/_txtWinrate"));
		// Avatar 3 needs 10 cleared levels and stays locked; avatar 2 needs 5.
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.AvatarID"));

		// A second session reads back what the first one changed.
		output = run.Play("tap UIManager/HomePage/_btaProfile", "wait 1", "show GameData.PlayerInfo.PlayerProfile.Name",
			"show GameData.PlayerInfo.PlayerProfile.AvatarID", "show UIManager/ProfilePage/AircraftPanel/_txtPower",
			"show UIManager/ProfilePage/Card2/_txtName", "show UIManager/ProfilePage/Card0/_backSide");
		// Spaces go; an empty name keeps the last one.
		Assert.Equal("Acepilot", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.Name"));
		Assert.Equal("1", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.AvatarID"));
		// 195 is Hornet at stored level 3, chosen as Item1, the same figure the home page shows.
		Assert.Equal("Power: 195", GameRun.Value(output, "UIManager/ProfilePage/AircraftPanel/_txtPower"));
		Assert.Equal("CombatPower", GameRun.Value(output, "UIManager/ProfilePage/Card2/_txtName"));
		Assert.Equal("active", GameRun.Value(output, "UIManager/ProfilePage/Card0/_backSide"));
	}

	[Fact]
	public void NewPlayerFindsTheFirstAvatarOpenAndTheNextLocked()
	{
		const string popup = "UIManager/ProfilePage/ChangePopup/_shipAndAvatar/";
		var output = new GameRun().Play("tap UIManager/HomePage/_btaProfile", "wait 1", "tap UIManager/ProfilePage/PlayerPanel/_btnAvatar",
			"wait 0.5", "tap " + popup + "Item1/_btnChoose", "show GameData.PlayerInfo.PlayerProfile.AvatarID");
		// Any exception text the game printed would show up in the output.
		Assert.DoesNotContain("Exception", output);
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.AvatarID"));
	}

	[Fact]
	public void AvatarUnlockedSinceTheListWasLastOpenedCanBeChosen()
	{
		var run = Player();
		run.SeedString("CurrentUnlockAvatarProgress", "{\"Items\":[{\"Type\":0,\"Number\":5},{\"Type\":0,\"Number\":5},{\"Type\":0,\"Number\":5},{\"Type\":1},{\"Type\":1}]}");
		const string open = "tap UIManager/ProfilePage/PlayerPanel/_btnAvatar", choose = "tap UIManager/ProfilePage/ChangePopup/_shipAndAvatar/Item2/_btnChoose";
		// The list is closed and progress is added while the game runs. The list is then opened
		// again before choosing.
		var output = run.Play("tap UIManager/HomePage/_btaProfile", "wait 1", open, "wait 0.5", "tap UIManager/ProfilePage/ChangePopup/_btnBack",
			"call QuestController.AddAvatarProgress DefeatBoss 5 True", open, "wait 0.5", choose, "show GameData.PlayerInfo.PlayerProfile.AvatarID");
		// Avatar 3 needs 10 cleared levels: locked at 5, chosen at 10.
		Assert.Equal("2", GameRun.Value(output, "GameData.PlayerInfo.PlayerProfile.AvatarID"));
	}

	[Fact]
	public void SettingsAreKeptAndTheSoundFollowsThem()
	{
		var run = new GameRun();
		var output = run.Play("tap UIManager/HomePage/_btaSetting", "wait 1", "show SoundController._music.isPlaying",
			"tap UIManager/SettingPopup/_btnMusic", "tap UIManager/SettingPopup/_btnSound", "show SoundController._music.isPlaying",
			"show SoundController._effect.playedClips.Count", "tap UIManager/SettingPopup/_btnMoveMode",
			"tap UIManager/SettingPopup/_btnSensitiveUp", "tap UIManager/SettingPopup/_btnSensitiveUp",
			"show SoundController._effect.playedClips.Count");
		// Music plays on a new player's first start.
		Assert.Equal("True", First(output, "SoundController._music.isPlaying"));
		Assert.Equal("False", GameRun.Value(output, "SoundController._music.isPlaying"));
		// Only the two clicks made before the sound went off are heard.
		Assert.Equal("2", GameRun.Value(output, "SoundController._effect.playedClips.Count"));

		output = run.Play("show SoundController._music.isPlaying", "tap UIManager/HomePage/_btaSetting", "wait 1",
			"show UIManager/SettingPopup/_txtSound", "show UIManager/SettingPopup/_txtMoveMode",
			"show UIManager/SettingPopup/_txtSensitive", "tap UIManager/SettingPopup/_btnMusic", "show SoundController._music.isPlaying");
		Assert.Equal("OFF", GameRun.Value(output, "UIManager/SettingPopup/_txtSound"));
		Assert.Equal("MODE 0", GameRun.Value(output, "UIManager/SettingPopup/_txtMoveMode"));
		// Two taps on Up leave the sensitivity at 1.2.
		Assert.Equal("1.2", GameRun.Value(output, "UIManager/SettingPopup/_txtSensitive"));
		// The second session starts with its music still off, and tapping Music turns it back on.
		Assert.Equal("False", First(output, "SoundController._music.isPlaying"));
		Assert.Equal("True", GameRun.Value(output, "SoundController._music.isPlaying"));
	}

	[Fact]
	public void TutorialInformationPopupsLinksAndTheExitPanel()
	{
		var output = new GameRun().Play("show UIManager/HomePage/TutorialWelcome", "call BackButtonController.OnBackPressed",
			"show UIManager/HomePage/ExitPanel", "tap UIManager/HomePage/TutorialWelcome", "show UIManager/HomePage/TutorialPlay",
			"tap UIManager/HomePage/TutorialPlay", "show TutorialController.IsInTutorial",
			"call ModePopup.ShowPage", "wait 1", "call ModePopup.ButtonChangeTab 2", "wait 1", "show UIManager/InfomationModePopup/Content0",
			"show UIManager/InfomationModePopup/Content2", "tap UIManager/InfomationModePopup/_btnBack", "wait 1",
			"call CommingSoon2Page.ShowPage", "wait 1",
			"call PopupPage.ButtonLinkOverDrive", "call PopupPage.ButtonLinkSwordMan",
			"tap UIManager/DailyRewardPage/_btnTap", "wait 1", "call BackButtonController.OnBackPressed", "show UIManager/HomePage/ExitPanel",
			"tap UIManager/HomePage/ExitPanel/_btaDontExitGame", "call BackButtonController.OnBackPressed",
			"tap UIManager/HomePage/ExitPanel/_btaExitGame");
		Assert.Equal("active", GameRun.Value(output, "UIManager/HomePage/TutorialWelcome"));
		// The back key is ignored while the tutorial runs.
		Assert.Equal("inactive", First(output, "UIManager/HomePage/ExitPanel"));
		Assert.Equal("active", GameRun.Value(output, "UIManager/HomePage/TutorialPlay"));
		// Tapping the second tutorial step ends the tutorial.
		Assert.Equal("False", GameRun.Value(output, "TutorialController.IsInTutorial"));
		Assert.Equal("inactive active", GameRun.Value(output, "UIManager/InfomationModePopup/Content0") + " "
			+ GameRun.Value(output, "UIManager/InfomationModePopup/Content2"));
		// Each of the two link calls prints one OpenURL line.
		Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("Application.OpenURL: market://details?id=")));
		// After the tutorial the back key opens the exit panel. Don't Exit closes it, and Exit
		// quits.
		Assert.Equal("active", GameRun.Value(output, "UIManager/HomePage/ExitPanel"));
		Assert.Contains("Application.Quit", output);
	}

	// ---- the rules these jobs rest on ----

	[Fact]
	public void PurchaseIsRefusedShortOfFundsVipPaysLessAndTheLastLevelIsMax()
	{
		// 3999 coins and 49 gems are each short of Hornet's prices.
		var run = Player(("_gold", 3999), ("_gem", 49));
		var lines = new[] { "tap UIManager/HomePage/_btaShipPage", "wait 1", "tap " + Tile + "1", "tap " + Right + "_btaCoinUpgrade",
			"show " + Announce, "tap " + Right + "_btaGemUpgrade", "show " + Right + "Level", "show " + Gold, "show " + Gem };
		var output = run.Play(lines);
		Assert.StartsWith("You don't have enough funds!", GameRun.Value(output, Announce));
		// Nothing changed: the level stays 0 / 20 and the coins stay 3999.
		Assert.Equal("0 / 20 3999", GameRun.Value(output, Right + "Level") + " " + GameRun.Value(output, Gold));

		// VIP: 20 % off, so Hornet's 5000 coins cost 4000 and its 50 gems 40.
		run.Seed("_playerData", "{'_gold':4000}");
		// Seed replaces each top-level field whole, so _playerProfile becomes just {IsVip: true}.
		run.Seed("_playerData", "{'_playerProfile':{'IsVip':true}}");
		// Bought today, the VIP is still within its days when the game starts.
		run.SeedString("VipController", "{\"BoughtDay\":" + DateTime.Today.Ticks + "}");
		output = run.Play(lines);
		// 5000 less 20 % is 4000, which takes 4000 coins to 0.
		Assert.Equal("0", GameRun.Value(output, Gold));
		Assert.Equal("48", GameRun.Value(output, Gem));
		Assert.Equal("1 / 20", GameRun.Value(output, Right + "Level"));

		// At the last level: MAX and no price.
		run.SeedString("shipData", "{\"Items\":[{\"Level\":0},{\"Level\":20}]}");
		// The first three lines open the ship page and Hornet's tile.
		output = run.Play(lines.Take(3).Concat(new[] { "show " + Right + "TxtMax", "show " + Right + "_btaCoinUpgrade" }).ToArray());
		Assert.Equal("active", GameRun.Value(output, Right + "TxtMax"));
		Assert.Equal("inactive", GameRun.Value(output, Right + "_btaCoinUpgrade"));
	}

	[Fact]
	public void CardLevelsUpToTenAndKeepsTheExpLeftOver()
	{
		// 100 coins, the price of one ingredient.
		var run = Player(("_gold", 100));
		// Level 5 with 3000 exp, and a one-star ingredient (20 exp): levels 6 to 10 need 1750.
		run.SeedString("Inventory", "{\"Cards\":[{\"Index\":0,\"Level\":4,\"CurrentExp\":3000,\"Numeral\":[13,1,0],\"IsFavorite\":[false,false,false]}," +
			"{\"Index\":5,\"Numeral\":[20,0,0],\"IsFavorite\":[false,false,false]}]}");
		var output = run.Play("tap UIManager/HomePage/_btaCardPage", "wait 1", "tap " + Right + "_btaCardUpgrade", "tap " + Tile + "0",
			"tap " + Upgrade + "_btaUpgradeCard", "wait 10", "tap UIManager/EquipmentPage/_btaBackPage", "show " + Right + "Level");
		Assert.Equal("Lvl 10/10", GameRun.Value(output, Right + "Level"));
		var card = run.Saved("Inventory")["Cards"][0];
		Assert.Equal(9, (int)card["Level"]);
		// 3000 + 20 = 3020. Less the 1750 for levels 6 to 10, that leaves 1270 over. Saved Level 9
		// shows as Lvl 10.
		Assert.Equal(1270, (int)card["CurrentExp"]);
	}

	[Fact]
	public void CardUpgradeIsRefusedWithoutIngredientsOrGold()
	{
		var run = Player(("_gold", 99));
		run.SeedString("Inventory", ThreeCards);
		var output = run.Play("tap UIManager/HomePage/_btaCardPage", "wait 1", "tap " + Right + "_btaCardUpgrade",
			"tap " + Upgrade + "_btaUpgradeCard", "show UIManager.Announce.gameObject.activeSelf", "tap " + Tile + "0",
			"tap " + Upgrade + "_btaUpgradeCard", "show " + Announce, "wait 3", "show GameData.Inventory.Cards.Count", "show " + Gold);
		// With no ingredient chosen, the upgrade tap shows no announcement.
		Assert.Equal("False", GameRun.Value(output, "UIManager.Announce.gameObject.activeSelf"));
		// With an ingredient and 99 coins, the tap is refused for money.
		Assert.Equal("Not enought money!!!", GameRun.Value(output, Announce));
		Assert.Equal("3", GameRun.Value(output, "GameData.Inventory.Cards.Count"));
		// The refusal keeps all three cards and the 99 coins.
		Assert.Equal("99", GameRun.Value(output, Gold));
	}

	[Fact]
	public void ChestGivesItsTargetCardWhenThePityCountIsReached()
	{
		var run = Player();
		// The second chest holds num 1 and time 4.
		run.SeedString("Inventory", "{\"Treasures\":[{},{\"num\":1,\"time\":4},{}]}");
		run.Play("call HomePage.OpenTreasure", "wait 1", "tap " + Chest + "Cell1/_btnTreasure", "tap " + Chest + "_btnOpen", "wait 1.5");
		var inventory = run.Saved("Inventory");
		// The Silver chest's target is a three-star (Epic) card: every fifth card from index 2.
		Assert.Contains(inventory["Cards"].AsArray(), c => (int)c["Index"] % 5 == 2);
		// Opening resets the count and uses up the chest.
		Assert.Equal(0, (int)inventory["Treasures"][1]["time"]);
		Assert.Equal(0, (int)inventory["Treasures"][1]["num"]);
	}

	[Fact]
	public void ChestIsBoughtWithGemsOrRefused()
	{
		var run = Player(("_gem", 29));
		var lines = new[] { "call HomePage.OpenTreasure", "wait 1", "tap " + Chest + "Cell0/_btnTreasure", "tap " + Chest + "_btnBuy",
			"wait 1", "show " + Chest + "Cell0/_txtNum", "show " + Gem, "show UIManager.Announce.gameObject.activeSelf" };
		var output = run.Play(lines);
		// 29 gems is short, so an announcement shows.
		Assert.Equal("True", GameRun.Value(output, "UIManager.Announce.gameObject.activeSelf"));

		run.Seed("_playerData", "{'_gem':30}");
		output = run.Play(lines);
		// With 30 gems the purchase goes through: the cell shows 2 and the gems fall to 0.
		Assert.Equal("2", GameRun.Value(output, Chest + "Cell0/_txtNum"));
		Assert.Equal("0", GameRun.Value(output, Gem));
		Assert.Equal("False", GameRun.Value(output, "UIManager.Announce.gameObject.activeSelf"));
	}

	[Fact]
	public void FreeBronzeChestComesBackWhenItsTimerHasRun()
	{
		var run = new GameRun();
		// The first session opens the free Bronze chest, leaving none.
		run.Play("call HomePage.OpenTreasure", "wait 1", "tap " + Chest + "_btnOpen", "wait 1.5");
		var output = run.Play("call HomePage.OpenTreasure", "wait 1", "show " + Chest + "Cell0/_txtNum");
		Assert.Equal("0", GameRun.Value(output, Chest + "Cell0/_txtNum"));

		// Four hours later.
		run.SeedString("LocalCountDown_CountDownController/CountDownBox", DateTime.Now.AddMinutes(-1).ToString("o"));
		// The saved end of the chest's countdown lies a minute in the past, so the free chest is
		// back.
		output = run.Play("call HomePage.OpenTreasure", "wait 1", "show " + Chest + "Cell0/_txtNum", "show " + Chest + "Cell0/_txtTime");
		Assert.Equal("Free", GameRun.Value(output, Chest + "Cell0/_txtTime"));
	}

	[Fact]
	public void ChestOpenedAgainPlaysItsOpeningOnceAndItsPreviewCardsSparkle()
	{
		var run = Player();
		// Two Bronze chests held.
		run.SeedString("Inventory", "{\"Treasures\":[{\"num\":2},{},{}]}");
		const string sounds = "show SoundController._effect.playedClips.Count";
		var flips = Enumerable.Range(0, 5).Select(i => "tap " + Chest + "earnedCardSet/Card" + i + "/_backSide/_btnFlip");
		var output = run.Play(new[] { "call HomePage.OpenTreasure", "wait 1", "show TreasureRewardIcon._effect.isPlaying",
				"tap " + Chest + "_btnOpen", "wait 3" }
			.Concat(flips).Concat(new[] { "tap " + Chest + "_btnClaim", "wait 2", sounds, "tap " + Chest + "Cell0/_btnTreasure", "tap " + Chest + "_btnOpen", "wait 3", sounds }).ToArray());
		// The preview icon's effect is playing when the page opens.
		Assert.Equal("True", GameRun.Value(output, "TreasureRewardIcon._effect.isPlaying"));
		// The second chest, chosen again from its cell, is heard opening once.
		Assert.Equal(int.Parse(First(output, "SoundController._effect.playedClips.Count")) + 1,
			int.Parse(GameRun.Value(output, "SoundController._effect.playedClips.Count")));
	}

	[Fact]
	public void DailyRewardMovesToTheNextDayAfterMidnight()
	{
		var run = new GameRun();
		run.Play("tap UIManager/DailyRewardPage/Days/DayCell/_buttonClaim", "wait 1");
		// The saved day is moved back to yesterday, so this start counts as the next day.
		run.SeedString("DRCurDay", DateTime.Now.AddDays(-1).ToShortDateString());
		var output = run.Play("show UIManager.DailyRewardPage.gameObject.activeSelf", "show GameData.DailyRewardInfor.CurIndex",
			"tap UIManager/DailyRewardPage/Days/DayCell(Clone)/_buttonClaim", "wait 1", "show " + Fuel, "show " + Gold);
		Assert.Equal("True", GameRun.Value(output, "UIManager.DailyRewardPage.gameObject.activeSelf"));
		// CurIndex 1 is the second day. Its reward takes fuel from 20 to 25, beside the 500 coins
		// of day one.
		Assert.Equal("1", GameRun.Value(output, "GameData.DailyRewardInfor.CurIndex"));
		Assert.Equal("25", GameRun.Value(output, Fuel));
		Assert.Equal("500", GameRun.Value(output, Gold));
	}

	[Fact]
	public void AchievementShowsDoneAfterItsLastTier()
	{
		var run = Player();
		// All six types at Level 3 with 300 done.
		run.SeedString("CurrentAchievementProgress", "{\"Items\":[" + string.Join(",", Enumerable.Range(0, 6).Select(t =>
			"{\"Type\":" + t + ",\"Level\":3,\"CurrentNumber\":300}")) + "]}");
		var output = run.Play("call HomePage.ButtonAchivementClicked", "wait 1", "show UIManager.AchievementPage.IsHaveAchieve",
			"show " + Achievement + "_txtClaim", "show " + Achievement + "_txtContentAchieve", "tap " + Achievement + "_btnClaim", "show " + Gold);
		Assert.Equal("False", GameRun.Value(output, "UIManager.AchievementPage.IsHaveAchieve"));
		Assert.Equal("DONE", GameRun.Value(output, Achievement + "_txtClaim"));
		Assert.Equal("Play Game 200 times", GameRun.Value(output, Achievement + "_txtContentAchieve"));
		// The claim tap on a finished achievement pays nothing.
		Assert.Equal("0", GameRun.Value(output, Gold));
	}

	// ---- in the process, for data that the start does not hold ----

	[Fact]
	public void AchievementTierPayingGoldAndFuelShowsTheGoldBesideItsIcon()
	{
		// This test starts the game inside the test process, so QuestController's data can be
		// changed before the page opens.
		ModesTests.StartHere("{}");
		// The first tier also pays 5 fuel. The number beside its icon must still be the 1000 gold.
		QuestController.Instance.AchievementData.Infos[0].Infos[0].RewardFuel = 5;
		GameHost.Call("HomePage.ButtonAchivementClicked", new string[0]);
		EngineLoop.Run(1f);
		Assert.Equal("1000", GameHost.Show(Achievement + "_numberReward"));
	}

	[Fact]
	public void CardTilesAddedWhileTheCardPageIsOpenShowTheirCard()
	{
		ModesTests.StartHere(ThreeCards);
		GameHost.Tap("UIManager/HomePage/_btaCardPage");
		EngineLoop.Run(1f);
		// Ten more cards come while the page is open (a restore, a purchase); the list outgrows its ten tiles.
		for (int i = 0; i < 10; i++)
			MonoService<GameData>.Instance.Inventory.Cards.Add(new PlayerCard(6) { Numeral = new List<float> { 30, 0, 0 } });
		UIManager.Instance.ShopPage.RepairAfterLoad();
		EngineLoop.Run(1f);
		// The tapped tile is one made past the first ten.
		GameHost.Tap("UIManager/EquipmentPage/MainContent/ScrollBase/_mainScroll/Tile(Clone)");
		EngineLoop.Run(1f);
		Assert.Equal("Combat Power", GameHost.Show(Right + "Name"));
	}

	public void Dispose()
	{
		// Every test leaves no objects or tweens for the next.
		EngineLoop.Reset();
		DOTween.KillAll();
	}

	/// <summary>The value that the first `show WHAT` printed.</summary>
	static string First(string output, string what)
	{
		// First throws when no line matches, so a missing show fails the test.
		var line = output.Split('\n').First(l => l.StartsWith(what + " = "));
		return line.Substring(what.Length + 3).TrimEnd('\r');
	}

	// ---- saved data between sessions ----

	/// <summary>A player who has opened the game once, with these fields of the saved player data set.</summary>
	static GameRun Player(params (string field, int value)[] fields)
	{
		var run = new GameRun();
		// With no lines Play only types quit, so the game saves a new player's data. Each field is
		// then merged into _playerData by its own Seed.
		run.Play();
		foreach (var (field, value) in fields)
			run.Seed("_playerData", "{\"" + field + "\":" + value + "}");
		return run;
	}
}
