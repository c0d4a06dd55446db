/*
 * Holds the player's saved state and keeps it in PlayerPrefs as one JSON string. That state covers
 * currencies, fuel, the chosen ship and drone, item counts, scores, the card, endless data and the
 * profile. LoadData parses the stored JSON into a temporary PlayerInfo and copies it into this
 * instance through SetData, which fills defaults for missing lists and adds countdown fuel. Most
 * methods that change a value call SaveData straight away, and the Gold, Gem and Fuel setters
 * raise GameEvent callbacks. Fuel below MaximumFuel starts the fuel countdown on
 * CountDownController. BackupOnline and RestoreOnline copy a subset of fields to and from
 * PlayerServerInfo.
 */
using System;
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// JsonUtility writes public fields and [SerializeField] private fields, so DebugTest and
/// BoughtIapPacks are saved too, while static members and plain private fields such as _playerData
/// are not.
/// </summary>
[Serializable]
public class PlayerInfo
{
    /// <summary>
    /// Static and unsaved, so one cap is shared by the Fuel event, the clamp in SetData and every
    /// countdown start check.
    /// </summary>
    public static int MaximumFuel = 20;
    /// <summary>
    /// When true, the Use and Check methods report success even without enough stock, but nothing
    /// is deducted in that case.
    /// </summary>
    public bool DebugTest = false;
    [SerializeField] private int _fuel = 20;
    [SerializeField] private int _gold;
    [SerializeField] private int _gem;
    /// <summary>
    /// Invoked once per LoadData, after SetData has applied the stored values and before they are
    /// saved back.
    /// </summary>
    public static Action AfterLoadData;
    [SerializeField] private int _indexShip = 0;
    [SerializeField] private int _indexDrone = -1;
    [SerializeField] private int _currentLevel;
    /// <summary>
    /// Per-item counts whose positions follow GameData.StartItemData.Items when SetData creates the
    /// list.
    /// </summary>
    [SerializeField] private List<int> _numberItem;
    /// <summary>
    /// Indexed by the selected level; FinishLevel pads it with zeros before writing a new best.
    /// </summary>
    [SerializeField] private List<int> _highestScore;
    [SerializeField] private int _endlessHighestScore;
    [SerializeField] private int _endlessHighestWave;
    [SerializeField] private int _currentLP;
    [SerializeField] private int _extraLife;
    [SerializeField] private int _halloweenBestWave;
    [SerializeField] private int _halloweenLastWave;
    /// <summary>
    /// Per-slot flags; SetData seeds five 2s, CheckBonusBuy turns a 2 into 1 and GetFirstTimeBonus
    /// hides the set for a 1.
    /// </summary>
    [SerializeField] private List<int> _bonusBuyCoin;
    [SerializeField] private List<int> _bonusBuyGem;
    [SerializeField] private PlayerCard _card;
    public List<string> BoughtIapPacks;
    [SerializeField] private EndlessInfor _playerEndlessInfor;
    [SerializeField] private PlayerProfile _playerProfile;
    private bool _isAddFuel = false;
    /// <summary>
    /// The PlayerPrefs key for the whole JSON blob; it is not serialized because it is private
    /// without [SerializeField].
    /// </summary>
    private string _playerData = "_playerData";

    /// <summary>
    /// Gives the default state that LoadData applies when nothing is stored yet: zero gold and gem,
    /// full fuel and a card with index -1.
    /// </summary>
    public PlayerInfo()
    {
        _gold = 0;
        _fuel = MaximumFuel;
        _gem = 0;
        Card = new PlayerCard(-1);
        _playerProfile = new PlayerProfile();
    }

    public int Gold
    {
        get { return _gold; }
        // Private, so only this class changes gold; every assignment, including those in SetData
        // and RestoreOnline, raises OnGoldChanged with the new total.
        private set
        {
            _gold = value;
            if (GameEvent.OnGoldChanged != null) GameEvent.OnGoldChanged(_gold);
        }
    }

    public int Gem
    {
        get { return _gem; }
        private set
        {
            _gem = value;
            if (GameEvent.OnGemChanged != null) GameEvent.OnGemChanged(_gem);
        }
    }

