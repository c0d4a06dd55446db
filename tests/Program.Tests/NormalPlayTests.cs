// Playing a Normal level from the start as a player does: the map, the start page, the fight (the ship
// dragged under the enemies, into them, its skills and pickups), the win, revive and pause popups, the
// way back to the menu, start items and fuel. A player who needs gems, items or a card that the start
// cannot give starts from a save that holds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Classes in the same xunit collection never run in parallel, so these tests do not overlap with
/// any other "Engine" test that shares the game's state and data.
/// </summary>
[Collection("Engine")]
public class NormalPlayTests
{
	/// <summary>
	/// Every script line is a verb and its argument, such as "tap PATH", "wait SECONDS", "show
	/// WHAT" or "call TYPE.METHOD ARGS". Play is always followed by a wait so the fight scene is up
	/// before the next line acts.
	/// </summary>
	const string Play = "tap UIManager/StartPage/ItemPage/_btnPlay";
	/// <summary>
	/// Kept without a verb because it is used both as "show " + Revive and as "tap " + Revive +
	/// "/_btnCoin" and the other buttons under it.
	/// </summary>
	const string Revive = "UIManager/PopupPage/_gameRevive";
	const string Pause = "tap UIManager/GamePage/_btnPause";

	/// <summary>From home to the start page of level 1, then into the fight.</summary>
	static readonly string[] StartLevel1 =
	{
		"tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1",
		Play, "wait 6",
	};

	/// <summary>The ship dragged across the rows, `dwell` seconds under each column, n times.</summary>
	static IEnumerable<string> Sweeps(int n, string dwell = "1")
	{
		// Each sweep's drags add up to zero (-2, four times +1, -2). If drags move the ship by
		// offsets, it visits the columns at -2, -1, 0, 1 and 2, then ends where it began. One
		// sweep waits 5 × dwell seconds, so Sweeps(7) waits 35 s, the same as Sweeps(14, "0.5").
		for (int i = 0; i < n; i++)
		{
			yield return "call PlayerMovement.Drag -2 0";
			for (int x = 0; x < 4; x++)
			{
				yield return "wait " + dwell;
				yield return "call PlayerMovement.Drag 1 0";
			}
			yield return "wait " + dwell;
			yield return "call PlayerMovement.Drag -2 0";
		}
	}

	static string[] Lines(params object[] parts)
	{
		// A string is an IEnumerable<char>, not an IEnumerable<string>, so a lone line fails the
		// "as" and is wrapped in an array. A string[] or a Sweeps sequence is flattened in place.
		// Any other kind of part throws InvalidCastException.
		return parts.SelectMany(p => p as IEnumerable<string> ?? new[] { (string)p }).ToArray();
	}

	static void AssertShown(string output, params string[] values)
	{
		// Values come in key/value pairs, so the index steps by two. With an odd count, the last
		// key has no value and values[i + 1] throws IndexOutOfRangeException.
		for (int i = 0; i < values.Length; i += 2)
			Assert.Equal(values[i + 1], GameRun.Value(output, values[i]));
	}

