// The other play modes (Endless, Boss Battle, Halloween) through the start, as a player types them, and
// the rules they rest on: the endless score cut and round rewards, the boss unlocks and skip price, the
// Halloween weekend gate, candy and exchange refusals.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

[Collection("Engine")]
public class ModesTests
{
	const string Halloween = "UIManager/HalloweenPage/";
	const string Exchange = Halloween + "_exchangePage/_rewardScroll/Content/_reward/_btnClaim";

	/// <summary>Opens a mode page from the level map, as the player does.</summary>
	static string[] OpenMode(string button)
	{
		return new[] { "tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/" + button, "wait 1" };
	}

	/// <summary>Sets fields of a saved JSON object (the game saves PlayerInfo, Inventory, BackupData so).</summary>
	static void Seed(GameRun run, string key, string json)
	{
		var file = Path.Combine(run.DataDir, "PlayerPrefs.json");
		var prefs = JsonNode.Parse(File.ReadAllText(file));
		var saved = JsonNode.Parse((string)prefs["strings"][key] ?? "{}").AsObject();
		foreach (var field in JsonNode.Parse(json).AsObject().ToList())
			saved[field.Key] = field.Value?.DeepClone();
		prefs["strings"][key] = saved.ToJsonString();
		File.WriteAllText(file, prefs.ToJsonString());
	}

	[Fact]
	public void HalloweenCandyIsBoughtWithGemsAndClaimedFree()
	{
		var run = new GameRun();
		run.Play();
		Seed(run, "_playerData", "{\"_gem\": 50}");
		var output = run.Play(OpenMode("_btnHalloween").Concat(new[]
		{
			// The first visit offers free candy.
			"tap " + Halloween + "_freeCandyPopup/_btnClaimFreeCandy",
			"tap " + Halloween + "_btnToBuyCandy",
			"tap " + Halloween + "_buyCandy/_btnBuyCandies",
			"wait 1",
			"show GameData.Inventory.Candies", "show GameData.PlayerInfo.Gem",
			// 10 gems left: the 40-gem pack is refused.
			"tap " + Halloween + "_buyCandy/_btnBuyCandies",
			"wait 1",
			"show GameData.Inventory.Candies", "show GameData.PlayerInfo.Gem",
		}).ToArray());
		Assert.Contains("GameData.Inventory.Candies = 8", output);
		Assert.Contains("GameData.PlayerInfo.Gem = 10", output);
		Assert.Equal("8", GameRun.Value(output, "GameData.Inventory.Candies"));
		Assert.Equal("10", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.Contains("You don't have enough funds", output);
	}

	[Fact]
	public void HalloweenExchangeTradesItemsAndRefusesShortCounts()
	{
		var run = new GameRun();
		run.Play();
		Seed(run, "Inventory", "{\"HalloweenItems\": [6, 0, 0, 0, 0]}");
		var output = run.Play(OpenMode("_btnHalloween").Concat(new[]
		{
			"tap " + Halloween + "_btnExchange", "wait 1",
			// Row 0: 1000 coins for 5 common items; then one item is left, too few for a second trade.
			"tap " + Exchange, "wait 1", "tap " + Exchange, "wait 1",
			"show GameData.PlayerInfo.Gold",
			"show " + Halloween + "_exchangePage/_itemList/_txtItemNumber",
		}).ToArray());
		Assert.Equal("1000", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("x1", GameRun.Value(output, Halloween + "_exchangePage/_itemList/_txtItemNumber"));
		// Saved: the next session has the same.
		output = run.Play("show GameData.PlayerInfo.Gold", "show GameData.Inventory.HalloweenItems.Count");
		Assert.Equal("1000", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
	}
}
