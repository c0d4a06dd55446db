// The start's stand-in for the two Unity scenes that the code names: each builder creates that scene's
// root objects with the game's own classes and sets what a blank placeholder cannot give (list sizes,
// timer lengths, the data assets that Unity's inspector would have set).
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
	public static void Register()
	{
		SceneManager.RegisterBuilder("UIScene", BuildUIScene);
		SceneManager.RegisterBuilder("InGameScene", BuildInGameScene);
	}

	/// <summary>The menu scene: services, data holders, then UIManager with every page.</summary>
	static void BuildUIScene()
	{
		BuildServices();
		Root<EffectCurrency>();
		Root<ImageEfxPool>();
		Root<ServerController>();
		var ui = BuildUIManager(true);
		SetUpHangar(ui);
		SetUpShops(ui);
		SetUpModePages(ui);
		SetUpPlayPages(ui);
	}

	// What each group of jobs needs set in a scene, beside the roots (host/Scenes*.cs).
	static partial void SetUpHangar(UIManager ui);
	static partial void SetUpShops(UIManager ui);
	static partial void SetUpPlay(UIManager ui);
	static partial void SetUpModes(UIManager ui);
	static partial void SetUpModePages(UIManager ui);
	static partial void SetUpPlayPages(UIManager ui);

	/// <summary>The play scene: the HUD and popups, the player, the mode controllers and the pools.</summary>
	static void BuildInGameScene()
	{
		BuildServices();
		var ui = BuildUIManager(false);
		Root<GameController>();
		Root<PlayerController>();
		Root<LevelManager>();
		Root<PathManager>();
		Root<StatusController>();
		Root<CardEffectController>();
		Root<NormalModeControler>();
		Root<EndlessModeControler>();
		Root<HalloweenModeController>();
		Root<BossBattleController>();
		Root<BulletPool>();
		Root<EnemyPool>();
		Root<EnemyBulletPool>();
		Root<DroneBulletPool>();
		Root<ItemPool>();
		Root<EffectPool>();
		Root<ScoreJumpPool>();
		Root<ImageEfxPool>();
		SetUpPlay(ui);
		SetUpModes(ui);
	}

	/// <summary>What both scenes hold; the kept services of an earlier scene make these copies go.</summary>
	static void BuildServices()
	{
		Root<GameData>();
		Root<SoundController>();
		Root<UnityIap>();
		Root<ConfigByFireBase>();
		Root<NotificationController>();
		var countDown = Root<CountDownController>();
		countDown.CountDownFree.MaxTime = 8 * 3600;
		countDown.CountDownVideo.MaxTime = 600;
		countDown.CountDownFuel.MaxTime = 300;
		countDown.CountDownBuyShip.MaxTime = 1800;
		countDown.CountDownBox.MaxTime = 4 * 3600;
		countDown.CountDownPacks.MaxTime = 24 * 3600;
		countDown.CountDownHalloween.MaxTime = 24 * 3600;
		Root<DataConfig>();
		Root<GameConfig>();
		var quest = Root<QuestController>();
		quest.MissionData = Resources.Load<MissionData>("MissionData");
		quest.AchievementData = Resources.Load<AchievementData>("AchievementData");
	}

	static UIManager BuildUIManager(bool isUIScene)
	{
		var ui = Root<UIManager>();
		ui.IsUIScene = isUIScene;
		ui.BossBattlePage.BossBattleData = Resources.Load<BossBattleData>("BossBattleData");
		ui.BossBattlePage.BossBattleEditBbData = Resources.Load<BossBattleEditData>("BossBattleEditData");
		return ui;
	}

	static T Root<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