	[Fact]
	public void NormalLevelIsClearedForItsRewardAndTheNextLevel()
	{
		// The run is kept because the second Play at the end reads state the first one left
		// behind.
		var run = new GameRun();
		// Level 2 is tapped before level 1 so the test can check that a locked level opens no
		// start page. Sweeps(7) gives the fight 35 s under the enemies, which clears level 1
		// before the win popup is read.
		var output = run.Play(Lines(
			"tap UIManager/HomePage/_btaStartGame", "wait 1",
			"tap UIManager/SelectLevelPage/_levelContainer/Level2/Button", "wait 1",
			"show UIManager.StartPage.gameObject.activeSelf",
			"tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1",
			"show UIManager/StartPage/ItemPage/_level", "show UIManager/StartPage/ItemPage/_goldGet",
			Play, "wait 6", Sweeps(7), "wait 3",
			"show UIManager/PopupPage/_gameWinnObj/Mode", "show UIManager/PopupPage/_gameWinnObj/HighestScore",
			"show GameData.PlayerInfo.Gold", "show GameData.PlayerInfo.CurrentLevel", "show GameData.PlayerInfo.Fuel",
			"tap UIManager/PopupPage/_gameWinnObj/BtnNext", "wait 3",
			"show UIManager.IsUIScene", "show UIManager.StartPage.gameObject.activeSelf", "show UIManager/StartPage/ItemPage/_level"));
		// Fuel goes from 20 to 18 because one start costs 2. CurrentLevel reads 1 after level 1 is
		// cleared, and the start page then offers LEVEL 2.
		AssertShown(output,
			"UIManager.StartPage.gameObject.activeSelf", "True",
			"UIManager/StartPage/ItemPage/_level", "LEVEL   2",
			"UIManager/StartPage/ItemPage/_goldGet", "200",
			"UIManager/PopupPage/_gameWinnObj/Mode", "LEVEL 1",
			"UIManager/PopupPage/_gameWinnObj/HighestScore", "80",
			"GameData.PlayerInfo.Gold", "200",
			"GameData.PlayerInfo.CurrentLevel", "1",
			"GameData.PlayerInfo.Fuel", "18",
			"UIManager.IsUIScene", "True");
		// The locked level 2 opened nothing: the start page shown first is level 1's.
		Assert.Contains("UIManager.StartPage.gameObject.activeSelf = False", output);

		// A second Play on the same run still sees the won level and gold, so progress outlasts
		// the first session.
		var again = run.Play("show GameData.PlayerInfo.CurrentLevel", "show GameData.PlayerInfo.Gold");
		AssertShown(again, "GameData.PlayerInfo.CurrentLevel", "1", "GameData.PlayerInfo.Gold", "200");
	}

	[Fact]
	public void ShipUpgradeAfterAWinBacksOutToHomeAlsoWithTheSpecialOfferLeftOpen()
	{
		// The offer page (opened from outside the game's code) is not among the pages the menu
		// scene restores by name.
		var output = new GameRun().Play(Lines(
			"tap UIManager/HomePage/_btaStartGame", "wait 1", "call SpecialHalloween.ShowPage", "wait 1",
			"tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1", Play, "wait 6", Sweeps(7), "wait 3",
			"tap UIManager/PopupPage/_gameWinnObj/BtnUpgradeShip", "wait 3", "show UIManager.EquipmentPage.gameObject.activeSelf",
			"tap UIManager/EquipmentPage/_btaBackPage", "wait 1", "show UIManager.HomePage.gameObject.activeSelf"));
		// Both pages are checked, so the upgrade path opens the equipment page and its back button
		// still reaches home with the offer page left open.
		AssertShown(output, "UIManager.EquipmentPage.gameObject.activeSelf", "True", "UIManager.HomePage.gameObject.activeSelf", "True");
	}

	[Fact]
	public void ShotDownShipRevivesByVideoThenGoldAndTheThirdTimeIsOver()
	{
		// The first win supplies the 200 gold that the revive prices are compared with. The replay
		// starts a second fuel-paid run in which the ship is steered into an enemy three times.
		var output = new GameRun().Play(Lines(StartLevel1, Sweeps(7), "wait 3",
			"tap UIManager/PopupPage/_gameWinnObj/BtnReplay", "wait 3", Play, "wait 3",
			// Out of the way until the enemies stand in their cells, then into the left one.
			"call PlayerMovement.Drag 2.5 0", "wait 6", "call PlayerMovement.Drag -3.5 6.5", "wait 2",
			"show " + Revive, "show UIManager/PopupPage/GoldShow",
			"tap " + Revive + "/_btnCoin", "show GameData.PlayerInfo.Gold",
			"tap " + Revive + "/_btnVideo", "wait 3", "show PlayerController.gameObject.activeSelf",
			"call PlayerMovement.Drag -1 6.5", "wait 2",
			"show UIManager/PopupPage/GoldShow",
			"tap " + Revive + "/_btnVideo", "show " + Revive,
			"tap " + Revive + "/_btnCoin", "wait 3", "show GameData.PlayerInfo.Gold",
			"call PlayerMovement.Drag -1 6.5", "wait 2",
			"show " + Revive, "show UIManager/PopupPage/_gameoverObj"));
		// 500 gold for the first revive is more than the 200 won, so only the video brought it back;
		// the second costs 100, and a third death ends the run.
		Assert.Contains(Revive + " = active", output);
		// Contains is used for the first revive's price and the untouched gold because later shows
		// of the same keys print other values.
		Assert.Contains("UIManager/PopupPage/GoldShow = 500", output);
		Assert.Contains("GameData.PlayerInfo.Gold = 200", output);
		Assert.Contains("PlayerController.gameObject.activeSelf = True", output);
		// In the second death the video button no longer revives, so the 100-gold tap brings the
		// ship back: 200 - 100 = 100.
		AssertShown(output,
			"UIManager/PopupPage/GoldShow", "100",
			"GameData.PlayerInfo.Gold", "100",
			Revive, "inactive",
			"UIManager/PopupPage/_gameoverObj", "active");
	}