    public int Fuel
    {
        get { return _fuel; }
        private set
        {
            _fuel = value;
            // Listeners receive both the current fuel and the cap, so they can show e.g. 15 of 20.
            if (GameEvent.OnFuelChanged != null) GameEvent.OnFuelChanged(_fuel, MaximumFuel);
        }
    }

    public int IndexShip
    {
        get { return _indexShip; }
        set { _indexShip = value; }
    }

    public int IndexDrone
    {
        get { return _indexDrone; }
        set { _indexDrone = value; }
    }

    public int CurrentLevel
    {
        get { return _currentLevel; }
        set { _currentLevel = value; }
    }

    public List<int> NumberItem
    {
        get { return _numberItem; }
        set { _numberItem = value; }
    }

    public List<int> HighestScore
    {
        // Created on first read, so FinishLevel and SetData never see a null list even if the JSON
        // or server data lacked one.
        get { return _highestScore ??= new List<int>(); }
        set { _highestScore = value; }
    }

    public int EndlessHighestScore
    {
        get { return _endlessHighestScore; }
    }

    public int EndlessHighestWave
    {
        get { return _endlessHighestWave; }
    }

    public int CurrentLp
    {
        get { return _currentLP; }
    }

    public int ExtraLife
    {
        get { return _extraLife; }
    }

    public PlayerCard Card
    {
        get { return _card; }
        // Ignores null and copies the incoming values into the existing card, creating one first
        // if none exists, so the stored object is never replaced by the caller's reference.
        set
        {
            if (value == null) return;
            if (_card == null) _card = new PlayerCard(value.Index);
            {
                _card.Index = value.Index;
                _card.Level = value.Level;
                _card.CurrentExp = value.CurrentExp;
                _card.Numeral = value.Numeral;
                _card.IsFavorite = value.IsFavorite;
            }
        }
    }

    public PlayerProfile PlayerProfile
    {
        get { return _playerProfile; }
        // Same copy-in pattern as Card: null is ignored and the four fields are copied into the
        // held profile.
        set
        {
            if (value == null) return;
            if (_playerProfile == null) _playerProfile = new PlayerProfile();
            {
                _playerProfile.AvatarID = value.AvatarID;
                _playerProfile.FavoriteShipID = value.FavoriteShipID;
                _playerProfile.IsVip = value.IsVip;
                _playerProfile.Name = value.Name;
            }
        }
    }

    public EndlessInfor PLayerEndlessInfor
    {
        get { return _playerEndlessInfor; }
        // Ignores null and copies TotalScore, BestWave and CurRank into the held instance.
        set
        {
            if (value == null) return;
            if (_playerEndlessInfor == null) _playerEndlessInfor = new EndlessInfor();
            _playerEndlessInfor.TotalScore = value.TotalScore;
            _playerEndlessInfor.BestWave = value.BestWave;
            _playerEndlessInfor.CurRank = value.CurRank;
        }
    }

    /// <summary>
    /// Looks up the card definition for the stored card index in GameData.CardData, overlays this
    /// player's level, experience and numeral, and sets Order to -1; returns null when the lookup
    /// finds nothing.
    /// </summary>
    public CardInfo GetCardInfo
    {
        get
        {
            var cardInfo = MonoService<GameData>.Instance.CardData.GetInfo(_card.Index, 0, true);
            if (cardInfo == null) return null;
            cardInfo.Order = -1;
            cardInfo.Level = _card.Level;
            cardInfo.CurrentExp = _card.CurrentExp;
            cardInfo.Numeral = _card.Numeral;
            return cardInfo;
        }
    }

    public int halloweenBestWave
    {
        get { return _halloweenBestWave; }
    }

    public int halloweenLastPlay
    {
        get { return _halloweenLastWave; }
    }

    public List<int> BonusBuyCoin
    {
        get { return _bonusBuyCoin; }
        set { _bonusBuyCoin = value; }
    }

    public List<int> BonusBuyGem
    {
        get { return _bonusBuyGem; }
        set { _bonusBuyGem = value; }
    }

