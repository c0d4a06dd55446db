// The start's stand-in for the two Unity scenes that the code names: each builder creates that scene's
// root objects with the game's own classes and sets what a blank placeholder cannot give (list sizes,
// timer lengths, the data assets that Unity's inspector would have set).
using System.Reflection;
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
		// The chest's Spine animation fires its open event halfway (the skeleton data is not here).
		Spine.AnimationEventTable.Clear();
		Spine.AnimationEventTable.Add("open", "open_box", 0.5f);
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

	// What each group of pages needs set in a scene, beside the roots (host/Scenes*.cs).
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
		SetUpHangar(ui);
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

	/// <summary>A serialized field of a scene object, by name (private ones too, as the inspector sets them).</summary>
	static T Field<T>(object owner, string name)
	{
		return (T)FieldOf(owner, name).GetValue(owner);
	}

	/// <summary>Sets a serialized field as the inspector does; the blank placeholder it held, if any, goes.</summary>
	static void SetField(object owner, string name, object value)
	{
		var field = FieldOf(owner, name);
		var old = field.GetValue(owner);
		var blank = old is Component ? ((Component)old).gameObject : old as GameObject;
		var component = owner as Component;
		if (blank != null && component != null && blank.transform.parent == component.transform && !Equals(old, value))
			Object.DestroyImmediate(blank);
		field.SetValue(owner, value);
	}

	static FieldInfo FieldOf(object owner, string name)
	{
		for (var type = owner.GetType(); type != null; type = type.BaseType)
		{
			var field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (field != null)
				return field;
		}
		throw new System.ArgumentException("no field " + name + " in " + owner.GetType().Name);
	}

	/// <summary>A new child of that name.</summary>
	static GameObject Child(Transform parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent, false);
		return child;
	}

	/// <summary>A new child of that name holding a T (or the given subtype).</summary>
	static T Child<T>(Component parent, string name, System.Type type = null) where T : Component
	{
		var child = Child(parent.transform, name);
		return typeof(Transform).IsAssignableFrom(typeof(T)) ? (T)(Component)child.transform : (T)child.AddComponent(type ?? typeof(T));
	}
}