	[Fact]
	public void PausedRunResumesReplaysAndLeavesForTheMap()
	{
		// The run is started twice, once by StartLevel1 and once by Play after the replay, before
		// the map button leaves for the level map.
		var output = new GameRun().Play(Lines(StartLevel1,
			Pause, "wait 1", "show UIManager/PopupPage/_gamePauseObj/_txtTitle", "show Time.timeScale",
			"tap UIManager/PopupPage/_gamePauseObj/_btnPlay", "show UIManager/PopupPage", "show Time.timeScale",
			Pause, "wait 1", "tap UIManager/PopupPage/_gamePauseObj/_btnReplay", "wait 3",
			"show UIManager.IsUIScene", "show UIManager.StartPage.gameObject.activeSelf",
			Play, "wait 3", Pause, "wait 1", "tap UIManager/PopupPage/_gamePauseObj/_btnMap", "wait 3",
			"show UIManager.SelectLevelPage.gameObject.activeSelf", "show UIManager.StartPage.gameObject.activeSelf",
			"show GameData.PlayerInfo.Fuel"));
		// The pause popup names the level and stops game time with timeScale 0. Resuming hides the
		// popup and sets timeScale back to 1.
		Assert.Contains("UIManager/PopupPage/_gamePauseObj/_txtTitle = LEVEL 1", output);
		Assert.Contains("Time.timeScale = 0", output);
		Assert.Contains("UIManager/PopupPage = inactive", output);
		Assert.Contains("UIManager.StartPage.gameObject.activeSelf = True", output);
		// Fuel is 16 because two starts cost 2 each: 20 - 2 - 2.
		AssertShown(output,
			"Time.timeScale", "1",
			"UIManager.IsUIScene", "True",
			"UIManager.SelectLevelPage.gameObject.activeSelf", "True",
			"UIManager.StartPage.gameObject.activeSelf", "False",
			"GameData.PlayerInfo.Fuel", "16");
	}

	[Fact]
	public void UnownedShipIsTriedForFreeAndTheEquipmentPageComesBack()
	{
		// Item1 is tapped, and the ship shown for it is Ship2. The trial starts the fight without
		// passing the start page, and Sweeps(7) plays it to the end.
		var output = new GameRun().Play(Lines(
			"tap UIManager/HomePage/_btaShipPage", "wait 1", "tap UIManager/EquipmentPage/MainContent/ScrollBase/_mainScroll/Item1", "wait 0.5",
			"tap UIManager/EquipmentPage/_btaTryShip", "wait 3", "show PlayerController.CurPlayer.name",
			Pause, "wait 1", "show UIManager/PopupPage/_gamePauseObj/_btnMap", "show UIManager/PopupPage/_gamePauseObj/_btnReplay",
			"tap UIManager/PopupPage/_gamePauseObj/_btnPlay", "wait 1", Sweeps(7), "wait 3",
			"show UIManager.IsUIScene", "show UIManager.EquipmentPage.gameObject.activeSelf",
			"show GameData.PlayerInfo.Fuel", "show GameData.PlayerInfo.Gold", "show GameData.PlayerInfo.CurrentLevel"));
		// A trial pays and rewards nothing: fuel stays 20, gold 0, CurrentLevel 0. Its pause popup
		// hides map and replay, and the end returns to the equipment page.
		AssertShown(output,
			"PlayerController.CurPlayer.name", "Ship2",
			"UIManager/PopupPage/_gamePauseObj/_btnMap", "inactive",
			"UIManager/PopupPage/_gamePauseObj/_btnReplay", "inactive",
			"UIManager.IsUIScene", "True",
			"UIManager.EquipmentPage.gameObject.activeSelf", "True",
			"GameData.PlayerInfo.Fuel", "20",
			"GameData.PlayerInfo.Gold", "0",
			"GameData.PlayerInfo.CurrentLevel", "0");
		// No step of the trial's return to the menu may log an error, even though every shown
		// value matched.
		Assert.DoesNotContain("Error:", output);
	}

