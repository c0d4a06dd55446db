/*
 * Controls the menu and game pages of a scene. It hides every page on Awake. On Start it rebuilds
 * the page stack from the names UIManagerStatic kept across the scene load, runs a pending load
 * action once, and shows the top page or HomePage. Static members carry state between scenes,
 * while the page fields are scene objects listed in ListPageBase so they can be found by name.
 * Starting a game closes all pages and shows GamePage without its boss bar, either at once on the
 * event or deferred through ActionLoadPage.
 */
using System;
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using Random = UnityEngine.Random;

public class UIManager : MonoBehaviour
{
	private static UIManager _instance;
	
	public static bool IsLockClick = false;
	/// <summary>
	/// Static, so it outlives a scene load. The next UIManager runs it in Start, after the page
	/// stack has been rebuilt, and then clears it, so it runs once.
	/// </summary>
	public static Action ActionLoadPage;
	public static ShopClose ShopClose;

	[UnityEngine.Header("PAGES")]
	public HomePage HomePage;
	public GamePage GamePage;
	public SelectLevelPage SelectLevelPage;
	public PopupPage PopupPage;
	public CoinShopPage CoinShopPage;
	public AchievementPage AchievementPage;
	public MissionPage MissionPage;
	public SettingPopup SettingPopup;
	public ShopPage ShopPage;
	public SpinPage SpinPage;
	public DailyRewardPage DailyRewardPage;
	public StartPage StartPage;
	public SelectLevelBossPage SelectLevelBossPage;
	public PopupAnnounce Announce;
	public SpecialPage SpecialPage;
	public ModePopup InfomationModePopup;
	public LPPage LPPage;
	public TreasurePage TreasurePage;
	public EquipmentPage EquipmentPage;
	public BossBattlePage BossBattlePage;
	public HalloweenPage HalloweenPage;
	public EndlessPage EndlessPage;
	public CommingSoon1Page CommingSoon1Page;
	public CommingSoon2Page CommingSoon2Page;
	public PackPopup PackPopup;
	public ProfilePage ProfilePage;

	public List<PageBase> ListPageBase;
	
	[UnityEngine.Header("BAR CONTROLLER")]
	public TopBarController TopBarController;
	public BottomBarController BottomControler;

	public bool IsUIScene;
	
