/*
 * Runs the pre-game screen: the equipped ship, drone and combat power, the selected level's fuel,
 * gold and enemy power, and a row of start-item buttons. Clicking an item toggles a selection
 * frame that moves under that button, and an unusable item opens the buy popup instead. PlayGame
 * checks fuel, and in Normal mode combat power, before LoadGame spends the fuel and loads the
 * gameplay scene. Data loads in Start, again on each later enable, and the ship part also after
 * PlayerInfo.AfterLoadData.
 */
using System;
using DG.Tweening;
using Sydelio;
using UnityEngine;
using UnityEngine.UI;

public class SelectItemStartGameUI : MonoBehaviour
{
    [SerializeField] private PopupBuyItem _buyItem;

    [Header("PLAYER INFO")]
    [SerializeField]
    private Image _ship;
    [SerializeField]
    private Image _droid;
    [SerializeField]
    private Text _playerCp;
    /// <summary>
    /// Index of the start item picked for the run, or -1 for none; LoadGame reads it through
    /// StartPage.ItemPage.ItemSelect.
    /// </summary>
    [SerializeField]
    private int _itemSelect;

    public int ItemSelect
    {
        get { return _itemSelect; }
    }
    [SerializeField]
    private Text _endlessWave;
    [SerializeField]
    private Text _endlessScore;

    [Header("MAP INFO")]
    [SerializeField]
    private Text _level;
    [SerializeField]
    private Text _goldGet;
    [SerializeField]
    private Text _levelCombatPower;
    [SerializeField]
    private GameObject _warning;
    [SerializeField]
    private Text _fuelCost;
    [SerializeField]
    private RectTransform _selectPanel;
    [SerializeField]
    private GameObject _groupReward;
    [SerializeField]
    private Image _imgItemBomb;

    /// <summary>
    /// Stays false until Start has run its own LoadData, so the first OnEnable, which Unity calls
    /// before Start, does not load twice.
    /// </summary>
    private bool _isLoaded = false;
    /// <summary>
    /// Exit action; StartPage.Awake sets it to its HideToBackToPrePage, and it is also passed on to
    /// the buy popup.
    /// </summary>
    public Action BackButton;
    public ButtonUseItem[] Items;
    [SerializeField]
    private ButtonAnimation _btnExit;
    [SerializeField]
    private ButtonAnimation _btnPlay;

    private void OnEnable()
    {
        if (_isLoaded)
        {
            LoadData();
        }
        // Paired with the unsubscribe in OnDisable, so the ship and drone refresh on player data
        // reloads only while this screen is enabled.
        PlayerInfo.AfterLoadData += SetupShipAndDroid;
        _itemSelect = -1;
        _selectPanel.gameObject.SetActive(false);

        GameHelper.SetSizeFollowWidth(_selectPanel.GetComponent<Image>(), 145);
    }

    private void Start()
    {
        // The lambda calls whatever BackButton holds at click time rather than the value it has
        // now.
        _btnExit.onClick.AddListener(() => { BackButton(); });
        _btnPlay.onClick.AddListener(PlayGame);
        LoadData();
        _isLoaded = true;
    }

    /// <summary>
    /// Refreshes the whole screen; LoadDataMap and SetupShipAndDroid both return early when no
    /// level is selected.
    /// </summary>
    public void LoadData()
    {
        LoadDataForButton();
        LoadDataMap();
        SetupShipAndDroid();

        //image bomb
        Card card = GameData.Instance.GetInformationCard();
        // The bomb slot shows the information card's in-game icon when that card is Missiles,
        // otherwise the default bomb sprite from DataConfig.
        _imgItemBomb.sprite = card != null && card.Name == CardType.Missiles ? card.IconInGame : DataConfig.Instance.BombSprite;
        _imgItemBomb.SetNativeSize();
        _itemSelect = -1;

    }

    private float _currentLevelCp;
    private void OnDisable()
    {
        PlayerInfo.AfterLoadData -= SetupShipAndDroid;
    }