	[Fact]
	public void FuelIsSpentAndRefilledByTheCountdownAlsoWhileClosed()
	{
		// The same run is played again after its saved prefs are edited on disk.
		var run = new GameRun();
		// The 300 s wait is long enough for one refill unit of the countdown to arrive while the
		// menu is open.
		var output = run.Play(Lines(StartLevel1, Pause, "wait 1", "tap UIManager/PopupPage/_gamePauseObj/_btnMap",
			"wait 3", "show GameData.PlayerInfo.Fuel", "show FuelCountDownShow.TimeShow.text", "show CountDownController.CountDownFuel.OnTick.HasSingleTarget",
			"wait 300", "show GameData.PlayerInfo.Fuel", "show TopBarController.Fuel.TextShow.text"));
		Assert.Contains("GameData.PlayerInfo.Fuel = 18", output);
		// About 12 s of waits pass after the fuel is spent, so the countdown reads between 04:40
		// and 04:59.
		Assert.Matches("^04:[45][0-9]$", GameRun.Value(output, "FuelCountDownShow.TimeShow.text"));
		// The label that went with the menu scene let go of the timer; only the new one writes to it.
		Assert.Equal("True", GameRun.Value(output, "CountDownController.CountDownFuel.OnTick.HasSingleTarget"));
		// One unit came back during the 300 s wait: 18 + 1 = 19, and the top bar shows it against
		// the cap of 20.
		Assert.Equal("19", GameRun.Value(output, "GameData.PlayerInfo.Fuel"));
		Assert.Equal("19/20", GameRun.Value(output, "TopBarController.Fuel.TextShow.text"));

		// Closed for longer than the refill time: the next unit is there at the next start.
		var prefsPath = Path.Combine(run.DataDir, "PlayerPrefs.json");
		// The countdown's end time is stored in PlayerPrefs.json as a round-trip string under the
		// key below.
		var prefs = JsonNode.Parse(File.ReadAllText(prefsPath));
		var key = "LocalCountDown_CountDownController/CountDownFuel";
		// RoundtripKind keeps the stored DateTimeKind, so writing the value back with "o" does not
		// move the time.
		var end = DateTime.Parse((string)prefs["strings"][key], null, System.Globalization.DateTimeStyles.RoundtripKind);
		// 310 s is more than the countdown can have left, which is under 5 minutes, so the stored
		// end lies in the past when the next session loads it.
		prefs["strings"][key] = end.AddSeconds(-310).ToString("o");
		File.WriteAllText(prefsPath, prefs.ToJsonString());
		// A fresh Play reads the edited prefs: the missing unit is credited to reach the cap of
		// 20, and the timer label is hidden.
		output = run.Play("show GameData.PlayerInfo.Fuel", "show FuelCountDownShow.TimeShow.gameObject.activeSelf");
		Assert.Equal("20", GameRun.Value(output, "GameData.PlayerInfo.Fuel"));
		Assert.Equal("False", GameRun.Value(output, "FuelCountDownShow.TimeShow.gameObject.activeSelf"));
	}

	[Fact]
	public void ShipFollowsTheFingersDragInMode1AndGoesToItsPointInMode0()
	{
		const string ship = "PlayerController.transform.position";
		var run = new GameRun();
		// In move mode 1 the ship follows the finger's movement. A 270 px drag to the right moves
		// it 1.41 units from its start.
		var output = run.Play(Lines(StartLevel1, "touch 540 960", "wait 0.1", "touch 810 960", "wait 0.1", "release", "show " + ship));
		// A quarter of the screen's width is 1.41 world units; the ship starts at (0, -4).
		Assert.Equal("(1.41, -4.00, 0.00)", GameRun.Value(output, ship));

		// The settings tap switches the move mode before level 1 is started again on the same run.
		output = run.Play(Lines("tap UIManager/HomePage/_btaSetting", "wait 1", "tap UIManager/SettingPopup/_btnMoveMode", StartLevel1,
			"touch 810 480", "wait 0.1", "show " + ship, "touch 270 1440", "wait 0.1", "show " + ship));
		// Both positions are taken in order because Value gives only one string for a key shown
		// twice.
		var points = Values(output, ship);
		// In mode 0 the ship goes to the touched point. Screen y grows upward, so y 480, which is
		// 480 px below 960, gives -2.50, and 1440 gives 2.50. This is the same scale as 270 px for
		// 1.41 units, about 192 px per unit.
		Assert.Equal("(1.41, -2.50, 0.00)", points[0]);
		Assert.Equal("(-1.41, 2.50, 0.00)", points[1]);
	}