	/// <summary>
	/// The instance is cached on first use. Because Unity objects compare equal to null once
	/// destroyed, FindObjectOfType runs again after a scene change and finds the new one.
	/// </summary>
	public static UIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<UIManager>();
			}

			return _instance;
		}
	}

	private void Awake()
	{
		// CloseAllPage hides each entry, and the static page stack finds pages here by GameObject
		// name; null slots are skipped in both.
		ListPageBase = new List<PageBase>
		{
			HomePage,
			GamePage,
			SelectLevelPage,
			PopupPage,
			CoinShopPage,
			AchievementPage,
			MissionPage,
			SettingPopup,
			ShopPage,
			SpinPage,
			DailyRewardPage,
			StartPage,
			SelectLevelBossPage,
			Announce,
			SpecialPage,
			InfomationModePopup,
			LPPage,
			TreasurePage,
			EquipmentPage,
			BossBattlePage,
			HalloweenPage,
			EndlessPage,
			CommingSoon1Page,
			CommingSoon2Page,
			PackPopup,
			ProfilePage
		};
		
		// Paired with the removal in OnDestroy, so a destroyed manager is not called on the next
		// game start.
		EventDispatcher.AddListener<GameEvent.OnStartGame>(OnStartGame);
		CloseAllPage();
	}
	
	private void OnDestroy()
	{
		EventDispatcher.RemoveListener<GameEvent.OnStartGame>(OnStartGame);
	}

	/// <summary>
	/// Static, so the daily-reward check in Start runs only on the first menu-scene Start in a run
	/// of the app.
	/// </summary>
	private static bool _isFirstTimeOpen = true;
	
	public void CheckNoticeAllPage()
	{
		SpinPage.ShowNotifi();
		TreasurePage.CheckShowNotifi();
		HomePage.NotifiDaily.SetActive(MonoService<GameData>.Instance.DailyRewardInfor.CheckCurDay());
		MissionPage.CheckNotice();
		AchievementPage.CheckNotice();
	}
	
	private void Start ()
	{
		TopBarController.gameObject.SetActive(true);
		BottomControler.gameObject.SetActive(true);
		
		// Runs before ActionLoadPage, so the action sees this scene's pages in the stack.
		UIManagerStatic.UpdateStackWhenBackUiScene();
		if (ActionLoadPage != null)
		{
			ActionLoadPage();
			ActionLoadPage = null;
		}
		
		if (IsUIScene && _isFirstTimeOpen)
		{
			// While today's reward is still due, HomePage and DailyRewardPage open and the VIP
			// counters update before the VIP daily popup is asked to show.
			if (MonoService<GameData>.Instance.DailyRewardInfor.CheckCurDay())
			{
				HomePage.ShowPage();
				DailyRewardPage.ShowPage();
				HalloweenPage.isGetFreeCandy = true;
				MonoService<GameData>.Instance.VipController.GetDayCount();
				MonoService<GameData>.Instance.VipController.CheckOutDate();
				HomePage.VipPopup.ShowDailyReward();
			}
			
			_isFirstTimeOpen = false;
		}

		// A page saved on the stack is reopened; an empty stack falls back to HomePage.
		if (UIManagerStatic.PageStack != null && UIManagerStatic.PageStack.Count > 0)
		{
			UIManagerStatic.PageStack.Peek().ShowPageWhenOpenUIScene();
		}
		else if (HomePage &&
		         (UIManagerStatic.PageStack == null || UIManagerStatic.PageStack.Count == 0))
		{
			HomePage.ShowPage();
		}
		else if (SelectLevelPage._assign && StartPage)
		{
			if (UIManagerStatic.PageStack.Count > 0 && UIManagerStatic.PageStack.Peek().Equals(StartPage))
			{
				var popPage = UIManagerStatic.PageStack.Pop();
				popPage.ShowPageWhenOpenUIScene();
				popPage.HidePageNonAction();
				UIManagerStatic.PageStack.Peek().ShowPageWhenOpenUIScene();
			}
		}

		// Notice badges refresh only when HomePage ended up active in the menu scene.
		if(HomePage && HomePage.gameObject.activeInHierarchy && IsUIScene)
			CheckNoticeAllPage();
		
		SoundController.PlayBackgroundSound(SoundController.Instance.Menu, true);
	}
	
	public void CloseAllPage()
	{
		for (int i = 0; i < ListPageBase.Count; i++)
		{
			if (ListPageBase[i])
				ListPageBase[i].gameObject.SetActive(false);
		}
		Debug.Log("Hide all page");
	}
	
	private void ShowEquipmentPageInSelect()
	{
		CloseAllPage();
		
		if (TopBarController)
			TopBarController.gameObject.SetActive(true);
		
		Debug.LogWarning("Changed ShopPage to EquipmentPage");
		EquipmentPage.ShowPage();
	}
	
	private void ShowShopInMain()
	{
		CloseAllPage();
		
		if (TopBarController)
			TopBarController.gameObject.SetActive(true);
		Debug.LogWarning("Changed ShopPage to EquipmentPage");
		EquipmentPage.ShowPage();
	}

	public void ShowEquipmentPage()
	{
		
		SoundController.PlayBackgroundSound(SoundController.Instance.Menu, true);
		Service<GamePlayState>.Instance.IsTry = false;
		// Level and Main both close every page and open EquipmentPage with the top bar on; any
		// other value does nothing.
		switch (ShopClose)
		{
			case ShopClose.Level:
				ShowEquipmentPageInSelect();
				break;
			case ShopClose.Main:
				ShowShopInMain();
				break;
		}
	}

	public static void OpenScene()
	{
		// Nothing in this class clears it.
		IsLockClick = true;
	}

	public void OnStartGame()
	{
		Instance.CloseAllPage();
		Instance.GamePage.ShowPage();
		Instance.GamePage.BossHpBar.gameObject.SetActive(false);
	}

	public static void OpenGameScene()
	{
		Debug.Log("set load page");
		// Deferred: the next UIManager runs this in Start, once that scene's pages exist. It takes
		// the same steps as OnStartGame.
		ActionLoadPage = () =>
		{
			Instance.CloseAllPage();
			Instance.GamePage.ShowPage();
			Instance.GamePage.BossHpBar.gameObject.SetActive(false);
		};
	}
}