    /// <summary>
    /// Overwrites the single key with the full object, so every call persists all serialized fields
    /// at once.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetString(_playerData, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// Reads the stored JSON, applies it or the defaults of a new PlayerInfo, notifies
    /// AfterLoadData and saves again so the stored blob includes any defaults and recovered fuel.
    /// </summary>
    public void LoadData()
    {
        var contentData = PlayerPrefs.GetString(_playerData);

        var lastData = new PlayerInfo();
        // When nothing is stored under the key, the fresh default instance is applied instead of
        // parsed data.
        if (contentData != string.Empty)
        {
            lastData = JsonUtility.FromJson<PlayerInfo>(contentData);
        }

        // A null parse result leaves the current values in place, but the method still notifies
        // and saves.
        if (lastData != null)
        {
            SetData(lastData);
        }

        if (AfterLoadData != null)
            AfterLoadData();
        SaveData();
    }

    /// <summary>
    /// Negative amounts are ignored; this does not save, so a later save must persist the change.
    /// </summary>
    public void AddLP(int numberLP)
    {
        if (numberLP < 0) return;
        _currentLP += numberLP;
    }

    /// <summary>
    /// Copies a loaded PlayerInfo into this one through the property setters, so currency events
    /// fire. Missing lists are filled with defaults and countdown fuel is added.
    /// </summary>
    public void SetData(PlayerInfo oldInfo)
    {
        Gold = oldInfo.Gold;
        Gem = oldInfo.Gem;
        // Stored fuel at or above the cap is kept as is. Otherwise the countdown's NumberTimeCount
        // is added and the sum clamped to 0..MaximumFuel: with a cap of 20, 15 + 3 gives 18, while
        // 15 + 10 gives 20. Without a CountDownController instance nothing is added.
        Fuel = oldInfo.Fuel >= MaximumFuel
            ? oldInfo.Fuel
            : Mathf.Clamp(
                oldInfo.Fuel + (MonoService<CountDownController>.Instance
                    ? MonoService<CountDownController>.Instance.CountDownFuel.NumberTimeCount
                    : 0), 0, MaximumFuel);
        IndexShip = oldInfo.IndexShip;
        IndexDrone = oldInfo.IndexDrone;
        CurrentLevel = oldInfo.CurrentLevel;
        _currentLP = oldInfo.CurrentLp;
        _extraLife = oldInfo.ExtraLife;
        // An empty or missing list becomes one zero per entry in StartItemData.Items, so item
        // indexes line up with that data.
        if (oldInfo.NumberItem == null || oldInfo.NumberItem.Count == 0)
        {
            _numberItem = new List<int>();
            for (int i = 0; i < MonoService<GameData>.Instance.StartItemData.Items.Count; i++)
            {
                _numberItem.Add(0);
            }
        }
        else
        {
            // The list object itself is taken over, not copied.
            _numberItem = oldInfo.NumberItem;
        }

        BoughtIapPacks = oldInfo.BoughtIapPacks ?? new List<string>();
        HighestScore = oldInfo.HighestScore;
        _endlessHighestWave = oldInfo.EndlessHighestWave;
        _endlessHighestScore = oldInfo.EndlessHighestScore;
        _halloweenBestWave = oldInfo.halloweenBestWave;
        _halloweenLastWave = oldInfo.halloweenLastPlay;
        Card = oldInfo.Card;
        // Decided on the stored fuel before recovery, so the countdown is started whenever the
        // saved value was below the cap.
        if (oldInfo.Fuel < MaximumFuel && MonoService<CountDownController>.Instance)
        {
            MonoService<CountDownController>.Instance.CountDownFuel.StartCountDown(false);
        }

        // An empty or missing list is reset to five 2s, the value CheckBonusBuy treats as an
        // unused bonus.
        if (oldInfo.BonusBuyCoin == null || oldInfo.BonusBuyCoin.Count == 0)
        {
            _bonusBuyCoin = new List<int> { 2, 2, 2, 2, 2 };
        }
        else
        {
            _bonusBuyCoin = oldInfo.BonusBuyCoin;
        }

        if (oldInfo.BonusBuyGem == null || oldInfo.BonusBuyGem.Count == 0)
        {
            _bonusBuyGem = new List<int> { 2, 2, 2, 2, 2 };
        }
        else
        {
            _bonusBuyGem = oldInfo.BonusBuyGem;
        }

        PLayerEndlessInfor = oldInfo.PLayerEndlessInfor;
        PlayerProfile = oldInfo.PlayerProfile;
    }

