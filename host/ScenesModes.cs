// The start's part of the scenes for the other play modes (Endless, Boss Battle, Halloween): what the
// missing scenes held beside the blank placeholders, as Unity's inspector would have set it (popups
// closed and their buttons inside them, lists the editor's Init filled, prefabs of the boss lists).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void SetUpModePages(UIManager ui)
	{
		SetUpEndlessPage(ui.EndlessPage);
		SetUpBossBattlePage(ui.BossBattlePage);
		SetUpHalloweenPage(ui.HalloweenPage);
	}

	static void SetUpEndlessPage(EndlessPage page)
	{
		// The reward list, the rank-up effect and the popup open only when the code opens them.
		ModeField<EndlessShowRewardInfor>(page, "_showReward").gameObject.SetActive(false);
		page.UpRankEffect.SetActive(false);
		var popup = page.RewardPopup;
		popup.gameObject.SetActive(false);
		var backup = ModeField<GameObject>(popup, "_backupReward");
		var upRank = ModeField<GameObject>(popup, "_upRank");
		PutUnder(backup, ModeField<Component>(popup, "_btnClaimBackup"));
		PutUnder(upRank, ModeField<Component>(popup, "_btnClaimUpRank"));
		backup.SetActive(false);
		upRank.SetActive(false);
		// The templates head their pools, as the editor's Init puts them there.
		ModeField<List<EndlessRankReward>>(popup, "_lsBox").Add(ModeField<EndlessRankReward>(popup, "_boxReward"));
		ModeField<List<EndlessRankReward>>(page.Bot, "_lsReward").Add(ModeField<EndlessRankReward>(page.Bot, "_reward"));
		var cell = ModeField<EndlessRewardCell>(ModeField<EndlessShowRewardInfor>(page, "_showReward"), "_rewardCell");
		ModeField<List<EndlessRankReward>>(cell, "_lsReward").Add(ModeField<EndlessRankReward>(cell, "_reward"));
	}

	static void SetUpBossBattlePage(BossBattlePage page)
	{
		// Each list builds itself under its own object (it counts as built once that has children),
		// beside the scroll controller that selects the mode; its element prefabs are assets.
		var prefabs = new Dictionary<string, string>
		{
			{ "_bossElement", "BossElement" }, { "_giftGameObject", "Gift" }, { "_coinCurrency", "Coin" }, { "_gemCurrency", "Gem" },
		};
		foreach (var name in new[] { "_contentEasyLoader", "_contentMediumLoader", "_contentHardLoader" })
		{
			var loader = ModeField<BossBattleDataViewLoader>(page, name);
			loader.gameObject.AddComponent<ScrollLevelBossBattleController>();
			foreach (var prefab in prefabs)
			{
				Object.DestroyImmediate(ModeField<GameObject>(loader, prefab.Key));
				SetModeField(loader, prefab.Key, Resources.Load<GameObject>("Prefabs/BossBattle/" + prefab.Value));
			}
		}
	}

	static void SetUpHalloweenPage(HalloweenPage page)
	{
		var buy = ModeField<GameObject>(page, "_buyCandy");
		var infor = ModeField<GameObject>(page, "_inforPopup");
		var freeCandy = ModeField<GameObject>(page, "_freeCandyPopup");
		PutUnder(buy, ModeField<Component>(page, "_btnBuyCandy"), ModeField<Component>(page, "_btnBuyCandies"), ModeField<Component>(page, "_btnExitBuy"));
		PutUnder(infor, ModeField<Component>(page, "_btnExitInfor"));
		PutUnder(freeCandy, ModeField<Component>(page, "_btnClaimFreeCandy"));
		buy.SetActive(false);
		infor.SetActive(false);
		freeCandy.SetActive(false);
		page.exchangePage.gameObject.SetActive(false);

		// The labels of the two buy buttons, which the editor-only Reset collects.
		var buttons = ModeField<List<BtnBuyCandy>>(page, "_lsBtnBuyCandies");
		foreach (var name in new[] { "_btnBuyCandy", "_btnBuyCandies" })
		{
			var button = ModeField<Component>(page, name);
			buttons.Add(new BtnBuyCandy { txtName = ModeChild<Text>(button, "txtName"), txtPrice = ModeChild<Text>(button, "txtPrice") });
		}
		// The play button's open and closed looks.
		var play = ModeField<Component>(page, "_btnPlay").gameObject;
		play.AddComponent<_2dxFX_GrayScale>();
		play.AddComponent<_2dxFX_Shiny_Reflect>();

		// The exchange rows are copied into the scroll view's content, the item counts into the list.
		var exchange = page.exchangePage;
		var scroll = ModeField<ScrollRect>(exchange, "_rewardScroll");
		var content = ModeChild<RectTransform>(scroll, "Content");
		scroll.content = content;
		PutUnder(content.gameObject, ModeField<Component>(exchange, "_reward"));
		PutUnder(ModeField<Transform>(exchange, "_itemList").gameObject, ModeField<Component>(exchange, "_txtItemNumber"));
	}

	static partial void SetUpModes(UIManager ui)
	{
		// The play scene holds every page too, and shows the one the player left the menu on.
		SetUpModePages(ui);
		var popups = ui.PopupPage;
		SetUpEndlessEndgame(ModeField<EndlessEndgamePopup>(popups, "_endlessEndgame"));
		SetUpHalloweenEndgame(ModeField<GameObject>(popups, "_halloweenEndgame"));
		var stages = BossBattleStages(ui.BossBattlePage.BossBattleData);
		SetUpBossBattlePopup(ModeField<BossBattlePopUpController>(popups, "_bossBattleCompletePopup"), stages);
		var over = ModeField<BossBattlePopUpController>(popups, "_bossBattleOverPopup");
		SetUpBossBattlePopup(over, stages);
		// Only the win popup leads on to the next boss.
		Object.DestroyImmediate(ModeField<Component>(over, "_bContinueFightBoss").gameObject);
		SetModeField(over, "_bContinueFightBoss", null);

		// Bosses drop Halloween items from their own prefab.
		var items = Object.FindObjectOfType<ItemPool>();
		Object.DestroyImmediate(ModeField<GameObject>(items, "halloweenItemPrefab"));
		SetModeField(items, "halloweenItemPrefab", Resources.Load<GameObject>("Prefabs/Items/HalloweenItem"));
	}

	static void SetUpEndlessEndgame(EndlessEndgamePopup popup)
	{
		var gameOver = ModeField<GameObject>(popup, "_gameOverPopup");
		var makeSure = ModeField<GameObject>(popup, "_makeSurePopup");
		PutUnder(gameOver, ModeField<Component>(popup, "_btnClaim"));
		PutUnder(makeSure, ModeField<Component>(popup, "_btnYes"), ModeField<Component>(popup, "_btnNo"));
		gameOver.SetActive(false);
		makeSure.SetActive(false);
	}

	static void SetUpHalloweenEndgame(GameObject go)
	{
		var popup = go.GetComponent<HalloweenEndgamePopup>();
		// Its item row is its own template, not another popup's row.
		SetModeField(popup, "_item", ModeChild<PackBonusItem>(ModeField<Transform>(popup, "_itemList"), "_item"));
	}

	/// <summary>
	/// The stage column (a button per stage, its check mark as second child), the focus marker's image
	/// and the gift prefab.
	/// </summary>
	static void SetUpBossBattlePopup(BossBattlePopUpController popup, int stages)
	{
		var left = ModeField<Transform>(popup, "_left");
		for (int i = 0; i < stages; i++)
		{
			var stage = ModeChild<Button>(left, "Stage" + (i + 1));
			ModeChild<Text>(stage, "Text");
			ModeChild<Image>(stage, "Check");
		}
		ModeField<RectTransform>(popup, "_iFocusTrans").gameObject.AddComponent<Image>();
		Object.DestroyImmediate(ModeField<GameObject>(popup, "_giftPrefab"));
		SetModeField(popup, "_giftPrefab", Resources.Load<GameObject>("Prefabs/BossBattle/Gift"));
	}

	static int BossBattleStages(BossBattleData data)
	{
		return Mathf.Max(data.BossesInfoEasyMode.BossesInfoEasyMode.Count,
			Mathf.Max(data.BossesInfoMediumMode.BossesInfoMediumMode.Count, data.BossesInfoHardMode.BossesInfoHardMode.Count));
	}

	/// <summary>A serialized field of a scene object, by name (they are private, as the inspector sets them).</summary>
	static T ModeField<T>(object owner, string name)
	{
		return (T)ModeFieldInfo(owner, name).GetValue(owner);
	}

	static void SetModeField(object owner, string name, object value)
	{
		ModeFieldInfo(owner, name).SetValue(owner, value);
	}

	static FieldInfo ModeFieldInfo(object owner, string name)
	{
		for (var type = owner.GetType(); type != null; type = type.BaseType)
		{
			var field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (field != null)
				return field;
		}
		throw new System.ArgumentException("no field " + name + " in " + owner.GetType().Name);
	}

	/// <summary>A new child of that name holding a T.</summary>
	static T ModeChild<T>(Component parent, string name) where T : Component
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return typeof(T) == typeof(RectTransform) ? (T)(Component)child.transform : child.AddComponent<T>();
	}

	/// <summary>Moves the objects under the popup or list that holds them in the scene.</summary>
	static void PutUnder(GameObject parent, params Component[] children)
	{
		foreach (var child in children)
			child.transform.SetParent(parent.transform, false);
	}
}
