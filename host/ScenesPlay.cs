// The start's part of the scenes for playing a level (level map, start page, the fight, its popups):
// what the missing scenes held beside the blank placeholders, as Unity's inspector would have set it
// (the ships and drones under the player, their bullet and effect prefabs, the HUD, the popups closed
// with their controllers on them, the enemy paths, the effect lists).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Layers of the project's physics settings (Resources/Physics2DSettings.json).</summary>
	const int PlayEnemyLayer = 8, PlayPlayerLayer = 10;

	/// <summary>The level map and the start page (the menu scene's; the play scene's UIManager holds them too).</summary>
	static partial void SetUpPlayPages(UIManager ui)
	{
		// The map holds the levels there are.
		Object.FindObjectOfType<GameConfig>().NumLevelOfGame = Resources.LoadAll<LevelData>("Levels").Length;

		// A level cell is a button; the selection mark's groups play its Start animation.
		var map = ui.SelectLevelPage;
		Child<ButtonAnimation>(Field<LevelItemUI>(map, "_levelPrefab"), "Button");
		var mark = Field<LevelSelectMark>(map, "_selectMark");
		mark.NormalGroup.AddComponent<Animator>();
		mark.BossGroup.SetActive(false);

		// The four start items, in StartItemData's order; the buy popup opens only when asked for.
		var items = ui.StartPage.ItemPage;
		items.Items = new ButtonUseItem[4];
		for (int i = 0; i < items.Items.Length; i++)
			items.Items[i] = Child<ButtonUseItem>(items, "Item" + (i + 1));
		Field<RectTransform>(items, "_selectPanel").gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/SelectItem");
		ui.StartPage.PopupBuyItem.gameObject.SetActive(false);
		ui.StartPage.WarningCp.gameObject.SetActive(false);
	}

	/// <summary>The play scene: player, drones, HUD, popups, pools and the wave paths.</summary>
	static partial void SetUpPlay(UIManager ui)
	{
		SetUpPlayPages(ui);
		var effect = Resources.Load<GameObject>("Prefabs/Effects/Effect");
		var config = Object.FindObjectOfType<GameConfig>();
		config.BulletMoveRangY = 5.5f;
		config.PlayerBulletHitEffects = new List<GameObject>();
		config.PlayerFireEffects = new List<GameObject>();
		config.PlayerTailEffects = new List<GameObject>();
		for (int i = 0; i < 7; i++)
		{
			config.PlayerBulletHitEffects.Add(effect);
			config.PlayerFireEffects.Add(effect);
			config.PlayerTailEffects.Add(Resources.Load<GameObject>("Prefabs/Effects/Tail"));
		}
		config.EnemyDieEffects = new List<GameObject> { effect };
		var sound = SoundController.Instance;
		sound.EnemyExp = new AudioClip[config.EnemyDieEffects.Count];
		for (int i = 0; i < sound.EnemyExp.Length; i++)
			sound.EnemyExp[i] = Resources.Load<AudioClip>("Sounds/EnemyExp" + i);

		SetUpPlayer(effect);

		SetField(Object.FindObjectOfType<ItemPool>(), "itemPrefab", Resources.Load<GameObject>("Prefabs/Items/Item"));
		SetField(Object.FindObjectOfType<EffectPool>(), "warningWavePrefab", effect);
		Object.FindObjectOfType<ScoreJumpPool>().scoreSpawnPrefab = Resources.Load<GameObject>("Prefabs/Effects/Score");
		var status = Object.FindObjectOfType<StatusController>();
		status._aniNames = new List<string> { "Perfect", "Great", "Excellent" };
		status._warningBoss = "Warning";

		// Enemies fly in along this path: from the top left, round the middle, then to their cells.
		var path = new GameObject("Path1");
		path.transform.SetParent(Object.FindObjectOfType<PathManager>().transform, false);
		path.AddComponent<DG.Tweening.DOTweenPath>().wps = new List<Vector3>
		{
			new Vector3(-3, 6), new Vector3(-1.5f, 3), new Vector3(1.5f, 1), new Vector3(0, 0)
		};

		// The HUD: ten bullet-level pips, the bomb and card skill buttons.
		var pips = Field<List<Image>>(ui.GamePage.BulletLevelView, "_items");
		for (int i = 0; i < 10; i++)
			pips.Add(Child<Image>(ui.GamePage.BulletLevelView, "Level" + (i + 1)));
		var bomb = Child<ButtonSkill>(ui.GamePage, "BtnBomb");
		var card = Child<ButtonSkill>(ui.GamePage, "BtnCard");
		SetField(card, "_isCardSkill", true);
		Object.FindObjectOfType<PlayerController>().ButtonSkillUse = new[] { bomb, card };
		ui.GamePage.BossHpBar.gameObject.SetActive(false);

		// The popups, closed, each with its controller.
		var popups = ui.PopupPage;
		foreach (var name in new[] { "_gameoverObj", "_gameWinnObj", "_gamePauseObj", "_gameRevive", "_moreGame", "_halloweenEndgame" })
			Field<GameObject>(popups, name).SetActive(false);
		Field<GameObject>(popups, "_gameWinnObj").AddComponent<PopupWinGame>();
		// The pause popup's buttons are drawn by the images it shows and hides.
		var pause = Field<GameObject>(popups, "_gamePauseObj").AddComponent<PopupPause>();
		foreach (var pair in new[] { "_imgMap/_btnMap", "_imgReplay/_btnReplay", "_imgContinue/_btnPlay" })
		{
			var names = pair.Split('/');
			SetField(pause, names[0], Field<Component>(pause, names[1]).GetComponent<Image>());
		}
		Field<GameObject>(popups, "_gameRevive").AddComponent<RevicePopup>();
		Field<GameObject>(popups, "_halloweenEndgame").AddComponent<HalloweenEndgamePopup>();
		foreach (var name in new[] { "_endlessEndgame", "_bossBattleCompletePopup", "_bossBattleOverPopup", "_skipBossBattlePopup" })
			Field<Component>(popups, name).gameObject.SetActive(false);
	}

	/// <summary>
	/// The ships under the player's container (sibling index = ship index, 6 the Halloween ship), the
	/// drones under the drone controller (child index = drone index), the body that enemies hit, the
	/// drag movement, the pickup region, the effects and the card skills that follow the ship.
	/// </summary>
	static void SetUpPlayer(GameObject effect)
	{
		var player = Object.FindObjectOfType<PlayerController>();
		player.tag = "P";
		player.gameObject.layer = PlayPlayerLayer;
		var body = player.gameObject.AddComponent<CircleCollider2D>();
		body.isTrigger = true;
		body.radius = 0.4f;
		player.gameObject.AddComponent<PlayerMovement>().enabled = false;
		player.gameObject.AddComponent<ItemCheckRegion>();
		foreach (var name in new[] { "_dieEffect", "_levelUpEffect", "_powerEffect", "_changeShipEffect", "_bombEffect", "_halloweenItemEffect" })
			SetField(player, name, effect);

		// Rockets pick their targets in flight; the prefabs hold none.
		var rocket = Resources.Load<GameObject>("Prefabs/Player/PlayerRocket");
		SetField(rocket.GetComponent<PlayerRocket>(), "_target", null);
		var droneRocket = Resources.Load<GameObject>("Prefabs/Player/DroneRocket");
		SetField(droneRocket.GetComponent<DroneRocketBullet>(), "Target", null);

		var positions = Resources.Load<BulletLevelsPositionData>("BulletLevelsPositionData");
		var bullet = Resources.Load<GameObject>("Prefabs/Player/PlayerBullet");
		var ships = new[] { typeof(Player1Attack), typeof(Player2Attack), typeof(Player3Attack), typeof(Player4Attack),
			typeof(Player5Attack), typeof(Player6Attack), typeof(HalloweenPlayerAttack) };
		var container = Field<Transform>(player, "_playerContainer");
		for (int i = 0; i < ships.Length; i++)
		{
			var ship = new GameObject("Ship" + (i + 1));
			ship.transform.SetParent(container, false);
			var attack = (PlayerAttack)ship.AddComponent(ships[i]);
			attack.PlayerIndex = i;
			attack.BulletLevelsPositionData = positions;
			attack.BulletPrefab = i == 3 ? rocket : bullet;
			attack.AttackTrans.localPosition = new Vector3(0, 0.6f);
			attack.EfxMaxPow.SetActive(false);
		}
		var laser = container.GetChild(4).GetComponent<Player5Attack>();
		laser.Type = TypeShoot.Laser;
		SetField(laser, "_layerEnemy", (LayerMask)(1 << PlayEnemyLayer));
		SetField(laser, "_hitParticle", effect.transform);
		SetField(laser, "_effectLaser", effect.transform);
		SetField(container.GetChild(5).GetComponent<Player6Attack>(), "_Bullets", new[] { Resources.Load<Sprite>("Sprites/Bullet6") });

		var droneBullet = Resources.Load<GameObject>("Prefabs/Player/DroneBullet");
		var drones = new[] { typeof(Drone1Attack), typeof(Drone2Attack), typeof(Drone3Attack), typeof(Drone4Attack), typeof(Drone5Attack) };
		player.DronePosition.localPosition = new Vector3(0.9f, -0.4f);
		player.DroneController.gameObject.AddComponent<DroneMovement>();
		for (int i = 0; i < drones.Length; i++)
		{
			var drone = Child<DroneAttack>(player.DroneController, "Drone" + (i + 1), drones[i]);
			if (i == 0)
				SetField(drone, "_bulletPrefab", droneBullet);
			if (i == 2)
				SetField(drone, "_bulletPrefab", droneRocket);
			if (i == 1)
				SetField(drone, "_layerMask", (LayerMask)(1 << PlayEnemyLayer));
		}

		var cards = Object.FindObjectOfType<CardEffectController>();
		var shield = Field<GameObject>(cards, "_shield");
		shield.AddComponent<SpriteRenderer>();
		shield.SetActive(false);
		Field<PowCard>(cards, "_powCard").gameObject.SetActive(false);
		var missile = Field<MissileCardLauncher>(cards, "_missile");
		SetField(missile, "_missilePrefab", rocket);
		missile.gameObject.SetActive(false);
	}
}
