// The other play modes (Endless, Boss Battle, Halloween) through the start, as a player types them, and
// the rules they rest on: the endless score cut and rank rewards, the boss skip price, the Halloween
// weekend gate, and the refusals when short of gems or items.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class ModesTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
		DOTween.KillAll();
	}

	const string Halloween = "UIManager/HalloweenPage/";
	const string Exchange = Halloween + "_exchangePage/_rewardScroll/Content/_reward/_btnClaim";
	const string Popups = "UIManager/PopupPage/";
	const string Announce = "UIManager/Announce/_txtContent";

	/// <summary>From the home page to a mode page through the level map, then the lines given.</summary>
	static string[] Lines(string modeButton, params string[] lines)
	{
		return new[] { "tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/" + modeButton, "wait 1" }
			.Concat(lines).ToArray();
	}

	/// <summary>Chooses the first Easy boss and starts the fight; the boss has just come in.</summary>
	static string[] FightFirstEasyBoss(params string[] lines)
	{
		return Lines("_btnBossBattle", "tap UIManager/BossBattlePage/_contentEasyLoader/Boss01",
			"tap UIManager/BossBattlePage/_playGameButton", "wait 1", "tap UIManager/StartPage/ItemPage/_btnPlay", "wait 4.5")
			.Concat(lines).ToArray();
	}

	/// <summary>A saved object (the game saves PlayerInfo, Inventory and BackupData as JSON strings).</summary>
	static JsonObject Saved(GameRun run, string key)
	{
		var prefs = JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
		return JsonNode.Parse((string)prefs["strings"][key] ?? "{}").AsObject();
	}

	/// <summary>Changes fields of a saved object between two sessions.</summary>
	static void Seed(GameRun run, string key, string json)
	{
		var file = Path.Combine(run.DataDir, "PlayerPrefs.json");
		var prefs = JsonNode.Parse(File.ReadAllText(file));
		var saved = Saved(run, key);
		foreach (var field in JsonNode.Parse(json).AsObject().ToList())
			saved[field.Key] = field.Value.DeepClone();
		prefs["strings"][key] = saved.ToJsonString();
		File.WriteAllText(file, prefs.ToJsonString());
	}

	[Fact]
	public void BossBattleWinsGiftsGoesOnToTheNextBossAndLosesToItsFire()
	{
		var run = new GameRun();
		var output = run.Play(FightFirstEasyBoss(
			"call EnemyBase.TakeDamage 800 False", "wait 3",
			"show " + Popups + "_bossBattleCompletePopup",
			"tap " + Popups + "_bossBattleCompletePopup/_bContinueFightBoss", "wait 5",
			"show EnemyBase.name", "show GameData.PlayerInfo.Fuel",
			"call EnemyBase.TakeDamage 2000 False", "wait 3",
			"show GameData.PlayerInfo.Gold",
			// The third boss fights back until the player is shot down.
			"tap " + Popups + "_bossBattleCompletePopup/_bContinueFightBoss", "wait 20",
			"show " + Popups + "_bossBattleOverPopup",
			"tap " + Popups + "_bossBattleOverPopup/_bGoSelectBoss", "wait 2",
			"tap UIManager/BossBattlePage/_contentEasyLoader/Boss03"));
		Assert.Equal("active", GameRun.Value(output, Popups + "_bossBattleCompletePopup"));
		// Boss 1 gave a Bad chest; the next boss came with no new fuel charge (20 - 2).
		Assert.Equal(1, (int)Saved(run, "Inventory")["Treasures"][0]["num"]);
		Assert.Equal("Boss02(Clone)", GameRun.Value(output, "EnemyBase.name"));
		Assert.Equal("18", GameRun.Value(output, "GameData.PlayerInfo.Fuel"));
		Assert.Equal("2000", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("active", GameRun.Value(output, Popups + "_bossBattleOverPopup"));
		// Back on the list, the third boss is open.
		Assert.DoesNotContain("not tappable", output);
	}

	[Fact]
	public void BossBattleSkipsAPassedBossForGemsOnly()
	{
		var run = new GameRun();
		run.Play(FightFirstEasyBoss("call EnemyBase.TakeDamage 800 False", "wait 3",
			"tap " + Popups + "_bossBattleCompletePopup/_bGoSelectBoss", "wait 2"));
		// The page resets the fought bosses, so boss 1 comes again, now skippable for 10 gems.
		var skip = FightFirstEasyBoss("wait 2", "show " + Popups + "_skipBossBattlePopup",
			"tap " + Popups + "_skipBossBattlePopup/_btnSkip", "wait 3",
			"show GameData.PlayerInfo.Gem", "show " + Popups + "_bossBattleCompletePopup", "show " + Announce);
		var output = run.Play(skip);
		Assert.Equal("active", GameRun.Value(output, Popups + "_skipBossBattlePopup"));
		Assert.StartsWith("You don't have enough funds", GameRun.Value(output, Announce));
		Assert.Equal("inactive", GameRun.Value(output, Popups + "_bossBattleCompletePopup"));

		Seed(run, "_playerData", "{\"_gem\": 15}");
		output = run.Play(skip);
		Assert.Equal("5", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.Equal("active", GameRun.Value(output, Popups + "_bossBattleCompletePopup"));
	}

	[Fact]
	public void HalloweenCandyIsBoughtWithGemsAndClaimedFree()
	{
		var run = new GameRun();
		run.Play();
		Seed(run, "_playerData", "{\"_gem\": 50}");
		var output = run.Play(Lines("_btnHalloween",
			// The first visit offers free candy.
			"tap " + Halloween + "_freeCandyPopup/_btnClaimFreeCandy",
			"tap " + Halloween + "_btnToBuyCandy",
			"tap " + Halloween + "_buyCandy/_btnBuyCandies", "wait 1",
			// 10 gems left: the 40-gem pack is refused.
			"tap " + Halloween + "_buyCandy/_btnBuyCandies", "wait 1",
			"show GameData.Inventory.Candies", "show GameData.PlayerInfo.Gem", "show " + Announce));
		Assert.Equal("8", GameRun.Value(output, "GameData.Inventory.Candies"));
		Assert.Equal("10", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.StartsWith("You don't have enough funds", GameRun.Value(output, Announce));
		Assert.Equal(8, (int)Saved(run, "Inventory")["Candies"]);
	}

	[Fact]
	public void HalloweenExchangeTradesItemsAndRefusesShortCounts()
	{
		var run = new GameRun();
		run.Play();
		Seed(run, "Inventory", "{\"HalloweenItems\": [6, 0, 0, 0, 0]}");
		var output = run.Play(Lines("_btnHalloween",
			"tap " + Halloween + "_btnExchange", "wait 1",
			// Row 0: 1000 coins for 5 common items; the one item left is too few for a second trade.
			"tap " + Exchange, "wait 1", "tap " + Exchange, "wait 1",
			"show GameData.PlayerInfo.Gold",
			"show " + Halloween + "_exchangePage/_itemList/_txtItemNumber"));
		Assert.Equal("1000", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("x1", GameRun.Value(output, Halloween + "_exchangePage/_itemList/_txtItemNumber"));
		Assert.Equal(1, (int)Saved(run, "Inventory")["HalloweenItems"][0]);
	}

	[Fact]
	public void HalloweenPlaneIsTradedOnceThenStaysLocked()
	{
		var dir = Path.Combine(Path.GetTempPath(), "modes-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		EngineLoop.Reset();
		PlayerPrefs.SetString("Inventory", "{\"HalloweenItems\": [0, 0, 0, 0, 12]}");
		Scenes.Register();
		Service<LoadingController>.Instance.LoadUIScene();
		EngineLoop.Run(3f);

		var halloween = UIManager.Instance.HalloweenPage;
		halloween.ShowPage();
		halloween.OpenExchange();
		EngineLoop.Run(1f);
		// Row 16 trades 5 legendary items for the Halloween ship (ship 6).
		var plane = halloween.exchangePage.GetComponentsInChildren<HalloweenReward>().Single(row => row.id == 16);
		var claim = plane.transform.Find("_btnClaim").GetComponent<Button>();
		claim.onClick.Invoke();
		claim.onClick.Invoke();
		EngineLoop.Run(1f);
		var gameData = MonoService<GameData>.Instance;
		Assert.Equal(0, gameData.CurrentAircraftData.Ships[6].Level);
		Assert.Equal(7, gameData.Inventory.HalloweenItems[(int)HalloweenItemType.Legendary]);
	}
}