	[Fact]
	public void PlayingIsRefusedWithoutEnoughFuel()
	{
		// Each of the ten rounds starts level 1 and leaves by the map, so the next round is
		// already on the level map. The rounds spend 10 × 2 = 20 fuel with about 80 s of waits,
		// well under the time one refill unit takes.
		var runs = Enumerable.Range(0, 10).SelectMany(i => new[]
		{
			"tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1", Play, "wait 3",
			Pause, "wait 1", "tap UIManager/PopupPage/_gamePauseObj/_btnMap", "wait 3",
		});
		// The eleventh start is made with fuel at 0.
		var output = new GameRun().Play(Lines("tap UIManager/HomePage/_btaStartGame", "wait 1", runs,
			"tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1", Play, "wait 3",
			"show GameData.PlayerInfo.Fuel", "show UIManager.IsUIScene", "show UIManager/Announce/_txtContent"));
		// The refused start keeps the menu scene and shows the announce text.
		AssertShown(output,
			"GameData.PlayerInfo.Fuel", "0",
			"UIManager.IsUIScene", "True",
			"UIManager/Announce/_txtContent", "Dont enough fuel");
	}

	/// <summary>
	/// A player whose save (PlayerInfo as the game writes it) holds what the start cannot give a new
	/// player: gems bought in the store, start items, a card, a level reached, a ship.
	/// </summary>
	static GameRun PlayerWith(string playerData, string shipData = null)
	{
		// Saved data is seeded before the run, so the game loads it as the player's save at start.
		var run = new GameRun().Seed("_playerData", playerData);
		// Without shipData, only the player data is seeded.
		return shipData == null ? run : run.Seed("shipData", shipData);
	}

	/// <summary>Every value that `show WHAT` printed, in order.</summary>
	static List<string> Values(string output, string what)
	{
		// The match needs the exact key followed by " = ", so a longer path that begins with the
		// same key is not taken. The key and the three characters of " = " are cut off, and any
		// '\r' of CRLF output is dropped.
		return output.Split('\n').Where(l => l.StartsWith(what + " = ")).Select(l => l.Substring(what.Length + 3).TrimEnd('\r')).ToList();
	}

	[Fact]
	public void StartItemIsBoughtChosenAndRaisesTheBulletLevel()
	{
		// With 10 gems, Item3 can be bought and Item1 cannot. Item3 is then chosen before play,
		// and the replay shows whether it was used up.
		var output = PlayerWith("{'_gem':10}").Play(
			"tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1",
			"tap UIManager/StartPage/ItemPage/Item3/BaseButton", "show UIManager/StartPage/PopupBuyItem",
			"tap UIManager/StartPage/PopupBuyItem/_btnBuy", "wait 0.5",
			"show GameData.PlayerInfo.Gem", "show UIManager/StartPage/ItemPage/Item3/Number",
			// Out of gems, the next item is not bought.
			"tap UIManager/StartPage/ItemPage/Item1/BaseButton", "tap UIManager/StartPage/PopupBuyItem/_btnBuy", "wait 0.5",
			"show UIManager/Announce/_txtContent", "tap UIManager/StartPage/PopupBuyItem/_btnExit", "wait 0.5",
			"show UIManager/StartPage/ItemPage/Item1/Number",
			"tap UIManager/StartPage/ItemPage/Item3/BaseButton", Play, "wait 3", "show PlayerController.PlayerBulletLevel",
			Pause, "wait 1", "tap UIManager/PopupPage/_gamePauseObj/_btnReplay", "wait 3", "show UIManager/StartPage/ItemPage/Item3/Number");
		// Contains is used here because Item3's count is shown again after the run with a
		// different value.
		Assert.Contains("UIManager/StartPage/PopupBuyItem = active", output);
		Assert.Contains("UIManager/StartPage/ItemPage/Item3/Number = 1", output);
		Assert.StartsWith("You don't have enough funds!", GameRun.Value(output, "UIManager/Announce/_txtContent"));
		// The chosen item sets the bullet level to 10 in the fight, and the start consumes it,
		// leaving 0.
		AssertShown(output,
			"GameData.PlayerInfo.Gem", "0",
			"UIManager/StartPage/ItemPage/Item1/Number", "0",
			"PlayerController.PlayerBulletLevel", "10",
			"UIManager/StartPage/ItemPage/Item3/Number", "0");
	}

