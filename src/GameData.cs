/*
 * Central game-data service. On awake it loads configuration assets from Resources, builds the
 * player's runtime state objects, restores saved progress and refreshes card values when the app
 * version changes. Gameplay and UI code read ship, drone, card and rank values through its
 * methods, and spend currency or watch videos to upgrade equipment. The configuration lists are
 * indexed in parallel with the progress lists in CurrentAircraftData, so index i means the same
 * ship or drone in both. Saving happens on pause and through explicit calls, and resuming after a
 * save reloads part of the state.
 */
using Sydelio.Common;
using Sydelio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class GameData : MonoService<GameData>
{
    #region Static members

    /// <summary>
    /// Static and shared, holding "None" until something assigns it.
    /// </summary>
    public static string Region = "None";

    #endregion

    #region Field

    /// <summary>
    /// PlayerPrefs key under which the app version of the last launch is stored and compared in
    /// CheckVersion.
    /// </summary>
    private const string PreviousVersion = "PreviousVersion";

    #endregion

    #region Property
    /// <summary>
    /// Setting the same value again does nothing. A change is written at once to PlayerPrefs as 1
    /// or 0 under "IsRemoveAds", which LoadData reads back.
    /// </summary>
    public static bool IsRemoveAds
    {
        get { return _isRemoveAds; }
        set
        {
            if (_isRemoveAds == value) return;
            _isRemoveAds = value;
            PlayerPrefs.SetInt("IsRemoveAds", _isRemoveAds ? 1 : 0);
        }
    }

    private static bool _isRemoveAds;

    [HideInInspector]
    public bool isAddTreasure;
    #endregion

    /// <summary>
    /// Configuration assets, assigned in OnAwake from Resources. Each one stays null if its asset
    /// is missing.
    /// </summary>
    public EnemiesData EnemiesData;
    public ItemsData ItemsData;

    public ShipsUpgradeData ShipsUpgradeData;
    public DronesUpgradeData DronesUpgradeData;

    public ShopCoinData ShopCoinData;
    public StartItemData StartItemData;
    public DailyRewardData DailyRewardData;
    public SpinData SpinData;
    public ImageData ImageData;
    public SpecialPackageData SpecialData;
    public RankData RankData;
    public CardData CardData;
    public TreasureData TreasureData;
    public HalloweenData HalloweenData;
    public PacksItemData PacksItemData;
    /// <summary>
    /// Runtime player state, created fresh in OnAwake and then filled from saved data by LoadData.
    /// </summary>
    public AircraftData CurrentAircraftData;
    public PlayerInfo PlayerInfo;
    public Inventory Inventory;
    public UserDailyRewardInfor DailyRewardInfor;
    public BackupData BackupData;
    public BossInfoData BossInfoData;
    public EndlessData EndlessData;
    public PackData PackData;
    public AvatarData AvatarData;
    public VipController VipController;

    /// <summary>
    /// Private, so other code cannot construct the service with new.
    /// </summary>
    private GameData() { }

    /// <summary>
    /// Order matters here. Assets load first because AircraftData is sized from the ship and drone
    /// counts. CheckVersion runs after LoadData because it rewrites the loaded card values.
    /// </summary>
    public override void OnAwake()
    {
        EnemiesData = Resources.Load<EnemiesData>("EnemiesData");
        ItemsData = Resources.Load<ItemsData>("ItemsData");
        ShipsUpgradeData = Resources.Load<ShipsUpgradeData>("ShipsUpgradeData");
        DronesUpgradeData = Resources.Load<DronesUpgradeData>("DronesUpgradeData");
        ShopCoinData = Resources.Load<ShopCoinData>("ShopCoinData");
        StartItemData = Resources.Load<StartItemData>("StartItemData");
        DailyRewardData = Resources.Load<DailyRewardData>("DailyRewardData");
        SpinData = Resources.Load<SpinData>("SpinData");
        ImageData = Resources.Load<ImageData>("ImageData");
        SpecialData = Resources.Load<SpecialPackageData>("SpecialPackages");
        RankData = Resources.Load<RankData>("RankData");
        CardData = Resources.Load<CardData>("CardData");
        TreasureData = Resources.Load<TreasureData>("TreasureData");
        HalloweenData = Resources.Load<HalloweenData>("HalloweenData");
        PacksItemData = Resources.Load<PacksItemData>("PacksItemData");
        BossInfoData = Resources.Load<BossInfoData>("BossData");
        EndlessData = Resources.Load<EndlessData>("EndlessData");
        PackData = Resources.Load<PackData>("PackData");
        AvatarData = Resources.Load<AvatarData>("AvatarData");

        // Sized from the configured ship and drone counts, so progress entries can be indexed
        // alongside the configuration lists.
        CurrentAircraftData = new AircraftData(ShipsUpgradeData.Ships.Count, DronesUpgradeData.Drones.Count);
        PlayerInfo = new PlayerInfo();
        Inventory = new Inventory();
        DailyRewardInfor = new UserDailyRewardInfor();
        BackupData = new BackupData();
        VipController = new VipController();

        LoadData();
        BackupData.AddCurrency();
        _timer = System.DateTime.Now.TimeOfDay;
        CheckVersion();
    }

    private void Start()
    {
        MonoService<UnityIap>.Instance.Preload();
    }

    /// <summary>
    /// Pausing saves ships, drones and player info and sets _isSaved. Resuming after such a save
    /// reloads state through CurrentLoad. A resume that arrives before any save falls into the else
    /// branch and saves instead.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (!isPause && _isSaved)
            LoadAds(CurrentLoad);
        else
        {
            SavePlayerInfo();
            _isSaved = true;
        }
    }

    public int GetIndexStrongestShip()
    {
        ShipUpgradeData strongestAircraft = GetStrongestAircraft();
        return ShipsUpgradeData.GetIndex(strongestAircraft.Name);
    }

    [ContextMenu("Get rank")]
    public RankInfo GetRankInfo()
    {
        return RankData.Infos[GetRankIndex()];
    }

    /// <summary>
    /// Infos are read as ascending LP thresholds, where entry i-1 applies from its Lp up to, but
    /// not including, the Lp of entry i. With thresholds 0, 100 and 300, an LP of 150 matches at i
    /// = 2 and returns 1. An LP of 300 or more matches no bracket and returns the last index, 2.
    /// </summary>
    public int GetRankIndex()
    {
        int currentLP = PlayerInfo.CurrentLp;
        for (int i = 1; i < RankData.Infos.Count; ++i)
        {
            if (RankData.Infos[i - 1].Lp <= currentLP && currentLP < RankData.Infos[i].Lp)
                return i - 1;
        }

        return RankData.Infos.Count - 1;
    }

    /// <summary>
    /// Uses the same bracket search as GetRankIndex but returns the rank above the player's. It
    /// returns null once LP reaches the last threshold, so callers must handle the top rank.
    /// </summary>
    public RankInfo GetNextRank()
    {
        int currentLP = PlayerInfo.CurrentLp;
        for (int i = 1; i < RankData.Infos.Count; ++i)
        {
            if (RankData.Infos[i - 1].Lp <= currentLP && currentLP < RankData.Infos[i].Lp)
                return RankData.Infos[i];
        }
        return null;
    }

    [ContextMenu("Load data")]
    void LoadData()
    {
        Debug.Log("Start load data");

        if (MonoService<CountDownController>.Instance)
            MonoService<CountDownController>.Instance.CountDownFuel.LoadData();

        CurrentAircraftData.LoadDrone();
        CurrentAircraftData.LoadShips();

        // Clamps saved levels to the configured maximum, so later Levels[level - 1] lookups stay
        // in range. For example, a saved drone level of 12 with 10 configured levels becomes 10.
        for (int i = 0; i < CurrentAircraftData.Drones.Count; i++)
        {
            CurrentAircraftData.Drones[i].Level = (CurrentAircraftData.Drones[i].Level > DronesUpgradeData.Drones[i].Levels.Count) ? DronesUpgradeData.Drones[i].Levels.Count : CurrentAircraftData.Drones[i].Level;
        }
        for (int i = 0; i < CurrentAircraftData.Ships.Count; i++)
        {
            CurrentAircraftData.Ships[i].Level = (CurrentAircraftData.Ships[i].Level > ShipsUpgradeData.Ships[i].Levels.Count) ? ShipsUpgradeData.Ships[i].Levels.Count : CurrentAircraftData.Ships[i].Level;
        }

        PlayerInfo.LoadData();

        DailyRewardInfor.LoadData();

        // Assigned to the backing field rather than the property, so loading does not write the
        // value back to PlayerPrefs.
        _isRemoveAds = PlayerPrefs.GetInt("IsRemoveAds") == 1;
        Inventory.LoadData();
        BackupData.LoadData();
        VipController.LoadData();
    }


    /// <summary>
    /// Lighter reload used on resume, covering daily rewards, countdown, player info and inventory
    /// only. Ship and drone progress, backup, VIP and the ad flag keep their in-memory values.
    /// Unlike LoadData, this method expects CountDownController to exist.
    /// </summary>
    public void CurrentLoad()
    {
        DailyRewardInfor.LoadData();
        MonoService<CountDownController>.Instance.LoadData();
        PlayerInfo.LoadData();
        Inventory.LoadData();
    }

    [ContextMenu("Use fuek")]
    public void UseFuels()
    {
        PlayerInfo.UseFuel(1);
    }

    [ContextMenu("SavePlayerInfo")]
    public void SavePlayerInfo()
    {
        CurrentAircraftData.SaveDrone();
        CurrentAircraftData.SaveShip();
        PlayerInfo.SaveData();
    }

    [ContextMenu("Save inventory")]
    public void SaveInventory()
    {
        Inventory.SaveData();
    }

    [ContextMenu("Load inventory")]
    public void LoadInventory()
    {
        Inventory.LoadData();
    }

    [ContextMenu("Load more inventory")]
    public void AddMoreInventory()
    {
        // Appends every current card again, doubling the count.
        Inventory.Cards.AddRange(Inventory.Cards);
    }

    [ContextMenu("Load item")]
    public void LoadInventoryItem()
    {
        Inventory.GetAllCard(-1, -1);
    }

    [ContextMenu("AddRandomRangeToInventory")]
    public void AddRandomRangeToInventory()
    {
        // Replaces each card's Numeral with three random values, the j-th drawn between j - 0.5
        // and j + 0.5. For example, the second value falls between 0.5 and 1.5.
        for (int i = 0; i < Inventory.Cards.Count; i++)
        {
            Inventory.Cards[i].Numeral = new List<float>();
            for (int j = 0; j < 3; j++)
            {
                Inventory.Cards[i].Numeral.Add(UnityEngine.Random.Range(j - .5f, j + .5f));
            }
        }
    }

    /// <summary>
    /// Returns the ratio of level CP to player CP, multiplied by 2 when the level is stronger and
    /// by 1.5 otherwise. Level 300 against player 200 gives 3, and level 100 against player 200
    /// gives 0.75.
    /// </summary>
    public float CalculateHpScale(float levelCp)
    {
        float playerCp = GetPlayerCp();
        return levelCp > playerCp ? levelCp / playerCp * 2 : levelCp / playerCp * 1.5f;
    }

    public float GetPlayerCp()
    {
        int levelShip = CurrentAircraftData.Ships[PlayerInfo.IndexShip].Level;
        ShipUpgradeData shipUpgradeData = ShipsUpgradeData.Ships[PlayerInfo.IndexShip];
        // Level 0 uses the base CombatPower, and level n uses Levels[n - 1], so level 2 reads
        // Levels[1].
        int ship = levelShip == 0 ? shipUpgradeData.CombatPower : shipUpgradeData.Levels[levelShip - 1].CombatPower;

        int drone = 0;
        // The card bonus counts only when the equipped card is a CombatPower card, and it is
        // rounded up, so 12.3 becomes 13.
        int card = Mathf.CeilToInt(GetNumeralCard(CardType.CombatPower, 0));
        // A negative IndexDrone means no drone is equipped, so drone power stays 0.
        if (PlayerInfo.IndexDrone >= 0)
        {
            int levelDrone = CurrentAircraftData.Drones[PlayerInfo.IndexDrone].Level;
            DroneUpgradeData droneUpgradeData = DronesUpgradeData.Drones[PlayerInfo.IndexDrone];
            drone = levelDrone == 0 ? droneUpgradeData.CombatPower : droneUpgradeData.Levels[levelDrone - 1].CombatPower;
        }
        return ship + drone + card;
    }

    [ContextMenu("Test hightest ship")]
    public ShipUpgradeData GetStrongestAircraft()
    {
        ShipUpgradeData strongestAircraft = ShipsUpgradeData.Ships[0];
        int maxValue = 0;

        for (int i = 0; i < CurrentAircraftData.Ships.Count; i++)
        {
            // A level of -1 or below marks a ship that is not owned. Levels above the configured
            // count are also skipped, since Levels[level - 1] would be out of range.
            if (CurrentAircraftData.Ships[i].Level <= -1 || CurrentAircraftData.Ships[i].Level > ShipsUpgradeData.Ships[i].Levels.Count)
                continue;
            if (CurrentAircraftData.Ships[i].Level == 0)
            {
                if (ShipsUpgradeData.Ships[i].CombatPower < maxValue) continue;
                maxValue = ShipsUpgradeData.Ships[i].CombatPower;
                strongestAircraft = ShipsUpgradeData.Ships[i];
                continue;
            }

            if (ShipsUpgradeData.Ships[i].Levels[CurrentAircraftData.Ships[i].Level - 1].CombatPower >= maxValue)
            {
                maxValue = ShipsUpgradeData.Ships[i].Levels[CurrentAircraftData.Ships[i].Level - 1].CombatPower;
                strongestAircraft = ShipsUpgradeData.Ships[i];
            }
        }

        return strongestAircraft;
    }

    public void BackupDataOnline(ref PlayerServerInfo data)
    {
        PlayerInfo.BackupOnline(ref data);
        CurrentAircraftData.BackupDataOnline(ref data);
    }

    public void RestoreDataOnline(PlayerServerInfo data)
    {
        PlayerInfo.RestoreOnline(data);
        CurrentAircraftData.RestoreOnline(data.Ships, data.Drones);
        // After restoring, the shop page is refreshed so its display matches the restored data.
        UIManager.Instance.ShopPage.RepairAfterLoad();
    }

    //-------------------------------------------
    //-------------ADS Video---------------------
    //-------------------------------------------

    private TimeSpan _timer;
    private bool _isSaved;
    private bool _isVideo;
    private bool _watchFirstTime = true;

    /// <summary>
    /// Runs the reload callback first, then clears _isVideo, which DontLoadAds sets.
    /// </summary>
    private void LoadAds(Action afterLoad)
    {
        afterLoad();
        _isVideo = false;
    }

    public void DontLoadAds()
    {
        _isVideo = true;
    }

    [ContextMenu("Get infor card")]
    public Card GetInformationCard()
    {
        // An Index of -1 or below means no card is equipped. Otherwise the method returns the
        // level 0 info for that card.
        if (PlayerInfo.Card.Index <= -1) return null;

        return CardData.GetInfo(PlayerInfo.Card.Index, 0, true);
    }

    public bool IsHaveCard()
    {
        return PlayerInfo.Card.Index >= 0;
    }

    /// <summary>
    /// Clamps index into the Numeral list, so index 5 with 3 values reads the last one. The value
    /// is returned only when the equipped card is of the given type, otherwise 0.
    /// </summary>
    public float GetNumeralCard(CardType type, int index = 0)
    {
        int clampedIndex = index < 0 ? 0 : index >= PlayerInfo.Card.Numeral.Count ? PlayerInfo.Card.Numeral.Count - 1 : index;
        return CheckCardType(type) ? (PlayerInfo.Card.Numeral[clampedIndex]) : 0;
    }

    public float GetPercentCard(CardType type, int index = 0)
    {
        int clampedIndex = index < 0 ? 0 : index >= PlayerInfo.Card.Numeral.Count ? PlayerInfo.Card.Numeral.Count - 1 : index;
        // Turns a percentage into a multiplier, so 20 becomes 1.2. It returns 1, leaving the stat
        // unchanged, when the card type does not match.
        return CheckCardType(type) ? (1 + PlayerInfo.Card.Numeral[clampedIndex] / 100) : 1;
    }

    public bool CheckCardType(CardType type)
    {
        int indexCard = PlayerInfo.Card.Index;
        // The index is range-checked before the card's Name is compared to the requested type, so
        // an unequipped or out-of-range card yields false.
        return indexCard >= 0 && indexCard < CardData.Cards.Count && CardData.Cards[indexCard].Name == type;
    }

    private void CheckVersion()
    {
        // Resets card values once per app version. Whenever the stored version differs from
        // Application.version, including when none was stored yet, the new version is saved first
        // and card numerals are then recomputed.
        string version = PlayerPrefs.GetString(PreviousVersion, string.Empty);
        if (version != Application.version)
        {
            PlayerPrefs.SetString(PreviousVersion, Application.version);
            ResetCardData();
        }
    }

    private void ResetCardData()
    {
        // The equipped card is refreshed only when its config is flagged IsNeedUpdated. Inventory
        // cards are always recomputed from their own index and level.
        if (PlayerInfo.Card.Index != -1 && CardData.Cards[PlayerInfo.Card.Index].IsNeedUpdated)
            PlayerInfo.Card.Numeral = CardData.GetInfo(PlayerInfo.Card.Index, PlayerInfo.Card.Level, true).Numeral;
        if (Inventory.Cards != null)
            for (int i = 0; i < Inventory.Cards.Count; i++)
            {
                Inventory.Cards[i].Numeral = CardData.GetInfo(Inventory.Cards[i].Index, Inventory.Cards[i].Level, true).Numeral;
            }
    }

    /// <summary>
    /// Handle add item for enter playerinfor then save data
    /// </summary>
    public void AddnewItem(TypeReward type, int number, bool isSave = true)
    {
        // Item3, Item5, Item10 and Bomb map to item slots 0 to 3. Unlisted types add nothing but
        // still reach the save below.
        switch (type)
        {
            case TypeReward.Coin:
                PlayerInfo.AddGold(number);
                break;
            case TypeReward.Gem:
                PlayerInfo.AddGem(number);
                break;
            case TypeReward.Fuel:
                PlayerInfo.AddFuel(number);
                break;
            case TypeReward.Item3:
                PlayerInfo.AddItem(0, number);
                break;
            case TypeReward.Item5:
                PlayerInfo.AddItem(1, number);
                break;
            case TypeReward.Item10:
                PlayerInfo.AddItem(2, number);
                break;
            case TypeReward.Ship:
                // Ship rewards carry a 1-based ship number, so 3 buys ship index 2. The purchase's
                // own save is skipped here.
                CurrentAircraftData.BuyShip(number - 1, isSave: false);
                break;
            case TypeReward.Bomb:
                PlayerInfo.AddItem(3, number);
                break;
        }
        
        // Pass isSave false to grant several rewards and save once at the end. Only PlayerInfo is
        // saved here.
        if (isSave)
            PlayerInfo.SaveData();
    }

    /// <summary>
    /// Returns the number of configured levels for a valid order, or -1 with an error log
    /// otherwise. Upgrade passes the result to UpgradeDrone.
    /// </summary>
    private int GetLevelDrone(int order)
    {
        if (order < DronesUpgradeData.Drones.Count && order >= 0)
        {
            return DronesUpgradeData.Drones[order].Levels.Count;
        }

        Debug.LogError("out of order drone: level limid to -1");
        return -1;
    }

    /// <summary>
    /// Ship counterpart of GetLevelDrone, whose result Upgrade passes to UpgradeShip.
    /// </summary>
    private int GetLevelShip(int order)
    {
        if (order < ShipsUpgradeData.Ships.Count && order >= 0)
        {
            return ShipsUpgradeData.Ships[order].Levels.Count;
        }

        Debug.LogError("out of order ship: level limid to -1");
        return -1;
    }

    private bool UpgradeAircraftByCoin(int number)
    {
        return true;
    }

    private bool UpgradeShipByGem(int number)
    {
        return true;
    }

    public bool Upgrade(EquipmentType type, int order, bool isCoin)
    {
        bool isUpgrade = false;
        switch (type)
        {
            case EquipmentType.Drone:
                int currentLevelDrone = CurrentAircraftData.Drones[order].Level;
                // A level of -1 means the drone is not yet owned, so the purchase price applies.
                // Otherwise Levels[currentLevel] holds the cost of the next level, so level 0 pays
                // Levels[0] to reach level 1, whose stats also live at Levels[0]. Callers must not
                // call this at the maximum level, where that index is out of range.
                int price = isCoin ? (currentLevelDrone == -1 ? DronesUpgradeData.Drones[order].CoinPrice : DronesUpgradeData.Drones[order].Levels[currentLevelDrone].Coin) : (currentLevelDrone == -1 ? DronesUpgradeData.Drones[order].GemPrice : DronesUpgradeData.Drones[order].Levels[currentLevelDrone].Gem);
                // The drone is upgraded only when the charge succeeds, and the return value
                // reports whether it did.
                isUpgrade = isCoin ? PlayerInfo.UseGold(price, true) : PlayerInfo.UseGem(price, true);
                if (isUpgrade)
                    CurrentAircraftData.UpgradeDrone(order, GetLevelDrone(order), true);
                return isUpgrade;
            case EquipmentType.Ship:
                int currentLevelShip = CurrentAircraftData.Ships[order].Level;
                // Same pricing rule as the drone branch, applied to ships.
                int priceShip = isCoin ? (currentLevelShip == -1 ? ShipsUpgradeData.Ships[order].CoinPrice : ShipsUpgradeData.Ships[order].Levels[currentLevelShip].Coin) : (currentLevelShip == -1 ? ShipsUpgradeData.Ships[order].GemPrice : ShipsUpgradeData.Ships[order].Levels[currentLevelShip].Gem);

                isUpgrade = isCoin ? PlayerInfo.UseGold(priceShip, true) : PlayerInfo.UseGem(priceShip, true);
                if (isUpgrade)
                    CurrentAircraftData.UpgradeShip(order, GetLevelShip(order), true);
                return isUpgrade;
            default:
                return false;
        }
    }

    public bool WatchVideo(EquipmentType type, int order)
    {
        // Each call counts one watched video. Once the count reaches the configured VideoCount,
        // the item is upgraded and true is returned.
        bool isClear = false;
        switch (type)
        {
            case EquipmentType.Drone:
                CurrentAircraftData.Drones[order].VideoSeen++;
                isClear = CurrentAircraftData.Drones[order].VideoSeen >= DronesUpgradeData.Drones[order].VideoCount;
                if (isClear)
                    CurrentAircraftData.UpgradeDrone(order, GetLevelDrone(order), true);
                return isClear;
            case EquipmentType.Ship:
                CurrentAircraftData.Ships[order].VideoSeen++;
                // Ship video counts are saved immediately, while drone counts are not saved in
                // this method.
                CurrentAircraftData.SaveShip();
                Debug.LogError("Seen ++ = " + CurrentAircraftData.Ships[order].VideoSeen);
                isClear = CurrentAircraftData.Ships[order].VideoSeen >= ShipsUpgradeData.Ships[order].VideoCount;
                if (isClear)
                    CurrentAircraftData.UpgradeShip(order, GetLevelShip(order), true);
                return isClear;
            default:
                return false;
        }
    }

    public List<Tuple<string, Sprite>> CheckShipUnlock()
    {
        return CurrentAircraftData.CheckShipUnlock(PlayerInfo.CurrentLevel);
    }

    public List<Tuple<string, Sprite>> CheckDroneUnlock()
    {
        return CurrentAircraftData.CheckDroneUnlock(PlayerInfo.CurrentLevel);
    }

    public List<IItemShowable> GetDataShip()
    {
        // Builds one display entry per configured ship, combining config data with the player's
        // progress at the same index. Order records that index.
        List<IItemShowable> list = new List<IItemShowable>();
        for (int i = 0; i < ShipsUpgradeData.Ships.Count; i++)
        {
            AircraftDataShow aircraft = ShipsUpgradeData.Ships[i].ToShipData();
            aircraft.Order = i;
            aircraft.IsUnlock = CurrentAircraftData.Ships[i].IsUnlock;
            aircraft.CurrentLevel = CurrentAircraftData.Ships[i].Level;
            aircraft.VideoSeen = CurrentAircraftData.Ships[i].VideoSeen;

            list.Add(aircraft);
        }
        return list;
    }

    public List<IItemShowable> GetDataDrone()
    {
        // Same as GetDataShip, but for drones.
        List<IItemShowable> list = new List<IItemShowable>();
        for (int i = 0; i < DronesUpgradeData.Drones.Count; i++)
        {
            AircraftDataShow aircraft = DronesUpgradeData.Drones[i].ToShipData();
            aircraft.Order = i;
            aircraft.IsUnlock = CurrentAircraftData.Drones[i].IsUnlock;
            aircraft.CurrentLevel = CurrentAircraftData.Drones[i].Level;
            aircraft.VideoSeen = CurrentAircraftData.Drones[i].VideoSeen;

            list.Add(aircraft);
        }
        return list;
    }
}