    /// <summary>
    /// Returns -1 for an index outside the list, which a caller can tell apart from a real count of
    /// 0.
    /// </summary>
    public int GetNumberItem(int index)
    {
        if (index < 0 || index >= _numberItem.Count)
        {
            return -1;
        }

        return _numberItem[index];
    }

    /// <summary>
    /// Adds one fuel while below the cap, saves, then restarts the countdown if still below: with a
    /// cap of 20, 18 becomes 19 and the countdown restarts, 19 becomes 20 and it does not. It
    /// dereferences the CountDownController instance directly.
    /// </summary>
    public void FuelRecovery()
    {
        if (Fuel < MaximumFuel)
        {
            Fuel += 1;
        }

        SaveData();

        if (Fuel < MaximumFuel)
        {
            MonoService<CountDownController>.Instance.CountDownFuel.StartCountDown(true);
        }
    }

    /// <summary>
    /// Appends without checking for an existing key, so a repeated key is stored again; it relies
    /// on SetData having made the list non-null.
    /// </summary>
    public void AddBoughtIapPack(string key)
    {
        BoughtIapPacks.Add(key);
        SaveData();
    }

    /// <summary>
    /// For a VIP with discount allowed, the VIP pack percentage is applied and the result
    /// truncated, but kept at least 1. With 20% off, 50 becomes 40, while 1 at 50% off gives 0.5,
    /// which truncates to 0 and is returned as 1. Otherwise the amount is returned unchanged.
    /// </summary>
    int CalculateNeeded(int needed, bool canDiscount)
    {
        if (_playerProfile.IsVip && canDiscount)
        {
            needed = (int)((needed * (100 - MonoService<GameData>.Instance.PackData.VipPack.Discount)) / 100.0f);
            if (needed < 1) return 1;
            return needed;
        }

        return needed;
    }

    /// <summary>
    /// Deducts only when the discounted amount is affordable, then saves and plays the coin effect
    /// with the negative amount. DebugTest can turn a failed spend into true with gold untouched.
    /// </summary>
    public bool UseGold(int needed, bool canDiscount = false)
    {
        needed = CalculateNeeded(needed, canDiscount);
        bool isComplete = Gold >= needed;
        if (isComplete)
        {
            Gold -= needed;
            SaveData();
            if (EffectCurrency.Instance)
            {
                EffectCurrency.Instance.CoinJump(-needed);
            }
        }

        return isComplete || DebugTest;
    }

    public bool UseGem(int needed, bool canDiscount = false)
    {
        needed = CalculateNeeded(needed, canDiscount);
        bool isComplete = Gem >= needed;
        if (isComplete)
        {
            Gem -= needed;
            SaveData();
            if (EffectCurrency.Instance)
            {
                EffectCurrency.Instance.GemJump(-needed);
            }
        }

        return isComplete || DebugTest;
    }

    /// <summary>
    /// A VIP pays nothing, so the spend always succeeds; it still saves and plays a zero-amount
    /// effect.
    /// </summary>
    public bool UseFuel(int needed)
    {
        if (_playerProfile.IsVip)
        {
            needed = 0;
        }
        
        bool isComplete = Fuel >= needed;
        // Captured before deducting, so the countdown starts only when this spend takes fuel from
        // full to below the cap. With a cap of 20, spending 5 from 20 starts it, while spending 5
        // from 15 does not restart it.
        bool isFull = Fuel >= MaximumFuel;
        if (isComplete)
        {
            Fuel -= needed;
            SaveData();
            if (EffectCurrency.Instance)
            {
                EffectCurrency.Instance.FuelJump(-needed);
            }
        }

        if (Fuel < MaximumFuel && isFull)
        {
            MonoService<CountDownController>.Instance.CountDownFuel.StartCountDown(true);
        }

        return isComplete || DebugTest;
    }

