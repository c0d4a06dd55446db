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
		Field<EndlessShowRewardInfor>(page, "_showReward").gameObject.SetActive(false);
		page.UpRankEffect.SetActive(false);
		var popup = page.RewardPopup;
		popup.gameObject.SetActive(false);
		var backup = Field<GameObject>(popup, "_backupReward");
		var upRank = Field<GameObject>(popup, "_upRank");
		PutUnder(backup, Field<Component>(popup, "_btnClaimBackup"));
		PutUnder(upRank, Field<Component>(popup, "_btnClaimUpRank"));
		backup.SetActive(false);
		upRank.SetActive(false);
		// The templates head their pools, as the editor's Init puts them there.
		Field<List<EndlessRankReward>>(popup, "_lsBox").Add(Field<EndlessRankReward>(popup, "_boxReward"));
		Field<List<EndlessRankReward>>(page.Bot, "_lsReward").Add(Field<EndlessRankReward>(page.Bot, "_reward"));
		var cell = Field<EndlessRewardCell>(Field<EndlessShowRewardInfor>(page, "_showReward"), "_rewardCell");
		Field<List<EndlessRankReward>>(cell, "_lsReward").Add(Field<EndlessRankReward>(cell, "_reward"));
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
			var loader = Field<BossBattleDataViewLoader>(page, name);
			loader.gameObject.AddComponent<ScrollLevelBossBattleController>();
			foreach (var prefab in prefabs)
			{
				Object.DestroyImmediate(Field<GameObject>(loader, prefab.Key));
				SetField(loader, prefab.Key, Resources.Load<GameObject>("Prefabs/BossBattle/" + prefab.Value));
			}
		}
	}

	static void SetUpHalloweenPage(HalloweenPage page)
	{
		var buy = Field<GameObject>(page, "_buyCandy");
		var infor = Field<GameObject>(page, "_inforPopup");
		var freeCandy = Field<GameObject>(page, "_freeCandyPopup");
		PutUnder(buy, Field<Component>(page, "_btnBuyCandy"), Field<Component>(page, "_btnBuyCandies"), Field<Component>(page, "_btnExitBuy"));
		PutUnder(infor, Field<Component>(page, "_btnExitInfor"));
		PutUnder(freeCandy, Field<Component>(page, "_btnClaimFreeCandy"));
		buy.SetActive(false);
		infor.SetActive(false);
		freeCandy.SetActive(false);
		page.exchangePage.gameObject.SetActive(false);

		// The labels of the two buy buttons, which the editor-only Reset collects.
		var buttons = Field<List<BtnBuyCandy>>(page, "_lsBtnBuyCandies");
		foreach (var name in new[] { "_btnBuyCandy", "_btnBuyCandies" })
		{
			var button = Field<Component>(page, name);
			buttons.Add(new BtnBuyCandy { txtName = Child<Text>(button, "txtName"), txtPrice = Child<Text>(button, "txtPrice") });
		}
		// The play button's open and closed looks.
		var play = Field<Component>(page, "_btnPlay").gameObject;
		play.AddComponent<_2dxFX_GrayScale>();
		play.AddComponent<_2dxFX_Shiny_Reflect>();

		// The exchange rows are copied into the scroll view's content, the item counts into the list.
		var exchange = page.exchangePage;
		var scroll = Field<ScrollRect>(exchange, "_rewardScroll");
		var content = Child<RectTransform>(scroll, "Content");
		scroll.content = content;
		PutUnder(content.gameObject, Field<Component>(exchange, "_reward"));
		PutUnder(Field<Transform>(exchange, "_itemList").gameObject, Field<Component>(exchange, "_txtItemNumber"));
	}

	static partial void SetUpModes(UIManager ui)
	{
		// The play scene holds every page too, and shows the one the player left the menu on.
		SetUpModePages(ui);
		var popups = ui.PopupPage;
		SetUpEndlessEndgame(Field<EndlessEndgamePopup>(popups, "_endlessEndgame"));
		SetUpHalloweenEndgame(Field<GameObject>(popups, "_halloweenEndgame"));
		var stages = BossBattleStages(ui.BossBattlePage.BossBattleData);
		SetUpBossBattlePopup(Field<BossBattlePopUpController>(popups, "_bossBattleCompletePopup"), stages);
		var over = Field<BossBattlePopUpController>(popups, "_bossBattleOverPopup");
		SetUpBossBattlePopup(over, stages);
		// Only the win popup leads on to the next boss.
		Object.DestroyImmediate(Field<Component>(over, "_bContinueFightBoss").gameObject);
		SetField(over, "_bContinueFightBoss", null);

		// Bosses drop Halloween items from their own prefab.
		var items = Object.FindObjectOfType<ItemPool>();
		Object.DestroyImmediate(Field<GameObject>(items, "halloweenItemPrefab"));
		SetField(items, "halloweenItemPrefab", Resources.Load<GameObject>("Prefabs/Items/HalloweenItem"));
	}

	static void SetUpEndlessEndgame(EndlessEndgamePopup popup)
	{
		var gameOver = Field<GameObject>(popup, "_gameOverPopup");
		var makeSure = Field<GameObject>(popup, "_makeSurePopup");
		PutUnder(gameOver, Field<Component>(popup, "_btnClaim"));
		PutUnder(makeSure, Field<Component>(popup, "_btnYes"), Field<Component>(popup, "_btnNo"));
		gameOver.SetActive(false);
		makeSure.SetActive(false);
	}

	static void SetUpHalloweenEndgame(GameObject go)
	{
		var popup = go.GetComponent<HalloweenEndgamePopup>();
		// Its item row is its own template, not another popup's row.
		SetField(popup, "_item", Child<PackBonusItem>(Field<Transform>(popup, "_itemList"), "_item"));
	}

	/// <summary>
	/// The stage column (a button per stage, its check mark as second child), the focus marker's image
	/// and the gift prefab.
	/// </summary>
	static void SetUpBossBattlePopup(BossBattlePopUpController popup, int stages)
	{
		var left = Field<Transform>(popup, "_left");
		for (int i = 0; i < stages; i++)
		{
			var stage = Child<Button>(left, "Stage" + (i + 1));
			Child<Text>(stage, "Text");
			Child<Image>(stage, "Check");
		}
		Field<RectTransform>(popup, "_iFocusTrans").gameObject.AddComponent<Image>();
		Object.DestroyImmediate(Field<GameObject>(popup, "_giftPrefab"));
		SetField(popup, "_giftPrefab", Resources.Load<GameObject>("Prefabs/BossBattle/Gift"));
	}

	static int BossBattleStages(BossBattleData data)
	{
		return Mathf.Max(data.BossesInfoEasyMode.BossesInfoEasyMode.Count,
			Mathf.Max(data.BossesInfoMediumMode.BossesInfoMediumMode.Count, data.BossesInfoHardMode.BossesInfoHardMode.Count));
	}

	/// <summary>Moves the objects under the popup or list that holds them in the scene.</summary>
	static void PutUnder(GameObject parent, params Component[] children)
	{
		foreach (var child in children)
			child.transform.SetParent(parent.transform, false);
	}
}