	[Fact]
	public void LevelAbovePlayersPowerWarnsAndSpendsNoFuel()
	{
		// A save at level 2 opens Level3 on the map while still warning about the player's power.
		var output = PlayerWith("{'_currentLevel':2}").Play(
			"tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/_levelContainer/Level3/Button", "wait 1",
			Play, "wait 3", "show UIManager.IsUIScene", "show UIManager/StartPage/WarningCp", "show GameData.PlayerInfo.Fuel");
		// Play is refused: the menu scene stays, the warning is shown, and no fuel is taken from
		// the 20.
		AssertShown(output, "UIManager.IsUIScene", "True", "UIManager/StartPage/WarningCp", "active", "GameData.PlayerInfo.Fuel", "20");
	}

	[Fact]
	public void BossStartPageShowsNoPowerWarningOfTheLevelLeftOnTheMap()
	{
		// Level3's start page is opened first so its power warning is active before the boss start
		// page reuses the same page.
		var output = PlayerWith("{'_currentLevel':2}").Play(
			"tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/_levelContainer/Level3/Button", "wait 1",
			"show UIManager/StartPage/ItemPage/_warning", "tap UIManager/StartPage/ItemPage/_btnExit", "wait 1",
			"tap UIManager/SelectLevelPage/_btnBossBattle", "wait 1", "tap UIManager/BossBattlePage/_contentEasyLoader/Boss01",
			"tap UIManager/BossBattlePage/_playGameButton", "wait 1", "show UIManager/StartPage/ItemPage/_level",
			"show UIManager/StartPage/ItemPage/_warning");
		// The warning was active on Level3's page, and the later show of the same key must read
		// inactive for BOSS 1.
		Assert.Contains("UIManager/StartPage/ItemPage/_warning = active", output);
		AssertShown(output, "UIManager/StartPage/ItemPage/_level", "BOSS   1", "UIManager/StartPage/ItemPage/_warning", "inactive");
	}

	[Fact]
	public void BombSpendsItsItemOnEveryEnemyAndNothingWithout()
	{
		// One bomb item (the fourth count) is held. The first tap comes before any enemy is in the
		// fight. After 8 s, ThrowBomb is called directly with no item left.
		var output = PlayerWith("{'_numberItem':[0,0,0,1]}").Play(Lines(StartLevel1,
			"tap UIManager/GamePage/BtnBomb/_button", "show NormalModeControler.inGameEnemies.Count", "wait 8",
			"show NormalModeControler.inGameEnemies.Count", "call PlayerController.ThrowBomb", "show NormalModeControler.inGameEnemies.Count",
			Pause, "wait 1", "tap UIManager/PopupPage/_gamePauseObj/_btnReplay", "wait 3", "show UIManager/StartPage/ItemPage/Item4/Number"));
		var enemies = Values(output, "NormalModeControler.inGameEnemies.Count");
		// No enemies yet at the first tap, yet the item is spent. The direct call without an item
		// leaves the enemy count unchanged.
		Assert.Equal("0", enemies[0]);
		Assert.NotEqual("0", enemies[1]);
		Assert.Equal(enemies[1], enemies[2]);
		Assert.Equal("0", GameRun.Value(output, "UIManager/StartPage/ItemPage/Item4/Number"));
	}

	[Fact]
	public void ShieldCardCoversTheShipForItsTime()
	{
		// The card is used 1 s in, and the shield is checked at 1 s and again 2.5 s later.
		var output = PlayerWith("{'_card':{'Index':15,'Numeral':[3,28]}}").Play(Lines(StartLevel1,
			"tap UIManager/GamePage/BtnCard/_button", "wait 1", "show CardEffectController/_shield", "wait 2.5", "show CardEffectController/_shield"));
		Assert.Equal(new List<string> { "active", "inactive" }, Values(output, "CardEffectController/_shield"));
	}