    /// <summary>
    /// These checks compare against the raw amount and do not apply the VIP discount that UseGold
    /// and UseGem use.
    /// </summary>
    public bool CheckGold(int needed)
    {
        return Gold >= needed || DebugTest;
    }

    public bool CheckGem(int needed)
    {
        return Gem >= needed || DebugTest;
    }

    public bool CheckGem(float needed)
    {
        return Gem >= needed || DebugTest;
    }

    public bool CheckFuel(int needed)
    {
        return Fuel >= needed || DebugTest;
    }

    /// <summary>
    /// Returns true in every case. Zero skips the effect and the save, and the amount is not
    /// sign-checked, so a negative value subtracts.
    /// </summary>
    public bool AddGem(int numberAdd)
    {
        if (numberAdd == 0) return true;
        Gem += numberAdd;
        if (EffectCurrency.Instance)
        {
            EffectCurrency.Instance.GemJump(numberAdd);
        }

        SaveData();
        return true;
    }

    public bool AddGold(int numberAdd)
    {
        if (numberAdd == 0) return true;
        Gold += numberAdd;
        if (EffectCurrency.Instance)
        {
            EffectCurrency.Instance.CoinJump(numberAdd);
        }

        SaveData();
        return true;
    }

    /// <summary>
    /// Fuel added here is not capped at MaximumFuel and does not start or stop the countdown.
    /// </summary>
    public bool AddFuel(int numberAdd)
    {
        if (numberAdd == 0) return true;
        Fuel += numberAdd;
        if (EffectCurrency.Instance)
        {
            EffectCurrency.Instance.FuelJump(numberAdd);
        }

        SaveData();
        return true;
    }

    /// <summary>
    /// Extra-life changes here and in RemoveExtraLife are not saved by these methods.
    /// </summary>
    public void AddExtraLife(int packageExtraLife)
    {
        _extraLife += packageExtraLife;
    }

    public bool RemoveExtraLife()
    {
        if (_extraLife < 1) return false;
        _extraLife--;
        return true;
    }

    public bool HasExtraLife()
    {
        return _extraLife >= 1;
    }

    /// <summary>
    /// Out-of-range indexes return false, even under DebugTest. With isRecycleInBB set, the count
    /// is never decremented and the result is always true. Otherwise a positive count is
    /// decremented and saved, and a zero count fails unless DebugTest is on.
    /// </summary>
    public bool UseItem(int indexItemUse, bool isRecycleInBB = false)
    {
        if (indexItemUse <= -1 || indexItemUse >= _numberItem.Count)
        {
            return false;
        }

        bool isComplete = _numberItem[indexItemUse] > 0;
        if (isComplete && !isRecycleInBB)
        {
            _numberItem[indexItemUse] -= 1;
            SaveData();
        }

        if (isRecycleInBB && !isComplete)
            return true;
        return isComplete || DebugTest;
    }

    public bool CanUseItem(int indexItemUse)
    {
        return _numberItem[indexItemUse] > 0 || DebugTest;
    }

    /// <summary>
    /// Indexes outside the list are ignored silently; the amount is added without a sign check and
    /// then saved.
    /// </summary>
    public void AddItem(int indexItem, int infoNumberItem)
    {
        if (indexItem <= -1 || indexItem >= _numberItem.Count)
        {
            return;
        }

        _numberItem[indexItem] += infoNumberItem;
        SaveData();
    }

    /// <summary>
    /// Does not save. Any type other than Coin or Gem adds to the item slot at itemIndex, so those
    /// types need a valid index instead of the default -1.
    /// </summary>
    public void AddEndlessReward(EndlessRewardType type, int number, int itemIndex = -1)
    {
        switch (type)
        {
            case EndlessRewardType.Coin:
                Gold += number;
                if (EffectCurrency.Instance)
                {
                    EffectCurrency.Instance.CoinJump(number);
                }

                break;
            case EndlessRewardType.Gem:
                Gem += number;
                if (EffectCurrency.Instance)
                {
                    EffectCurrency.Instance.GemJump(number);
                }

                break;
            default:
                _numberItem[itemIndex] += number;
                break;
        }
    }

