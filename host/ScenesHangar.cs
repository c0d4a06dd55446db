// The start's part of the scenes for the hangar pages (ships, drones, cards, chests, daily reward,
// spin, missions, achievements, profile, settings, exit; the play scene's UIManager holds these pages
// too): what the missing scenes held beside the blank placeholders, as Unity's inspector would have set it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void SetUpHangar(UIManager ui)
	{
		// The card frames, one per star tier (1 to 5 stars).
		var config = Object.FindObjectOfType<DataConfig>();
		config.BoundCards = Sprites("BoundCard", 5);
		config.BoundIconCards = Sprites("BoundIconCard", 5);
		config.BoundRewardIconCards = Sprites("BoundRewardIconCard", 5);

		// The mission and achievement badges show their count.
		var quest = Object.FindObjectOfType<QuestController>();
		Label("_noticeMission", quest);
		Label("_noticeAchievement", quest);

		// The home panel's Spine skins: one per ship and per drone of the upgrade tables (GameData
		// wakes after the build, so the tables are read here).
		var panel = ui.HomePage.MainPanel;
		panel.ShipSkins = Assets<SkeletonDataAsset>("Ship", Resources.Load<ShipsUpgradeData>("ShipsUpgradeData").Ships.Count);
		panel.DroneSkins = Assets<SkeletonDataAsset>("Drone", Resources.Load<DronesUpgradeData>("DronesUpgradeData").Drones.Count);

		// The daily reward calendar: a grid holding one day cell, which the page copies to 28.
		var days = Child(ui.DailyRewardPage.transform, "Days");
		days.AddComponent<GridLayoutGroup>();
		var day = Child(days.transform, "DayCell");
		Child(day.transform, "Day").AddComponent<Text>();
		Child(day.transform, "Icon").AddComponent<Image>();
		Child(day.transform, "Value").AddComponent<Text>();
		Child(day.transform, "Frame").AddComponent<Image>();
		Child(day.transform, "Claimed");
		SetField(ui.DailyRewardPage, "_prefab", day);

		// The equipment page: its three tabs (drone, ship, card, in EquipmentType order), the grid's
		// tiles (each a button) and their template, the greyed cover of the content behind the
		// upgrade panel, the one equip button that the page and its left panel share, and the try and
		// sort buttons that the bottom panel shows per tab.
		var equipment = ui.EquipmentPage;
		var tabs = equipment.MainContent.Tab;
		tabs.Tabs = new[] { "DroneTab", "ShipTab", "CardTab" }
			.Select(name => Child(tabs.transform, name).AddComponent<TabScript>()).ToArray();
		var scroll = equipment.MainContent.ScrollBase;
		var grid = (Transform)Field<object>(scroll, "_mainScroll");
		var template = Child(scroll.transform, "Tile");
		template.AddComponent<ButtonAnimation>();
		SetField(scroll, "_mainItem", template.AddComponent<ItemShow>());
		var tiles = (List<ItemShow>)Field<object>(scroll, "_itemShow");
		for (int i = 0; i < 10; i++)
		{
			var tile = Child(grid, "Item" + i);
			tile.AddComponent<ButtonAnimation>();
			tiles.Add(tile.AddComponent<ItemShow>());
		}
		Child(((Image)Field<object>(equipment, "_bgMainContent")).transform, "Cover");
		SetField(equipment.LeftPanel, "_btaEquip", Field<object>(equipment, "_btaEquipItem"));
		equipment.BottomPanelCard.Try = ((Button)Field<object>(equipment, "_btaTryShip")).gameObject;
		equipment.BottomPanelCard.Type = ((Button)Field<object>(equipment, "_btaSortType")).gameObject;

		// The card upgrade panel: five ingredient slots (each with its particle effect), the empty
		// slot's look (a one-star blank card).
		var upgrade = equipment.UpgradePanel;
		upgrade.IngredienItemShows = new ItemShow[5];
		var effects = new ParticleSystem[5];
		for (int i = 0; i < 5; i++)
		{
			upgrade.IngredienItemShows[i] = Child(upgrade.transform, "Ingredient" + i).AddComponent<ItemShow>();
			effects[i] = Child(upgrade.transform, "Efx" + i).AddComponent<ParticleSystem>();
		}
		SetField(upgrade, "_efx", effects);
		upgrade.cardDefault.Star = StarType.Common;
		upgrade.gameObject.SetActive(false);

		// The chest page: a cell per chest type, five face-down cards (each flipped by the button on
		// its back), the opened chest's Spine animation under the opened panel firing the open event,
		// and the preview strip with an icon for every card.
		var treasure = ui.TreasurePage;
		for (int i = 0; i < treasure.arrCell.Length; i++)
		{
			var cell = Child(treasure.transform, "Cell" + i).AddComponent<TreasureCell>();
			SetField(cell, "_id", i);
			treasure.arrCell[i] = cell;
		}
		for (int i = 0; i < treasure.arrEarnedCard.Length; i++)
		{
			var card = Child(treasure.earnedCardSet.transform, "Card" + i).AddComponent<EarnedCard>();
			((Button)Field<object>(card, "_btnFlip")).transform.SetParent(card.backSide.transform, false);
		}
		treasure.openedPanel.SetActive(false);
		treasure.openedEffect.SetActive(false);
		treasure.OpeningEffect.SetActive(false);
		treasure.BtnClaim.gameObject.SetActive(false);
		treasure.openedIcon.transform.SetParent(treasure.openedPanel.transform, false);
		SetField(treasure.openedIcon, "_animationName", "open");
		SetField(treasure.openedIcon.gameObject.AddComponent<OpenTreasureEvent>(), "_eventOpen", "open_box");
		var strip = treasure.showRewards;
		var icons = (List<TreasureRewardIcon>)Field<object>(strip, "_lsRewardIcon");
		var rewards = (List<GameObject>)Field<object>(strip, "_lsReward");
		for (int i = 0; i < Resources.Load<CardData>("CardData").Cards.Count; i++)
		{
			var icon = Child(strip.transform, "Reward" + i).AddComponent<TreasureRewardIcon>();
			icons.Add(icon);
			rewards.Add(icon.gameObject);
		}

		// The profile page: three favourite card slots, and the change popup's lists of avatar or
		// ship cells and of card cells.
		var profile = ui.ProfilePage;
		for (int i = 0; i < 3; i++)
		{
			var slot = Child(profile.transform, "Card" + i).AddComponent<ProfileCard>();
			SetField(slot, "_id", i);
			profile.LsCard.Add(slot);
		}
		var popup = profile.ChangePopup;
		var items = (List<ProfileChangeItem>)Field<object>(popup, "_lsItem");
		var cards = (List<ProfileCardForChoose>)Field<object>(popup, "_lsCard");
		for (int i = 0; i < 8; i++)
		{
			items.Add(Child(((Transform)Field<object>(popup, "_shipAndAvatar")), "Item" + i).AddComponent<ProfileChangeItem>());
			cards.Add(Child(((Transform)Field<object>(popup, "_cards")), "Card" + i).AddComponent<ProfileCardForChoose>());
		}
		popup.gameObject.SetActive(false);

		// The exit panel, hidden until the back key, holds its two buttons; the home page takes the
		// device's back key.
		var home = ui.HomePage;
		home.ExitPanel.SetActive(false);
		((Button)Field<object>(home, "_btaExitGame")).transform.SetParent(home.ExitPanel.transform, false);
		((Button)Field<object>(home, "_btaDontExitGame")).transform.SetParent(home.ExitPanel.transform, false);
		home.UseBack = true;
		home.gameObject.AddComponent<BackButtonEvent>();

		// The home page's tutorial: two steps shown one after the other once its show animation
		// ends, each closed by a tap.
		Root<TutorialController>();
		home._assign = home.gameObject.AddComponent<AssignTutorial>();
		foreach (var name in new[] { "TutorialWelcome", "TutorialPlay" })
		{
			var step = Child(home.transform, name);
			step.AddComponent<Button>().onClick.AddListener(() => TutorialController.Instance.FinishTutorial());
			step.SetActive(false);
			home._assign.TutorialsInPage.Add(step);
		}

		// The information popup's three tabs and their contents.
		var info = ui.InfomationModePopup;
		info.ItemTabs = new Image[3];
		info.ItemContents = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			info.ItemTabs[i] = Child(info.transform, "Tab" + i).AddComponent<Image>();
			info.ItemTabs[i].sprite = new Sprite { name = "Tab" + i };
			info.ItemContents[i] = Child(info.transform, "Content" + i);
		}
	}

	/// <summary>A label child on the object that the named field holds.</summary>
	static void Label(string field, object owner)
	{
		var go = Field<GameObject>(owner, field);
		if (go.GetComponentInChildren<Text>(true) == null)
			Child(go.transform, "Text").AddComponent<Text>();
	}

	static T[] Assets<T>(string name, int count) where T : ScriptableObject
	{
		var assets = new T[count];
		for (int i = 0; i < count; i++)
		{
			assets[i] = ScriptableObject.CreateInstance<T>();
			assets[i].name = name + (i + 1);
		}
		return assets;
	}

	static Sprite[] Sprites(string name, int count)
	{
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = new Sprite { name = name + (i + 1) };
		return sprites;
	}
}