	[Fact]
	public void PowChargesWithKillsAndHitsAroundTheShip()
	{
		// One sweep of kills charges the card before it is tapped.
		var output = PlayerWith("{'_card':{'Index':25,'Numeral':[100,1,10]}}").Play(Lines(StartLevel1, Sweeps(1),
			"show CardEffectController/_powCard", "tap UIManager/GamePage/BtnCard/_button",
			"show CardEffectController/_powCard", "show NormalModeControler.inGameEnemies.Count"));
		// The pow effect is shown charged before the tap and gone after it, and the tap clears
		// every enemy in the fight.
		Assert.Equal(new List<string> { "active", "inactive" }, Values(output, "CardEffectController/_powCard"));
		Assert.Equal("0", GameRun.Value(output, "NormalModeControler.inGameEnemies.Count"));
	}

	[Fact]
	public void MissilesCardFiresHomingMissilesForTheBomb()
	{
		// The bomb item and the missiles card are held together, so the bomb tap launches
		// missiles.
		var output = PlayerWith("{'_numberItem':[0,0,0,1],'_card':{'Index':20,'Numeral':[50,3,1]}}").Play(Lines(StartLevel1,
			"show NormalModeControler.inGameEnemies.Count", "tap UIManager/GamePage/BtnBomb/_button", "wait 0.5",
			"show NormalModeControler.inGameEnemies.Count", "wait 3.5", "show NormalModeControler.inGameEnemies.Count"));
		// Counts are read just before the tap, 0.5 s after it, and 4 s after it.
		var enemies = Values(output, "NormalModeControler.inGameEnemies.Count");
		// Not at once as the bomb: the missiles fly to them first.
		Assert.Equal(enemies[0], enemies[1]);
		Assert.Equal("0", enemies[2]);
	}

	[Fact]
	public void PickupsRaiseTheBulletLevelAndSwapTheShip()
	{
		// Level 1 drops a bullet level and a ship swap in its first wave.
		var output = PlayerWith("{'_indexShip':2}", "{'Items':[{'Level':0},{},{'Level':0}]}").Play(Lines(
			"tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1",
			Play, "wait 6", "show PlayerController.CurPlayer.name", Sweeps(14, "0.5"),
			"show PlayerController.PlayerBulletLevel", "show PlayerController.CurPlayer.name"));
		// The ship swap pickup turns Ship3 into Ship1, and the bullet pickup leaves the bullet
		// level at 2.
		Assert.Equal(new List<string> { "Ship3", "Ship1" }, Values(output, "PlayerController.CurPlayer.name"));
		Assert.Equal("2", GameRun.Value(output, "PlayerController.PlayerBulletLevel"));
	}

	[Fact]
	public void RevivesOnceByTheLifeCardAfterItsKillsThenWithGemsThenDeclines()
	{
		// After one kill, which scores 10, the ship is steered into an enemy three times: the Life
		// card revives it, then 2 gems do, then the popup is declined.
		var output = PlayerWith("{'_gem':2,'_card':{'Index':30,'Numeral':[1]}}").Play(Lines(
			"tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/_levelContainer/Level1/Button", "wait 1",
			Play, "wait 3", "call PlayerMovement.Drag 2.5 0", "wait 4", "call PlayerMovement.Drag -2.5 0", "wait 3",
			"show GamePlayState.InGameScore",
			// One kill: the Life card brings the ship back by itself.
			"call PlayerMovement.Drag -1 6.5", "wait 2", "show " + Revive, "show PlayerController.gameObject.activeSelf",
			"wait 2", "call PlayerMovement.Drag -1 6.5", "wait 2", "show " + Revive,
			"tap " + Revive + "/_btnGem", "wait 1", "show GameData.PlayerInfo.Gem", "show " + Revive, "show PlayerController.gameObject.activeSelf",
			// Declining the next revive ends the run.
			"wait 2", "call PlayerMovement.Drag -1 6.5", "wait 2", "tap " + Revive + "/_btnBack", "show UIManager/PopupPage/_gameoverObj"));
		// A score of 10 shows that exactly the one kill the card asks for came before the first
		// death.
		Assert.Equal("10", GameRun.Value(output, "GamePlayState.InGameScore"));
		// The card's revive never opens the popup. The second death opens it, and the gem tap
		// closes it again.
		Assert.Equal(new List<string> { "inactive", "active", "inactive" }, Values(output, Revive));
		Assert.Equal("active", GameRun.Value(output, "UIManager/PopupPage/_gameoverObj"));
		// The ship is active after both the card's revive and the gem revive, and the gems are
		// spent to 0.
		Assert.Equal(new List<string> { "True", "True" }, Values(output, "PlayerController.gameObject.activeSelf"));
		Assert.Equal("0", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
	}
}