    /// <summary>
    /// Adds infoNumberItem times multi to the mapped store: Bomb to slot 3, Item3 to slot 0, Item5
    /// to slot 1, Item10 to slot 2, or to gold, gem or fuel. Types not listed change nothing but
    /// still cause a save.
    /// </summary>
    public void GetReward(TypeReward typeReward, int infoNumberItem, int multi)
    {
        switch (typeReward)
        {
            case TypeReward.Bomb:
                AddItem(3, infoNumberItem * multi);
                break;
            case TypeReward.Item3:
                AddItem(0, infoNumberItem * multi);
                break;
            case TypeReward.Item5:
                AddItem(1, infoNumberItem * multi);
                break;
            case TypeReward.Item10:
                AddItem(2, infoNumberItem * multi);
                break;
            case TypeReward.Coin:
                AddGold(infoNumberItem * multi);
                break;
            case TypeReward.Gem:
                AddGem(infoNumberItem * multi);
                break;
            case TypeReward.Fuel:
                AddFuel(infoNumberItem * multi);
                break;
            case TypeReward.Ship:
                // For ships, infoNumberItem is a 1-based ship number accepted only from 2 up to
                // the ship count, e.g. 3 selects Ships[2]. Only a ship whose Level is -1 is set to
                // 0 before the ship data is saved.
                if (1 < infoNumberItem &&
                    infoNumberItem <= MonoService<GameData>.Instance.CurrentAircraftData.Ships.Count &&
                    MonoService<GameData>.Instance.CurrentAircraftData.Ships[infoNumberItem - 1].Level == -1)
                {
                    MonoService<GameData>.Instance.CurrentAircraftData.Ships[infoNumberItem - 1].Level = 0;
                    MonoService<GameData>.Instance.CurrentAircraftData.SaveShip();
                }

                break;
        }

        SaveData();
    }

    /// <summary>
    /// Each Add call saves on its own and skips a zero amount; the final save runs regardless.
    /// </summary>
    public void GetReward(CurrencyReward reward)
    {
        AddGold(reward.Gold);
        AddGem(reward.Gem);
        AddFuel(reward.Fuel);
        SaveData();
    }

    /// <summary>
    /// Only in PlayLevel mode, the score list is padded with zeros up to the selected level and the
    /// stored best is kept as the larger score. A list of 2 entries with level 4 selected gains
    /// entries 2, 3 and 4. It saves in every mode.
    /// </summary>
    public void FinishLevel()
    {
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.PlayLevel)
        {
            while (HighestScore.Count <= Service<GamePlayState>.Instance.CurrentLevelSelect)
            {
                HighestScore.Add(0);
            }

            if (HighestScore[Service<GamePlayState>.Instance.CurrentLevelSelect] <
                Service<GamePlayState>.Instance.InGameScore)
            {
                HighestScore[Service<GamePlayState>.Instance.CurrentLevelSelect] =
                    Service<GamePlayState>.Instance.InGameScore;
            }
        }