    /// <summary>
    /// Binds each slot to the start item of the same index and to the player's count at that index
    /// in NumberItem.
    /// </summary>
    private void LoadDataForButton()
    {
        var data = GameData.Instance.StartItemData;
        for (int i = 0; i < Items.Length; i++)
        {
            if (i < data.Items.Count)
            {
                // Copies the loop index because a for-loop variable is one variable shared by all
                // iterations; lambdas capturing i would all see Items.Length once the loop ends.
                int index = i;
                Items[i].SetData(data.Items[i].Icon, GameData.Instance.PlayerInfo.NumberItem[i], () => LoadBuyItem(data.Items[index], index),
                 SetBoundSelectItem
                , () =>
                   {
                       // Toggles the selection: with _itemSelect -1, clicking usable slot 2 gives
                       // 2 and shows the frame; clicking slot 2 again gives -1 and hides it. The
                       // setBound listener runs first, so the frame is already under this button.
                       bool isSetSelectObjectActive = _itemSelect != index && GameData.Instance.PlayerInfo.CanUseItem(index);
                       _itemSelect = isSetSelectObjectActive ? index : -1;

                       _selectPanel.gameObject.SetActive(isSetSelectObjectActive);

                       // An item the player cannot use is never selected and opens the buy popup,
                       // which also hides this screen.
                       if (!GameData.Instance.PlayerInfo.CanUseItem(index))
                       {

                           LoadBuyItem(data.Items[index], index);
                       }
                   });
                Items[i].gameObject.SetActive(true);
            }
            else
            {
                Items[i].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Fills the map panel for the selected level and play mode; fuel and gold stay 0 in modes that
    /// do not set them, and a 0 shows as empty text.
    /// </summary>
    private void LoadDataMap()
    {
        int level = GamePlayState.Instance.CurrentLevelSelect;
        if (level < 0)
        {
            return;
        }
        var data = LevelService.Instance.GetById(level);
        int fuel = 0;
        int goldGet = 0;
        var mode = GamePlayState.Instance.ModePlay;

        if (mode == ModePlay.Normal)
        {
            fuel = data.FuelCost;

            // Replaying a level below the player's current level pays ReFightCoinReward; the
            // current level pays CoinReward.
            goldGet = level < GameData.Instance.PlayerInfo.CurrentLevel
                 ? data.ReFightCoinReward
                 : data.CoinReward;
        }
        else
        if (mode == ModePlay.Endless)
        {
            fuel = EndlessModeControler.FuelEndless;
        }
        else if (mode == ModePlay.Boss)
        {
            fuel = BossBattleLoader.GetFuelNeed();
        }
        _fuelCost.text = fuel == 0 ? string.Empty : fuel.ToString();
        _goldGet.text = goldGet == 0 ? string.Empty : goldGet.ToString();

        _levelCombatPower.gameObject.SetActive(GamePlayState.Instance.ModePlay == ModePlay.Normal);
        float cp = GameData.Instance.GetPlayerCp();
        bool isEnough = true;
        // Checked through activeInHierarchy, which is false outside Normal mode, so elsewhere
        // isEnough stays true.
        if (_levelCombatPower.gameObject.activeInHierarchy)
        {
            isEnough = cp >= data.CombatPower;

            if (!isEnough)
            {
                _levelCombatPower.transform.DOScale(1.25f, 0.5f).OnComplete(() =>
                {
                    _levelCombatPower.transform.DOScale(1, 0.3f);
                });
            }
            // Counts the shown enemy power up from 0 to the level's CombatPower over one second,
            // printed with no decimals.
            DOTween.To(x => { _levelCombatPower.text = string.Format("ENEMIES POWER: {0:0}", x); }, 0,
             data.CombatPower, 1f);
            _levelCombatPower.color = isEnough ? Color.white : DataConfig.Instance.WarningColor;
        }
        _warning.SetActive(!isEnough && GamePlayState.Instance.ModePlay == ModePlay.Normal);
        _groupReward.SetActive(_levelCombatPower.gameObject.activeInHierarchy);
        _endlessScore.gameObject.SetActive(GamePlayState.Instance.ModePlay == ModePlay.Endless);
        _endlessWave.gameObject.SetActive(GamePlayState.Instance.ModePlay == ModePlay.Endless);
        if (_endlessScore.gameObject.activeInHierarchy)
        {
            _endlessScore.text = "Score: " + GameData.Instance.PlayerInfo.EndlessHighestScore;
            _endlessWave.text = "Wave: " + GameData.Instance.PlayerInfo.EndlessHighestWave;

        }
        // Boss mode always shows level 1; modes outside the three named ones show the LevelManager
        // level under the BOSS label.
        switch (GamePlayState.Instance.ModePlay)
        {
            case ModePlay.Normal: _level.text = "LEVEL   " + LevelManager.GetLevel; break;
            case ModePlay.Endless: _level.text = "ENDLESS"; break;
            case ModePlay.Boss: _level.text = "BOSS   " + 1; break;
            default: _level.text = "BOSS   " + LevelManager.GetLevel; break;

        }
    }

    /// <summary>
    /// Shows the equipped ship and drone icons and combat power and copies the equipped indices
    /// into GamePlayState; an index of -1 or past the upgrade lists clears the ship sprite and
    /// hides the drone image.
    /// </summary>
    private void SetupShipAndDroid()
    {

        // Set player and drone data
        if (GamePlayState.Instance.CurrentLevelSelect < 0)
        {
            return;
        }
        // Set ship
        int shipIndex = GameData.Instance.PlayerInfo.IndexShip;
        int droneIndex = GameData.Instance.PlayerInfo.IndexDrone;

        if (shipIndex != -1 && shipIndex < GameData.Instance.ShipsUpgradeData.Ships.Count)
        {
            var shipData = GameData.Instance.ShipsUpgradeData.Ships[shipIndex];
            _ship.sprite = shipData.Icon;
        }
        else
        {
            _ship.sprite = null;
        }
        _ship.color = _ship.sprite == null ? DataConfig.Instance.AlphaZeroColor : Color.white;

        _ship.SetNativeSize();


        if (droneIndex != -1 && droneIndex < GameData.Instance.DronesUpgradeData.Drones.Count)
        {
            var droneData = GameData.Instance.DronesUpgradeData.Drones[droneIndex];
            _droid.enabled = true;

            _droid.sprite = droneData.Icon;
        }
        else
        {
            _droid.enabled = false;
        }
        _droid.color = _droid.sprite == null ? DataConfig.Instance.AlphaZeroColor : Color.white;

        _droid.SetNativeSize();


        _playerCp.text = string.Format("COMBAT POWER : {0}", GameData.Instance.GetPlayerCp().ToString());
        GamePlayState.Instance.CurPlayerIndex = GameData.Instance.PlayerInfo.IndexShip;
        GamePlayState.Instance.CurDroneIndex = GameData.Instance.PlayerInfo.IndexDrone;
        // Also runs after PlayerInfo.AfterLoadData, so the warning follows upgrades made while
        // this page is open. As in LoadDataMap, only Normal mode has a power warning.
        if (GamePlayState.Instance.ModePlay == ModePlay.Normal)
        {
            float cp = GameData.Instance.GetPlayerCp();
            bool isEnough = cp >= LevelService.Instance.GetById(GamePlayState.Instance.CurrentLevelSelect).CombatPower;
            _levelCombatPower.color = isEnough ? Color.white : DataConfig.Instance.WarningColor;
            _warning.SetActive(!isEnough);
        }
    }

    /// <summary>
    /// Moves the selection frame under the clicked slot, centred, at sibling index 1 so the slot's
    /// first child draws beneath it and later children above it.
    /// </summary>
    private void SetBoundSelectItem(Transform newParent)
    {
        _selectPanel.SetParent(newParent);
        _selectPanel.localPosition = Vector2.zero;
        _selectPanel.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Opens the buy popup for one item in place of this screen and passes BackButton on to it.
    /// </summary>
    public void LoadBuyItem(StartItemInfo data, int index)
    {

        _buyItem.LoadDataBuy(data, index, BackButton);
        gameObject.SetActive(false);
        _buyItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ignored while clicks are locked or when the tapped level is above the player's current
    /// level; otherwise the level page selects it and shows StartPage from its callback.
    /// </summary>
    public void LevelItemClicked(LevelItemUI levelItem)
    {
        if (UIManager.IsLockClick)
            return;
        if (levelItem.Level > GameData.Instance.PlayerInfo.CurrentLevel)
        {
            return;
        }
        SoundController.Instance.RunClickSound();
        UIManager.Instance.SelectLevelPage.
        SetSelect(levelItem, () =>
        {
            UIManager.Instance.StartPage.ShowPage();
        });
    }

    /// <summary>
    /// Outside Boss mode the cost is FuelCost in Normal and FuelEndless in Endless, and Normal also
    /// needs player power at least the level's CombatPower, else the warning opens and nothing
    /// loads. Boss mode invokes the boss page's play action and checks BossBattleLoader's fuel
    /// cost.
    /// </summary>
    public void PlayGame()
    {
        if (UIManager.IsLockClick)
            return;

        SoundController.Instance.RunClickSound();

        if (GamePlayState.Instance.ModePlay != ModePlay.Boss)
        {
            var level = LevelService.Instance.GetById(GamePlayState.Instance.CurrentLevelSelect);

            int fuelNeed = GamePlayState.Instance.ModePlay == ModePlay.Normal ? level.FuelCost
                : GamePlayState.Instance.ModePlay == ModePlay.Endless ? EndlessModeControler.FuelEndless : 10;

            bool checkFuel = GameData.Instance.PlayerInfo.CheckFuel(fuelNeed);
            if (checkFuel)
            {
                bool isLoad = false;
                if (GamePlayState.Instance.ModePlay == ModePlay.Normal)
                {
                    if (level.CombatPower > GameData.Instance.GetPlayerCp())
                    {
                        UIManager.Instance.StartPage.ShowWanring();
                    }
                    else
                    {
                        isLoad = true;
                    }
                }
                else if (GamePlayState.Instance.ModePlay == ModePlay.Endless)
                {
                    isLoad = true;
                }
                if (isLoad)
                {
                    LoadGame(fuelNeed);
                }
            }
            else
            {
                UIManager.Instance.Announce.StartAnnounce("Dont enough fuel", TypeReward.Fuel, true);

            }
        }
        else
        {
            UIManager.Instance.BossBattlePage.PlayGameAction.Invoke();
            GamePlayState.Instance.CurPlayerIndex = GameData.Instance.PlayerInfo.IndexShip;
            GamePlayState.Instance.CurDroneIndex = GameData.Instance.PlayerInfo.IndexDrone;
            GamePlayState.Instance.ItemUse = -2;
            int fuelNeed = BossBattleLoader.GetFuelNeed();
            var checkFuel = GameData.Instance.PlayerInfo.CheckFuel(fuelNeed);
            if (checkFuel)
            {
                LoadGame(fuelNeed);
            }
            else
            {
                UIManager.Instance.Announce.StartAnnounce("Dont enough fuel", TypeReward.Fuel, true);

            }
        }
    }

    /// <summary>
    /// Spends the fuel, records the chosen start item and sets ShipIndex and DroneIndex to -2
    /// before loading the gameplay scene; callers check fuel first with CheckFuel.
    /// </summary>
    public void LoadGame(int fuelUse)
    {
        GameData.Instance.PlayerInfo.UseFuel(fuelUse);
        GamePlayState.Instance.ItemUse = UIManager.Instance.StartPage.ItemPage.ItemSelect;
        GamePlayState.Instance.ShipIndex = -2;
        GamePlayState.Instance.DroneIndex = -2;
        LoadingController.Instance.LoadGamingScene();
    }

    public void ButtonOpenShop(bool isShip)
    {
        if (isShip)
        {
            UIManager.Instance.ShopPage.OpenAircraftShop();
        }
        else
        {
            UIManager.Instance.ShopPage.OpenDroneShop();

        }

        UIManager.Instance.ShopPage.ShowPage();
    }
}
