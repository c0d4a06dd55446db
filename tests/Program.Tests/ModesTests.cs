// The other play modes (Endless, Boss Battle, Halloween) through the start, as a player types them, and
// the rules they rest on: the endless backup, score cut and rank rewards, the boss skip price, the
// Halloween weekend gate and boss drops, and the refusals when short of gems or items.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class ModesTests : IDisposable
{
	const string Halloween = "UIManager/HalloweenPage/";
	const string Exchange = Halloween + "_exchangePage/_rewardScroll/Content/";
	const string Endless = "UIManager/EndlessPage/";
	const string Popups = "UIManager/PopupPage/";
	const string EndGame = Popups + "_endlessEndgame/";
	const string Announce = "UIManager/Announce/_txtContent";

	public void Dispose()
	{
		EngineLoop.Reset();
		DOTween.KillAll();
	}

	/// <summary>From the home page to a mode page through the level map, then the lines given.</summary>
	static string[] Lines(string modeButton, params string[] lines)
	{
		return new[] { "tap UIManager/HomePage/_btaStartGame", "wait 1", "tap UIManager/SelectLevelPage/" + modeButton, "wait 1" }
			.Concat(lines).ToArray();
	}

	/// <summary>The player sweeps the ship from left to right and back to the middle, 9 s a round, shooting what is there.</summary>
	static string[] Sweep(int rounds)
	{
		return Enumerable.Range(0, rounds).SelectMany(_ => new[] { -2, 1, 1, 1, 1, -2 })
			.SelectMany(x => new[] { "call PlayerMovement.Drag " + x + " 0", "wait 1.5" }).ToArray();
	}

	static string[] PlayEndless(params string[] lines)
	{
		return Lines("_btnEndless", "tap " + Endless + "_btnPlay", "wait 1", "tap UIManager/StartPage/ItemPage/_btnPlay", "wait 4")
			.Concat(lines).ToArray();
	}

	/// <summary>Chooses the first Easy boss and starts the fight; the boss has just come in.</summary>
	static string[] FightFirstEasyBoss(params string[] lines)
	{
		return Lines("_btnBossBattle", "tap UIManager/BossBattlePage/_contentEasyLoader/Boss01",
			"tap UIManager/BossBattlePage/_playGameButton", "wait 1", "tap UIManager/StartPage/ItemPage/_btnPlay", "wait 4.5")
			.Concat(lines).ToArray();
	}

	/// <summary>The start in this process, with its own saved data, for what typed lines cannot reach.</summary>
	internal static void StartHere(string inventory)
	{
		var dir = Path.Combine(Path.GetTempPath(), "modes-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		EngineLoop.Reset();
		DOTween.KillAll();
		UIManager.ActionLoadPage = null;
		UIManager.IsLockClick = false;
		Time.timeScale = 1;
		UIManagerStatic.PageStack.Clear();
		UIManagerStatic.PagesName.Clear();
		// Prefabs die with the reset; the loaders keep them for the app's life, so they load them again.
		Service<EnemyResouceLoader>.Instance.id2GameObjects.Clear();
		Service<BossResouceLoader>.Instance.Reload();
		PlayerPrefs.SetString("Inventory", inventory);
		Scenes.Register();
		Service<LoadingController>.Instance.Reload();
		Service<LoadingController>.Instance.LoadUIScene();
		EngineLoop.Run(3f);
	}

	/// <summary>Typed lines, run here as the start runs them.</summary>
	static void Type(params string[] lines)
	{
		foreach (var line in lines)
			GameHost.Execute(line);
	}

	static string Label(string path)
	{
		return GameObject.FindByPath(path).GetComponent<Text>().text;
	}

	/// <summary>
	/// An Endless run with Justice (ship 5) at level 20, strong enough for it, swept for three rounds
	/// while the game's own debug switch (Undead) keeps the ship from being shot down.
	/// </summary>
	static GameData StartStrongEndlessRun()
	{
		StartHere("{}");
		var gameData = MonoService<GameData>.Instance;
		gameData.CurrentAircraftData.Ships[5].Level = 20;
		gameData.PlayerInfo.IndexShip = 5;
		Type(PlayEndless());
		PlayerController.Instance.Undead(new GameObject().AddComponent<Image>());
		Type(Sweep(3));
		return gameData;
	}

	[Fact]
	public void EndlessRunBacksUpEachWaveAndPaysOutOnDeath()
	{
		var gameData = StartStrongEndlessRun();
		var controller = Singleton<EndlessModeControler>.Instance;
		var wave = controller.CurrentEndless;
		Assert.Equal(17, gameData.PlayerInfo.Fuel);
		// After each cleared wave the backup holds the round being played.
		Assert.True(wave >= 1);
		Assert.Equal(wave + 1, gameData.BackupData.EndlessRound);

		// Leaving asks first; No goes on with the run.
		Type("tap UIManager/GamePage/_btnPause", "wait 1", "tap " + Popups + "_gamePauseObj/_btnMap", "wait 1");
		Assert.True(GameObject.FindByPath(EndGame + "_makeSurePopup").activeInHierarchy);
		Type("tap " + EndGame + "_makeSurePopup/_btnNo", "wait 1");
		Assert.False(GameObject.FindByPath(EndGame.TrimEnd('/')).activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);

		PlayerController.Instance.Undead(new GameObject().AddComponent<Image>());
		var score = Service<GamePlayState>.Instance.InGameScore;
		// Two hits in the same step are one death.
		PlayerController.Instance.HitPlayer();
		PlayerController.Instance.HitPlayer();
		Type("wait 3");
		// Died in that round: a first run keeps its whole score, and the round rewards are paid.
		Assert.Equal((controller.CurrentEndless + 1).ToString(), Label(EndGame + "_txtRound"));
		Assert.Equal(string.Format("{0:##,###}", score), Label(EndGame + "_txtScore"));
		Assert.Equal(score, gameData.PlayerInfo.PLayerEndlessInfor.TotalScore);
		Assert.Equal(controller.CurrentEndless + 1, gameData.PlayerInfo.PLayerEndlessInfor.BestWave);
		Assert.Equal(Label(EndGame + "_txtCoin"), gameData.PlayerInfo.Gold.ToString());
		Assert.Equal(0, gameData.BackupData.EndlessScore);
		Assert.False(gameData.BackupData.IsHasReward());
		Type("tap " + EndGame + "_gameOverPopup/_btnClaim", "wait 3");
		Assert.True(UIManager.Instance.IsUIScene);
	}

	[Fact]
	public void EndlessLeavingARunThroughMakeSureScoresNothing()
	{
		var gameData = StartStrongEndlessRun();
		Assert.NotEqual(0, Service<GamePlayState>.Instance.InGameScore);
		Type("tap UIManager/GamePage/_btnPause", "wait 1", "tap " + Popups + "_gamePauseObj/_btnReplay", "wait 1",
			"tap " + EndGame + "_makeSurePopup/_btnYes", "wait 1");
		Assert.True(GameObject.FindByPath(EndGame + "_gameOverPopup").activeInHierarchy);
		Assert.Equal("0", Label(EndGame + "_txtScore"));
		Assert.Equal(0, gameData.PlayerInfo.PLayerEndlessInfor.TotalScore);
		Assert.NotEqual(0, gameData.PlayerInfo.PLayerEndlessInfor.BestWave);
	}

	[Fact]
	public void EndlessRunEndedByTheOsWhilePausedScoresNothingOnReturn()
	{
		var run = new GameRun();
		run.Seed("_playerData", "{'_indexShip': 5}").Seed("shipData", "{'Items': [{'Level': 0}, {'Level': -1}, {'Level': -1}, {'Level': -1}, {'Level': -1}, {'Level': 20}, {'Level': -1}]}");
		// The waves are drawn at random; this seed gives a run that the ship survives into round 2.
		run.Play(new[] { "call UnityEngine.Random.InitState 1" }
			.Concat(PlayEndless(Sweep(2).Concat(new[] { "tap UIManager/GamePage/_btnPause", "wait 1", "pause" }).ToArray())).ToArray());
		var output = run.Play(Lines("_btnEndless", "show " + Endless + "_rewardPopup/_backupReward",
			"show " + Endless + "_rewardPopup/_txtScore", "show " + Endless + "_rewardPopup/_txtScoreSub"));
		Assert.Equal("active", GameRun.Value(output, Endless + "_rewardPopup/_backupReward"));
		Assert.Equal("0", GameRun.Value(output, Endless + "_rewardPopup/_txtScore"));
		Assert.Equal("(-100%)", GameRun.Value(output, Endless + "_rewardPopup/_txtScoreSub"));
	}

	[Fact]
	public void EndlessBatchIsFifteenWavesOfTheLevelWindowClosedByABoss()
	{
		StartHere("{}");
		var controller = new GameObject("EndlessModeControler").AddComponent<EndlessModeControler>();
		var waves = new System.Collections.Generic.List<WaveData>();
		typeof(EndlessModeControler).GetMethod("LoadWaveForEndless", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(controller, new object[] { waves, false, 0 });
		Assert.Equal(15, waves.Count);
		Assert.Equal(WaveType.Boss, waves[14].WaveType);
		Assert.DoesNotContain(waves.Take(14), wave => wave.WaveType == WaveType.Boss || wave.WaveType == WaveType.GiftBox);
		Assert.True(waves.Count(wave => wave.WaveType == WaveType.Rock) <= 1);
	}

	[Fact]
	public void EndlessCoinBonusCardRaisesEachRoundRewardOnce()
	{
		StartHere("{}");
		var gameData = MonoService<GameData>.Instance;
		// A Coin Bonus card of +10 %.
		gameData.PlayerInfo.Card = new PlayerCard(0) { Numeral = new System.Collections.Generic.List<float> { 10, 0, 0 } };
		var controller = new GameObject("EndlessModeControler").AddComponent<EndlessModeControler>();
		var checkRoundReward = typeof(EndlessModeControler).GetMethod("CheckRoundReward", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// Waves 5 and 6 cleared: round 5 paid 500 coins, round 6 nothing.
		controller.waveIndex = 4;
		checkRoundReward.Invoke(controller, null);
		controller.waveIndex = 5;
		checkRoundReward.Invoke(controller, null);
		Assert.Equal(550, gameData.BackupData.EndlessReward[0]);
	}

	[Fact]
	public void EndlessQuitRunIsPaidBackCutBelowTheBestAndRanksUp()
	{
		var run = new GameRun();
		run.Play();
		// The app was left in round 3 of a run (best 5) with 20000 points, 500 coins, a Bad and two Good chests won.
		run.Seed("BackupData", "{\"EndlessScore\": 20000, \"EndlessRound\": 3, \"EndlessReward\": [500, 0, 0, 0, 0, 0, 1, 0, 2]}");
		run.Seed("_playerData", "{\"_playerEndlessInfor\": {\"TotalScore\": 0, \"BestWave\": 5, \"CurRank\": 0}}");
		var output = run.Play(Lines("_btnEndless",
			"show " + Endless + "_rewardPopup/_backupReward", "show " + Endless + "_rewardPopup/_txtScore",
			"show " + Endless + "_rewardPopup/_txtScoreSub", "show " + Endless + "_rewardPopup/_rewardList/_reward(Clone)/_txtNum",
			"tap " + Endless + "_rewardPopup/_backupReward/_btnClaimBackup", "wait 9",
			"show " + Endless + "_rewardPopup/_txtCoinUpRank",
			"tap " + Endless + "_rewardPopup/_upRank/_btnClaimUpRank", "wait 1",
			"show GameData.PlayerInfo.Gold", "show GameData.PlayerInfo.PLayerEndlessInfor.TotalScore",
			"show " + Endless + "_top/_txtRankName"));
		Assert.Equal("active", GameRun.Value(output, Endless + "_rewardPopup/_backupReward"));
		Assert.Equal("6,000", GameRun.Value(output, Endless + "_rewardPopup/_txtScore"));
		Assert.Equal("(-70%)", GameRun.Value(output, Endless + "_rewardPopup/_txtScoreSub"));
		// The Bad chest is listed first, on the template; the Good chests, the last slot, after it.
		Assert.Equal("2", GameRun.Value(output, Endless + "_rewardPopup/_rewardList/_reward(Clone)/_txtNum"));
		// 6000 reaches Silver (5000): 2000 coins and a Bad chest more.
		Assert.Equal("2000", GameRun.Value(output, Endless + "_rewardPopup/_txtCoinUpRank"));
		Assert.Equal("2500", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("6000", GameRun.Value(output, "GameData.PlayerInfo.PLayerEndlessInfor.TotalScore"));
		Assert.Equal("SILVER", GameRun.Value(output, Endless + "_top/_txtRankName"));
		// The new player's free Bad chest, the backed-up one and Silver's.
		Assert.Equal(3, (int)run.Saved("Inventory")["Treasures"][0]["num"]);
		Assert.Equal(2, (int)run.Saved("Inventory")["Treasures"][2]["num"]);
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
		// Boss 1 gave a Bad chest (beside the new player's free one); the next boss came with no new
		// fuel charge (20 - 2).
		Assert.Equal(2, (int)run.Saved("Inventory")["Treasures"][0]["num"]);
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

		run.Seed("_playerData", "{\"_gem\": 15}");
		output = run.Play(skip);
		Assert.Equal("5", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.Equal("active", GameRun.Value(output, Popups + "_bossBattleCompletePopup"));
	}

	[Fact]
	public void HalloweenRoundFromBehindTheWeekendCheckKeepsBestAndLastRound()
	{
		var run = new GameRun();
		// Past the weekend check PlayHalloween spends a candy and loads the play scene; the round begins there.
		var output = run.Play(Lines("_btnHalloween", new[] { "call LoadingController.LoadGamingScene", "wait 4" }
			.Concat(Sweep(3)).Concat(new[]
			{
				"show PlayerController.CurPlayer", "show HalloweenModeController.waves",
				"call PlayerController.HitPlayer", "wait 3",
				"show " + Popups + "_halloweenEndgame/_txtRound",
				"tap " + Popups + "_halloweenEndgame/_btnClaim", "wait 3",
				"show " + Halloween + "_txtBestWave", "show " + Halloween + "_txtLastPlay",
			}).ToArray()));
		// Ship 6, the Halloween ship, whatever the player flies.
		Assert.Equal("Ship7", GameRun.Value(output, "PlayerController.CurPlayer"));
		var round = "ROUND " + GameRun.Value(output, "HalloweenModeController.waves");
		Assert.NotEqual("ROUND 0", round);
		Assert.Equal(round, GameRun.Value(output, Popups + "_halloweenEndgame/_txtRound"));
		Assert.Equal(round, GameRun.Value(output, Halloween + "_txtBestWave"));
		Assert.Equal(round, GameRun.Value(output, Halloween + "_txtLastPlay"));
	}

	[Fact]
	public void HalloweenPlayIsClosedOutsideTheWeekendAndAsksForCandyOnIt()
	{
		var output = new GameRun().Play(Lines("_btnHalloween", "tap " + Halloween + "_btnPlay", "wait 3",
			"show " + Halloween + "_buyCandy", "show " + Halloween + "_txtPlayInfor", "show GamePlayState.IsStarting"));
		var day = DateTime.Now.DayOfWeek;
		if (day == DayOfWeek.Saturday || day == DayOfWeek.Sunday)
		{
			// No candy: the buy popup opens instead of a round.
			Assert.StartsWith("Ends in", GameRun.Value(output, Halloween + "_txtPlayInfor"));
			Assert.Equal("active", GameRun.Value(output, Halloween + "_buyCandy"));
		}
		else
		{
			Assert.Equal("Only for weekend", GameRun.Value(output, Halloween + "_txtPlayInfor"));
			Assert.Equal("inactive", GameRun.Value(output, Halloween + "_buyCandy"));
		}
		Assert.Equal("False", GameRun.Value(output, "GamePlayState.IsStarting"));
	}

	[Fact]
	public void HalloweenBossOfTheTenthRoundDropsFiveItemsThatEndInTheInventory()
	{
		StartHere("{}");
		UIManager.Instance.HalloweenPage.ShowPage();
		EngineLoop.Run(1f);
		Service<LoadingController>.Instance.LoadGamingScene();
		EngineLoop.Run(4f);
		// The waves are held back; the Halloween boss of round 10 falls right above the ship.
		var controller = Singleton<HalloweenModeController>.Instance;
		controller.StopAllCoroutines();
		controller.waveIndex = 9;
		var boss = Singleton<EnemyPool>.Instance.SpawnBoss(3).GetComponent<EnemyBase>();
		boss.transform.position = new Vector3(0, 1);
		EngineLoop.Run(0.5f);
		boss.Die(true);
		EngineLoop.Run(5f);
		Assert.Equal(5, controller.halloweenItems.Sum());

		PlayerController.Instance.HitPlayer();
		EngineLoop.Run(3f);
		Assert.Equal(5, MonoService<GameData>.Instance.Inventory.HalloweenItems.Sum());
		Assert.Equal(0, controller.halloweenItems.Sum());
	}

	[Fact]
	public void HalloweenDropsReachTheLegendaryTier()
	{
		var data = Resources.Load<HalloweenData>("HalloweenData");
		UnityEngine.Random.InitState(1);
		// In round 10 the tiers weigh 60, 25, 10, 4 and 1 in 100.
		var tiers = Enumerable.Range(0, 2000).Select(_ => data.GetItem(10)).ToList();
		Assert.Contains((int)HalloweenItemType.Legendary, tiers);
	}

	[Fact]
	public void HalloweenCandyIsBoughtWithGemsAndClaimedFree()
	{
		var run = new GameRun();
		run.Play();
		run.Seed("_playerData", "{\"_gem\": 50}");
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
		Assert.Equal(8, (int)run.Saved("Inventory")["Candies"]);
	}

	[Fact]
	public void HalloweenExchangeTradesItemsAndRefusesShortCounts()
	{
		var run = new GameRun();
		run.Play();
		run.Seed("Inventory", "{\"HalloweenItems\": [31, 0, 0, 0, 0]}");
		var output = run.Play(Lines("_btnHalloween",
			"tap " + Halloween + "_btnExchange", "wait 1",
			// Rows 2 and 4 (clones 1 and 3): 10 gems for 10 common items, a Bad chest for 15.
			"tap " + Exchange + "_reward(Clone)#1/_btnClaim", "wait 1", "tap " + Exchange + "_reward(Clone)#3/_btnClaim", "wait 1",
			// Row 0: 1000 coins for 5; the one item left is too few for a second trade.
			"tap " + Exchange + "_reward/_btnClaim", "wait 1", "tap " + Exchange + "_reward/_btnClaim", "wait 1",
			"show GameData.PlayerInfo.Gold", "show GameData.PlayerInfo.Gem",
			"show " + Halloween + "_exchangePage/_itemList/_txtItemNumber"));
		Assert.Equal("1000", GameRun.Value(output, "GameData.PlayerInfo.Gold"));
		Assert.Equal("10", GameRun.Value(output, "GameData.PlayerInfo.Gem"));
		Assert.Equal("x1", GameRun.Value(output, Halloween + "_exchangePage/_itemList/_txtItemNumber"));
		Assert.Equal(1, (int)run.Saved("Inventory")["HalloweenItems"][0]);
		Assert.Equal(1, (int)run.Saved("Inventory")["Treasures"][0]["num"]);
	}

	[Fact]
	public void HalloweenPlaneIsTradedOnceThenStaysLocked()
	{
		StartHere("{\"HalloweenItems\": [0, 0, 0, 0, 12]}");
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

	[Fact]
	public void HalloweenShipInTheHangarLeadsToTheEventPage()
	{
		var output = new GameRun().Play("tap UIManager/HomePage/_btaShipPage", "wait 1",
			"tap UIManager/EquipmentPage/MainContent/ScrollBase/_mainScroll/Item6", "show UIManager/EquipmentPage/RightPanel/Name",
			"tap UIManager/EquipmentPage/RightPanel/_btaEvent", "wait 1", "show UIManager.HalloweenPage.gameObject.activeSelf");
		Assert.Equal("Dark", GameRun.Value(output, "UIManager/EquipmentPage/RightPanel/Name"));
		Assert.Equal("True", GameRun.Value(output, "UIManager.HalloweenPage.gameObject.activeSelf"));
	}
}