        SaveData();
    }

    /// <summary>
    /// Raises BestWave to the backup's EndlessRound when the round is higher; does not save.
    /// </summary>
    public void EndlessCheckBestRound()
    {
        var backup = MonoService<GameData>.Instance.BackupData;
        if (_playerEndlessInfor.BestWave < backup.EndlessRound)
        {
            _playerEndlessInfor.BestWave = backup.EndlessRound;
        }
    }

    /// <summary>
    /// The order matters: the score is added and the best wave checked before ClearEndless, because
    /// clearing first would lose both values from the backup.
    /// </summary>
    public void FinishEndless()
    {
        var backup = MonoService<GameData>.Instance.BackupData;

        _playerEndlessInfor.TotalScore += backup.EndlessScore;

        EndlessCheckBestRound();

        backup.ClearEndless();
        SaveData();
    }

    /// <summary>
    /// Gold and Gem go through their setters so currency events fire; the other fields are written
    /// directly and the lists are taken by reference. Fuel, card, profile and bonus data are left
    /// unchanged.
    /// </summary>
    public void RestoreOnline(PlayerServerInfo info)
    {
        Gold = info.Gold;
        Gem = info.Gem;
        _indexShip = info.IndexShip;
        _indexDrone = info.IndexDrone;
        _endlessHighestScore = info.EndlessHighestScore;
        _endlessHighestWave = info.EndlessHighestWave;
        _currentLP = info.CurrentLp;
        _currentLevel = info.CurrentLevel;
        NumberItem = info.NumberItem;
        HighestScore = info.HighestScore;
        SaveData();
    }

    /// <summary>
    /// Fills the caller's object in place, sharing the item and score lists by reference; Ships and
    /// Drones are not touched.
    /// </summary>
    public void BackupOnline(ref PlayerServerInfo info)
    {
        info.Gold = _gold;
        info.Gem = _gem;
        info.IndexShip = _indexShip;
        info.IndexDrone = _indexDrone;
        info.EndlessHighestScore = _endlessHighestScore;
        info.EndlessHighestWave = _endlessHighestWave;
        info.CurrentLp = _currentLP;
        info.CurrentLevel = _currentLevel;
        info.NumberItem = NumberItem;
        info.HighestScore = _highestScore;
    }

    /// <summary>
    /// Always records the last wave, raises the best only on a higher wave, then saves.
    /// </summary>
    public void FinishHalloween(int wave)
    {
        _halloweenLastWave = wave;
        if (wave > _halloweenBestWave)
        {
            _halloweenBestWave = wave;
        }

        SaveData();
    }

    /// <summary>
    /// Hides bonusSet when the flag at id is 1, skips a null bonusSet and does not save.
    /// </summary>
    public void GetFirstTimeBonus(int id, List<int> bonusType, GameObject bonusSet)
    {
        if (bonusSet && bonusType[id] == 1)
        {
            bonusSet.SetActive(false);
        }
    }

    /// <summary>
    /// Consumes a 2 exactly once: it becomes 1, the set is hidden and the change saved; any other
    /// value does nothing.
    /// </summary>
    public void CheckBonusBuy(int id, List<int> bonusType, GameObject bonusSet)
    {
        if (bonusType[id] == 2)
        {
            bonusType[id] = 1;
            bonusSet.SetActive(false);
            SaveData();
        }
    }

    public void ChangeName(string newName)
    {
        _playerProfile.Name = newName;
        SaveData();
    }

    public void ChangeFavoriteShip(int shipID)
    {
        _playerProfile.FavoriteShipID = shipID;
        SaveData();
    }

    public void ChangeAvatar(int avatarID)
    {
        _playerProfile.AvatarID = avatarID;
        SaveData();
    }

    /// <summary>
    /// IsVip feeds CalculateNeeded and the free fuel in UseFuel, so it takes effect on the next
    /// spend.
    /// </summary>
    public void SetVip(bool isVip)
    {
        _playerProfile.IsVip = isVip;
        SaveData();
    }
}

/// <summary>
/// Not marked Serializable; GetReward(CurrencyReward) adds each of its three amounts.
/// </summary>
public class CurrencyReward
{
    public int Gold;
    public int Gem;
    public int Fuel;

    public CurrencyReward()
    {
    }

    public CurrencyReward(int gold = 0, int gem = 0, int fuel = 0)
    {
        Gold = gold;
        Gem = gem;
        Fuel = fuel;
    }
}

/// <summary>
/// TotalScore accumulates across FinishEndless calls, while BestWave only ever rises through
/// EndlessCheckBestRound.
/// </summary>
[Serializable]
public class EndlessInfor
{
    public int TotalScore;
    public int BestWave;
    public int CurRank;
}

[Serializable]
public class PlayerProfile
{
    public bool IsVip;
    public string Name;
    public int AvatarID;
    public int FavoriteShipID;
}
