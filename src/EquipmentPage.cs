/*
 * Drives an equipment screen with drone, ship and card tabs. It lists items from GameData and lets
 * the player select, equip, upgrade or test-fly them. A tab change sets the static
 * TypeItemSelected, whose setter seeds OldIndexItemSelect. LoadDataCardFromInventory then builds,
 * sorts and shows the list and picks an item to display, and ShowInfo handles clicks. TypeShop
 * switches between normal browsing and an upgrade mode in which clicks add ingredients instead of
 * selecting, and several buttons act differently per mode. Selection state is kept in static
 * fields shared by every instance.
 */
using Sydelio;
using Sydelio.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentPage : PageBase
{

    /// <summary>
    /// new EquipmentType() is the enum's zero value, so the page starts with whichever type has
    /// value 0 until a tab is chosen.
    /// </summary>
    private static EquipmentType _typeItemSelected = new EquipmentType();

    public static EquipmentType TypeItemSelected
    {
        get { return EquipmentPage._typeItemSelected; }
        // Resets OldIndexItemSelect for the new type: -1 for cards, the equipped drone index
        // clamped to at least 0, or the equipped ship index unclamped. Any other type leaves it
        // unchanged, and the change flag is always raised. Example: an IndexDrone of -1 gives 0,
        // so ShowEquipOrFirstItem later shows the first drone.
        set
        {
            EquipmentPage._typeItemSelected = value;
            switch (EquipmentPage._typeItemSelected)
            {
                case EquipmentType.Card:
                    EquipmentPage.OldIndexItemSelect = -1;

                    break;
                case EquipmentType.Drone:
                    EquipmentPage.OldIndexItemSelect = MonoService<GameData>.Instance.PlayerInfo.IndexDrone;
                    if (EquipmentPage.OldIndexItemSelect < 0)
                    {
                        EquipmentPage.OldIndexItemSelect = 0;
                    }
                    break;
                case EquipmentType.Ship:
                    EquipmentPage.OldIndexItemSelect = MonoService<GameData>.Instance.PlayerInfo.IndexShip;
                    break;
                default:
                    break;
            }
            EquipmentPage._isChange = true;
        }
    }

    public static bool IsChange
    {
        get { return EquipmentPage._isChange; }
        set { EquipmentPage._isChange = value; }
    }

    private static bool _isChange;

    /// <summary>
    /// None means normal browsing; Upgrade means clicks feed the upgrade panel. OnEnable and the
    /// back button return it to None.
    /// </summary>
    public static TypeCardPage TypeShop = TypeCardPage.None;
    [Header("Main panel")]
    public MainContentShow MainContent;
    public CardUpgradePanel UpgradePanel;
    public RightPanelShow RightPanel;
    public LeftPanelShow LeftPanel;
    public CardPageUpper PageUpper;
    public BottomPanelCard BottomPanelCard;

    /// <summary>
    /// Last list built by LoadDataCardFromInventory; ShowInfo clears the selection flag on every
    /// entry before marking a new one.
    /// </summary>
    private List<IItemShowable> _dataCache;
    /// <summary>
    /// Item last clicked in normal mode; EquipItem acts on it for cards.
    /// </summary>
    private IItemShowable _mainItemSelect;
    [Header("Card: Type sort")]
    [SerializeField] private TypeSortCard _typeSort;
    [SerializeField] private Text _textType;
    

    #region setup event buttons
    [Header("Buttons Event")]
    [SerializeField] private ButtonAnimation _btaSortType;
    [SerializeField] private ButtonAnimation _btaEquipItem;
    [SerializeField] private ButtonAnimation _btaTryShip;
    [SerializeField] private ButtonAnimation _btaBackPage;
    [SerializeField] private ButtonAnimation _btaUpgrade;

    /// <summary>
    /// The tab lambdas record LastTypeEquipmentPage before switching, so OnEnable and the back
    /// button can reopen the same tab. The numbers 0, 1 and 2 serve both as tab indices and as
    /// EquipmentType values.
    /// </summary>
    private void AssignEventToButton()
    {

        _btaSortType.onClick.AddListener(ButtonChangeTypeSort);
        _btaEquipItem.onClick.AddListener(EquipItem);
        _btaTryShip.onClick.AddListener(TryShip);
        _btaBackPage.onClick.AddListener(HideToBackToPrePage);
        _droneTab.onClick.AddListener(() => {
            LastTypeEquipmentPage = EquipmentType.Drone;
            ButtonChangeTab(0);
        });
        _shipTab.onClick.AddListener(() => {
            LastTypeEquipmentPage = EquipmentType.Ship;
            ButtonChangeTab(1);
        });
        _cardTab.onClick.AddListener(() => {
            LastTypeEquipmentPage = EquipmentType.Card;
           ButtonChangeTab(2);
        });
    }

    /// <summary>
    /// Lets the upgrade and right panels trigger a list reload, and shows the current sort name
    /// before the base setup runs.
    /// </summary>
    public override void Awake()
    {
        AssignEventToButton();
        UpgradePanel.UpdateInMain = LoadDataCardFromInventory;
        RightPanel.UpdateContentViewInfo = LoadDataCardFromInventory;
        ShowCardSort();
        base.Awake();
    }

    /// <summary>
    /// Enables or disables the ship and drone tabs, dimming them and their labels when off. It
    /// toggles the first child of the main background the opposite way and leaves the card tab
    /// untouched.
    /// </summary>
    public void ShowUperInfomation(bool state)
    {
        if (state)
        {
            _shipTab.GetComponent<Image>().color = Color.white;
            _droneTab.GetComponent<Image>().color = Color.white;

            _shipTab.GetComponentInChildren<Text>().color = Vector4.one;
            _droneTab.GetComponentInChildren<Text>().color = Vector4.one;
            _bgMainContent.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            _shipTab.GetComponent<Image>().color = Color.gray;
            _droneTab.GetComponent<Image>().color = Color.gray;

            _shipTab.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, .2745098f);
            _droneTab.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, .2745098f);
            _bgMainContent.transform.GetChild(0).gameObject.SetActive(true);

        }
        _shipTab.interactable = state;
        _droneTab.interactable = state;
    }

    [Header("Button Change Tab")]
    [SerializeField] private ButtonAnimation _droneTab;
    [SerializeField] private ButtonAnimation _shipTab;
    [SerializeField] private ButtonAnimation _cardTab;
    [SerializeField] private Image _bgMainContent;

    #endregion

    /// <summary>
    /// Each enable drops back to normal mode first, because ButtonChangeTab does nothing while
    /// TypeShop is Upgrade.
    /// </summary>
    private void OnEnable()
    {
        TypeShop = TypeCardPage.None;
        ButtonChangeTab(LastTypeEquipmentPage);
    }

    /// <summary>
    /// Registers ShowInfo as the click handler of every list slot; it runs after each tab change.
    /// </summary>
    private void SetButtonShow()
    {
            MainContent.ScrollBase.SetupShowData(ShowInfo);
    }

    /// <summary>
    /// In normal mode a click clears all flags, marks and stores the item, and refreshes the list,
    /// upper panel and try button. In upgrade mode the stored selection is kept, and the item is
    /// marked only if the upper panel accepts it as an ingredient. Null just clears the upper
    /// panel.
    /// </summary>
    public void ShowInfo(IItemShowable item)
    {
        if (item == null)
        {
            PageUpper.UpdateInformation(null);
            return;
        }

        if (TypeShop == TypeCardPage.None)
        {
            if (_dataCache != null)
            {
                _dataCache.ForEach(i => { i.IsSelected = false; });
            }

            _mainItemSelect = item;
        }

        if (TypeShop == TypeCardPage.None)
        {
            item.IsSelected = true;
            MainContent.UpdateItemInContent();
            PageUpper.UpdateInformation(item);

            BottomPanelCard.CheckTryShip(item);
        }
        else
        {
          item.IsSelected =  PageUpper.AddItemToIngredient(item);
        }
    }

    /// <summary>
    /// TypeShop must change before the reload so the list is built for upgrading: the main card
    /// goes in as the upgrade order and no item is auto-selected.
    /// </summary>
    public void ButtonUpgrade()
    {
        TypeShop = TypeCardPage.Upgrade;
        PageUpper.OpenUpgrade();

        LoadDataCardFromInventory();
    }

    #region button

    public static EquipmentType LastTypeEquipmentPage = EquipmentType.Card;

    /// <summary>
    /// Outside upgrade mode this leaves the page; otherwise it returns to browsing. TypeShop is
    /// reset first so the reload selects an item again and ButtonChangeTab is not blocked.
    /// </summary>
    public override void HideToBackToPrePage()
    {
        if (TypeShop == TypeCardPage.None)
        {
            base.HideToBackToPrePage();
        }
        else
        {

            TypeShop = TypeCardPage.None;

            LoadDataCardFromInventory();
            PageUpper.OpenInfomation();
            MainContent.UpdateItemInContent();
            ButtonChangeTab(LastTypeEquipmentPage);
        }
    }

    public void LoadDataCardFromInventory()
    {
        var mainCard = UpgradePanel.MainItem.Data as CardInfo;
        // The main card's order is passed as orderUpgrade only in Upgrade mode and as orderSelect
        // only in None mode; otherwise, or with no main card, both are -1.
        var orderUpgrade = TypeShop == TypeCardPage.Upgrade && mainCard != null ? mainCard.Order : -1;
        var orderSelect = TypeShop == TypeCardPage.None && mainCard != null ? mainCard.Order : -1;
        if (TypeItemSelected == EquipmentType.Card)
        {
            _dataCache = GameData.Instance.Inventory.GetAllCard(orderUpgrade, orderSelect);
        }
        else if (TypeItemSelected == EquipmentType.Ship)
        {
            _dataCache = GameData.Instance.GetDataShip();
        }
        else
        {
            // Any type other than Card or Ship gets the drone list.
            _dataCache = GameData.Instance.GetDataDrone();
        }

        if (TypeItemSelected == EquipmentType.Card)
        {
            // The primary key follows _typeSort. Ties fall through to a shared order: card type
            // ascending, and within one type star count ascending, then level descending.
            _dataCache.Sort((item1, item2) =>
            {
                var valueOfType = (int)item1.CardType - (int)item2.CardType;
                switch (_typeSort)
                {
                    case TypeSortCard.Level:
                        // Levels compare by length first, longer first, then by descending ordinal
                        // text, so digit strings sort from high to low: "10" against "9" gives -(2
                        // - 1) = -1, placing "10" ahead.
                        var sortItem = string.Compare(item1.LevelShow, item2.LevelShow, StringComparison.Ordinal);
                        if (sortItem != 0)
                        {
                            if (item1.LevelShow.Length != item2.LevelShow.Length)
                            {
                                return -(item1.LevelShow.Length - item2.LevelShow.Length);
                            }
                            return -sortItem;
                        }

                        break;
                    case TypeSortCard.Type:
                        if (valueOfType != 0)
                        {
                            return valueOfType;
                        }
                        break;
                    case TypeSortCard.Rarety:
                        if (item1.NumberStarShow != item2.NumberStarShow)
                        {
                            return item1.NumberStarShow - item2.NumberStarShow;
                        }

                        break;
                }

                if (valueOfType == 0)
                {
                    if (item1.NumberStarShow != item2.NumberStarShow)
                    {
                        return item1.NumberStarShow - item2.NumberStarShow;
                    }

                    if (item1.LevelShow.Length != item2.LevelShow.Length)
                    {
                        return -(item1.LevelShow.Length - item2.LevelShow.Length);
                    }
                    return -string.Compare(item1.LevelShow, item2.LevelShow, StringComparison.Ordinal);
                }


                return valueOfType;
            });
        }

        // The upper panel stays cleared in upgrade mode and for an empty list, since nothing is
        // selected then.
        PageUpper.UpdateInformation(null);

        if (TypeShop != TypeCardPage.Upgrade)
        {
            // The equipped card is inserted after sorting so it leads the list; it is left out in
            // upgrade mode.
            if (TypeItemSelected == EquipmentType.Card && GameData.Instance.PlayerInfo.Card.Index != -1)
                _dataCache.Insert(0, GameData.Instance.PlayerInfo.GetCardInfo);

            ShowEquipOrFirstItem();
        }

        MainContent.UpdateItemFromInventory(_dataCache);
    }

    /// <summary>
    /// Level wraps to the enum's zero value and any other sort advances by one. Upgrade ingredients
    /// are cleared before the reload.
    /// </summary>
    private void ButtonChangeTypeSort()
    {
        _typeSort = (TypeSortCard)(_typeSort == TypeSortCard.Level ? 0 : (int)_typeSort + 1);
        ShowCardSort();
        UpgradePanel.RemoveIngredient();
        LoadDataCardFromInventory();
    }

    private void ShowCardSort()
    {
        _textType.text = _typeSort.ToString();
    }

    /// <summary>
    /// For cards, the chosen inventory card moves into the equipped slot, and a card already
    /// equipped is appended to the inventory as a copy. Appending before RemoveCard keeps
    /// item.Order pointing at the chosen card. A missing selection or an Order of -1 returns before
    /// anything is saved.
    /// </summary>
    private void EquipItem()
    {
        if (TypeItemSelected == EquipmentType.Card)
        {
            var item = _mainItemSelect as CardInfo;
            if (item == null || item.Order == -1)
            {
                return;
            }
            var equippedCard = GameData.Instance.PlayerInfo.Card;
            if (equippedCard.Index != -1)
            {
                GameData.Instance.Inventory.Cards.Add(new PlayerCard(equippedCard));
            }

            equippedCard.Index = GameData.Instance.Inventory.Cards[item.Order].Index;
            equippedCard.CurrentExp = item.CurrentExp;
            equippedCard.Level = item.Level;
            equippedCard.Numeral = item.Numeral;
            equippedCard.IsFavorite = new List<bool>(GameData.Instance.Inventory.Cards[item.Order].IsFavorite);

            GameData.Instance.Inventory.RemoveCard(item.Order);
            UIManager.Instance.ProfilePage.GetAllCard();
            GameData.Instance.SaveInventory();
        }
        else if (TypeItemSelected == EquipmentType.Ship)
        {
            // Ships and drones are equipped by the position of the item last shown, which
            // ShowEquipOrFirstItem keeps in OldIndexItemSelect.
            GameData.Instance.PlayerInfo.IndexShip = OldIndexItemSelect;
        }
        else if (TypeItemSelected == EquipmentType.Drone)
        {
            GameData.Instance.PlayerInfo.IndexDrone = OldIndexItemSelect;
        }

        // AfterLoadData is raised if set; after saving, the list is rebuilt from GameData.
        if (PlayerInfo.AfterLoadData != null)
        {
            PlayerInfo.AfterLoadData();
        }
        Debug.Log("equip item: " + GameData.Instance.PlayerInfo.IndexDrone);
        GameData.Instance.SavePlayerInfo();
        LoadDataCardFromInventory();
    }

    /// <summary>
    /// -2 marks no position yet. The TypeItemSelected setter overwrites it on each tab change, and
    /// ShowEquipOrFirstItem sets it to the OrderInList of the item shown.
    /// </summary>
    public static int OldIndexItemSelect = -2;

    /// <summary>
    /// With -2 or on the card tab it looks for the equipped item; otherwise it takes the entry at
    /// OldIndexItemSelect. If none is found it uses the first entry, and an empty list changes
    /// nothing.
    /// </summary>
    private void ShowEquipOrFirstItem()
    {
        if (_dataCache != null && _dataCache.Count > 0)
        {
            var item = OldIndexItemSelect == -2 || TypeItemSelected == EquipmentType.Card ? _dataCache.Find(x => x.IsEquip) : _dataCache[OldIndexItemSelect];
            ShowInfo(item ?? _dataCache[0]);
            OldIndexItemSelect = (item ?? _dataCache[0]).OrderInList;
        }
    }

    /// <summary>
    /// Ignored in upgrade mode. The type is set before the reload because LoadDataCardFromInventory
    /// branches on it.
    /// </summary>
    public void ButtonChangeTab(int newType)
    {

        if (TypeShop == TypeCardPage.Upgrade)
        {
            return;
        }

        TypeItemSelected = (EquipmentType)newType;
        MainContent.Tab.SelectTab(newType);
        LoadDataCardFromInventory();
        BottomPanelCard.ChangeTab();
        SetButtonShow();
    }

    public void ButtonChangeTab(EquipmentType newType)
    {
        LastTypeEquipmentPage = newType;
        ButtonChangeTab((int)newType);
    }

    /// <summary>
    /// Unless clicks are locked, starts a trial at level 0 in normal mode and loads the gaming
    /// scene. The ship tab flies the shown ship with the equipped drone, and the drone tab the
    /// shown drone with the equipped ship. The card tab sets neither index.
    /// </summary>
    private void TryShip()
    {
        if (UIManager.IsLockClick)
        {
            return;
        }
        int oldValue = OldIndexItemSelect;
        Service<GamePlayState>.Instance.ModePlay = ModePlay.Normal;
        Service<GamePlayState>.Instance.CurrentLevelSelect = 0;
        Service<GamePlayState>.Instance.IsTry = true;
        UIManager.ShopClose = UIManager.Instance.SelectLevelPage.gameObject.activeInHierarchy ? ShopClose.Level : ShopClose.FightHome;
        int drone = GameData.Instance.PlayerInfo.IndexDrone;
        int ship = GameData.Instance.PlayerInfo.IndexShip;

        if (TypeItemSelected == EquipmentType.Ship)
        {
            Service<GamePlayState>.Instance.ItemUse = -1;
            Service<GamePlayState>.Instance.ShipIndex = oldValue;
            Service<GamePlayState>.Instance.DroneIndex = drone;
        }
        else if (TypeItemSelected == EquipmentType.Drone)
        {
            Service<GamePlayState>.Instance.ItemUse = -1;
            Service<GamePlayState>.Instance.ShipIndex = ship;
            Service<GamePlayState>.Instance.DroneIndex = oldValue;
        }

        Service<LoadingController>.Instance.LoadGamingScene();
    }

    #endregion
}
