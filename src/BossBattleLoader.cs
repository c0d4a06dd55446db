/*
 * Tracks a boss-battle run across three difficulty modes and stores unlock progress as JSON in
 * PlayerPrefs. SetBossBattleData must run first: it fills the per-mode boss lists, and the key
 * dictionaries (BossesEasyKey and the others) must already map each boss key to its 1-based stage
 * position. Every lookup follows the same path: the current mode picks a list and a dictionary,
 * and CurrentBossKey is turned into a position and then into a list index. Progress methods read
 * the stored record, change one mode's index and write it back. BossBattlePlayInfo only holds a
 * play-time value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BossBattleLoader
{
    /// <summary>
    /// Source configuration: its per-mode blocks supply the boss lists, fuel and win gifts, and
    /// ModeUnlockedBb.UnlockedBBKey is the PlayerPrefs key for every progress read and write below.
    /// </summary>
    public static BossBattleData BossBattleData;

    /// <summary>
    /// Bosses are stored in stage order; a key's position from the matching key dictionary, minus
    /// one, indexes these lists.
    /// </summary>
    private static List<BossBattleInfo> _bossesInfoEasy;
    private static List<BossBattleInfo> _bossesInfoMedium;
    private static List<BossBattleInfo> _bossesInfoHard;

    /// <summary>
    /// Holds a boss key, not a list index; it is turned into a stage position through the current
    /// mode's key dictionary.
    /// </summary>
    private static int _currentBossKey;
    private static bool _completedBBMode;
    private static bool _overBBMode;
    private static BossBattleEditData _bossBattleEditData;

    /// <summary>
    /// Also puts CurrentBossKey on the first Easy boss but leaves the mode unchanged, so a later
    /// SetMode is what aligns the key with another mode.
    /// </summary>
    public static void SetBossBattleData(BossBattleData bossBattleData)
    {
        BossBattleData = bossBattleData;

        _bossesInfoEasy = BossBattleData.BossesInfoEasyMode.BossesInfoEasyMode;
        _bossesInfoMedium = BossBattleData.BossesInfoMediumMode.BossesInfoMediumMode;
        _bossesInfoHard = BossBattleData.BossesInfoHardMode.BossesInfoHardMode;

        // Throws ArgumentOutOfRangeException if the Easy list is empty.
        CurrentBossKey = _bossesInfoEasy[0].BossKey;
    }

    public enum BossBattleMode {
        Easy,
        Medium,
        Hard,
    }

    public static BossBattleMode CurrentMode {
        get {
            return _currentMode;
        }
        set {
            _currentMode = value;
        }
    }

    /// <summary>
    /// The mode is assigned before the default key is chosen because SetDefaultKeyInAMode reads the
    /// mode it is given. The completed and over flags are cleared so that a new run starts fresh.
    /// </summary>
    public static void SetMode(BossBattleMode mode)
    {
        _currentMode = mode;
        IsCompletedMode = false;
        IsOverMode = false;

        SetDefaultKeyInAMode(_currentMode);
    }

    private static void SetDefaultKeyInAMode(BossBattleMode mode)
    {
        switch (mode)
        {
            case BossBattleMode.Easy:
                CurrentBossKey = _bossesInfoEasy[0].BossKey;
                break;
            case BossBattleMode.Medium:
                CurrentBossKey = _bossesInfoMedium[0].BossKey;
                break;
            case BossBattleMode.Hard:
                CurrentBossKey = _bossesInfoHard[0].BossKey;
                break;
        }
    }

    public static int CurrentBossKey {
        get {
            return _currentBossKey;
        }
        set {
            _currentBossKey = value;
        }
    }

    public static bool IsCompletedMode {
        get {
            return _completedBBMode;
        }
        private set {
            _completedBBMode = value;
        }
    }

    /// <summary>
    /// Returns null only for a value outside the three defined modes.
    /// </summary>
    private static List<BossBattleInfo> GetCurrentBossesInfo()
    {
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                return _bossesInfoEasy;
            case BossBattleMode.Medium:
                return _bossesInfoMedium;
            case BossBattleMode.Hard:
                return _bossesInfoHard;
        }
        return null;
    }

    private static Dictionary<int, int> GetCurrentBossesKey()
    {
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                return BossesEasyKey;
            case BossBattleMode.Medium:
                return BossesMediumKey;
            case BossBattleMode.Hard:
                return BossesHardKey;
        }
        return null;
    }

    /// <summary>
    /// Converts key to position to index. For example, a key mapped to position 3 returns list
    /// element 2. A key missing from the dictionary throws KeyNotFoundException.
    /// </summary>
    public static BossBattleInfo GetCurrentBossInfomation()
    {
        int realKeyIndex = GetCurrentBossesKey()[CurrentBossKey];
        return GetCurrentBossesInfo()[realKeyIndex - 1];
    }

    /// <summary>
    /// True only when the stored unlocked index is below the last list index and the UI index is
    /// ahead of it. For example, with 5 bosses, unlocked 2 and UI 3: 2 &lt; 4 and 3 &gt; 2, so the
    /// result is true.
    /// </summary>
    public static bool AllowSkipThisBoss()
    {
        return GetLevelUnlocked() < GetCurrentBossesInfo().Count - 1 && GetLevelUnlockedUI(CurrentMode) > GetLevelUnlocked();
    }

    /// <summary>
    /// Fuel is a per-mode cost, not a per-boss cost. The method returns 0 only for an undefined
    /// mode.
    /// </summary>
    public static int GetFuelNeed()
    {
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                return BossBattleData.BossesInfoEasyMode.FuelNeed;
            case BossBattleMode.Medium:
                return BossBattleData.BossesInfoMediumMode.FuelNeed;
            case BossBattleMode.Hard:
                return BossBattleData.BossesInfoHardMode.FuelNeed;
        }
        return 0;
    }

    /// <summary>
    /// This list instance is shared: every GetGiftsInABoss call clears and refills it, so callers
    /// holding the list see it change.
    /// </summary>
    private static List<int> _giftsInABoss = new List<int>();

    public static List<int> GetGiftsInWinMode()
    {
        int kindOfGift = 0;
        int numOfGift = 0;
        switch (CurrentMode)
        {
            case BossBattleMode.Easy:
                BossInfoEasyMode bossInfoEasyMode = BossBattleData.BossesInfoEasyMode;
                kindOfGift = bossInfoEasyMode.KindOfGift;
                numOfGift = bossInfoEasyMode.NumOfGift;
                break;
            case BossBattleMode.Medium:
                BossInfoMediumMode bossInfoMediumMode = BossBattleData.BossesInfoMediumMode;
                kindOfGift = bossInfoMediumMode.KindOfGift;
                numOfGift = bossInfoMediumMode.NumOfGift;
                break;
            case BossBattleMode.Hard:
                BossInfoHardMode bossInfoHardMode = BossBattleData.BossesInfoHardMode;
                kindOfGift = bossInfoHardMode.KindOfGift;
                numOfGift = bossInfoHardMode.NumOfGift;
                break;
        }
        // Builds numOfGift copies of the single gift kind. For example, kind 2 and count 3 give
        // [2, 2, 2]. A negative count makes Enumerable.Repeat throw.
        return Enumerable.Repeat(kindOfGift, numOfGift).ToList();
    }

    /// <summary>
    /// Set from outside this class. SetMode resets it to false.
    /// </summary>
    public static bool IsOverMode {
        get {
            return _overBBMode;
        }
        set {
            _overBBMode = value;
        }
    }

    /// <summary>
    /// Zeroes the real unlocked index of all three modes. The UI indices are left unchanged.
    /// </summary>
    public static void ResetAllLevelOfDifficult()
    {
        ModeUnlockedBB modeUnlockedBB = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        modeUnlockedBB.EasyUnlockedIndex = 0; modeUnlockedBB.MediumUnlockedIndex = 0; modeUnlockedBB.HardUnlockedIndex = 0;
        PlayerPrefs.SetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey, JsonUtility.ToJson(modeUnlockedBB));
    }

    /// <summary>
    /// Only the current mode's UI index is zeroed. The other modes and all real indices keep their
    /// stored values.
    /// </summary>
    public static void ResetAllLevelUI()
    {
        ModeUnlockedBB modeUnlockedBB = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        if (CurrentMode == BossBattleMode.Easy)
        {
            modeUnlockedBB.EasyUnlockedUiIndex = 0;
        }
        else if (CurrentMode == BossBattleMode.Medium)
        {
            modeUnlockedBB.MediumUnlockedUiIndex = 0;
        }
        else if (CurrentMode == BossBattleMode.Hard)
        {
            modeUnlockedBB.HardUnlockedUiIndex = 0;
        }
        PlayerPrefs.SetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey, JsonUtility.ToJson(modeUnlockedBB));
    }

    /// <summary>
    /// Reads the real unlocked index of the current mode. The value 1 is returned only for an
    /// undefined mode.
    /// </summary>
    public static int GetLevelUnlocked()
    {
        ModeUnlockedBB bbData = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                return bbData.EasyUnlockedIndex;
            case BossBattleMode.Medium:
                return bbData.MediumUnlockedIndex;
            case BossBattleMode.Hard:
                return bbData.HardUnlockedIndex;
        }
        return 1;
    }

    /// <summary>
    /// When realLevelCount is not the -1 default, the stored UI index is first clamped down to it
    /// and saved, and the clamped value is then returned.
    /// </summary>
    public static int GetLevelUnlockedUI(BossBattleMode mode, int realLevelCount = -1)
    {
        if (realLevelCount != -1)
        {
            CheckOutOfLevelUnlockedUI(mode, realLevelCount);
        }

        ModeUnlockedBB bbData = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        switch (mode)
        {
            case BossBattleMode.Easy:
                return bbData.EasyUnlockedUiIndex;
            case BossBattleMode.Medium:
                return bbData.MediumUnlockedUiIndex;
            case BossBattleMode.Hard:
                return bbData.HardUnlockedUiIndex;
        }
        return 1;
    }

    /// <summary>
    /// Only lowers the UI index, never raises it. For example, a stored 7 with realLevelCount 5
    /// becomes 5, and a stored 3 stays 3. The record is written back even when nothing changed.
    /// </summary>
    private static void CheckOutOfLevelUnlockedUI(BossBattleMode mode, int realLevelCount)
    {
        ModeUnlockedBB bbData = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        switch (mode)
        {
            case BossBattleMode.Easy:
                int unlockLevelEasyUI = bbData.EasyUnlockedUiIndex;
                if (realLevelCount < unlockLevelEasyUI)
                {
                    bbData.EasyUnlockedUiIndex = realLevelCount;
                }
                break;
            case BossBattleMode.Medium:
                int unlockLevelMediumUI = bbData.MediumUnlockedUiIndex;
                if (realLevelCount < unlockLevelMediumUI)
                {
                    bbData.MediumUnlockedUiIndex = realLevelCount;
                }
                break;
            case BossBattleMode.Hard:
                int unlockLevelHardUI = bbData.HardUnlockedUiIndex;
                if (realLevelCount < unlockLevelHardUI)
                {
                    bbData.HardUnlockedUiIndex = realLevelCount;
                }
                break;
        }
        PlayerPrefs.SetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey, JsonUtility.ToJson(bbData));
    }
    
    /// <summary>
    /// Moves CurrentBossKey to the next boss, or sets IsCompletedMode when the current boss holds
    /// the last position.
    /// </summary>
    private static void SetNextBossKey()
    {
        int realBossKey = CurrentBossKey;
        Dictionary<int, int> currentBossesKey = GetCurrentBossesKey();
        // A position at or beyond the count marks the last boss. In that case the key is left on
        // it.
        if (currentBossesKey[realBossKey] >= currentBossesKey.Count)
        {
            IsCompletedMode = true;
            return;
        }
        int nextValue = currentBossesKey[realBossKey];
        // The current 1-based position, used as a 0-based ElementAt index, selects the next entry
        // when the dictionary enumerates keys in stage order. For example, with {7:1, 3:2, 9:3}
        // and current key 3, position 2 selects key 9.
        CurrentBossKey = currentBossesKey.ElementAt(nextValue).Key;
    }

    /// <summary>
    /// Returns true only when value raises the stored real unlocked index. The boss key advances
    /// first, in every case, even when nothing is saved.
    /// </summary>
    public static bool UnlockLevel(int value)
    {
        SetNextBossKey();
        // A value at or beyond the stage count is rejected before anything is saved.
        if (value >= GetCurrentBossesKey().Count)
        {
            return false;
        }
        // The UI index is raised before the real index is compared, so it can move even when the
        // method returns false.
        SetAndSaveUnlockedLevelUI(value);

        if (!IsUnlockLevelMode(value))
        {
            SaveLevelUnlockedMode(value);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Overwrites the current mode's real index with no comparison. Callers that need monotonic
    /// progress check IsUnlockLevelMode first.
    /// </summary>
    public static void SaveLevelUnlockedMode(int value)
    {
        ModeUnlockedBB bbData = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                bbData.EasyUnlockedIndex = value;
                break;
            case BossBattleMode.Medium:
                bbData.MediumUnlockedIndex = value;
                break;
            case BossBattleMode.Hard:
                bbData.HardUnlockedIndex = value;
                break;
        }
        PlayerPrefs.SetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey, JsonUtility.ToJson(bbData));
    }

    /// <summary>
    /// True when newValue does not exceed the stored real index of the current mode, meaning it is
    /// already unlocked.
    /// </summary>
    public static bool IsUnlockLevelMode(int newValue)
    {
        ModeUnlockedBB bbData = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                return newValue <= bbData.EasyUnlockedIndex;
            case BossBattleMode.Medium:
                return newValue <= bbData.MediumUnlockedIndex;
            case BossBattleMode.Hard:
                return newValue <= bbData.HardUnlockedIndex;
        }
        return false;
    }

    /// <summary>
    /// Raises the current mode's UI index to value only if the index is lower, so this index never
    /// decreases here.
    /// </summary>
    private static void SetAndSaveUnlockedLevelUI(int value)
    {
        int newValue = value;
        ModeUnlockedBB bbData = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey));
        switch (_currentMode)
        {
            case BossBattleMode.Easy:
                if (bbData.EasyUnlockedUiIndex < newValue)
                {
                    bbData.EasyUnlockedUiIndex = newValue;
                }
                break;
            case BossBattleMode.Medium:
                if (bbData.MediumUnlockedUiIndex < newValue)
                {
                    bbData.MediumUnlockedUiIndex = newValue;
                }
                break;
            case BossBattleMode.Hard:
                if (bbData.HardUnlockedUiIndex < newValue)
                {
                    bbData.HardUnlockedUiIndex = newValue;
                }
                break;
        }
        // The loaded record replaces BossBattleData.ModeUnlockedBb, so the key passed to SetString
        // on the next line is read from that record.
        BossBattleData.ModeUnlockedBb = bbData;
        PlayerPrefs.SetString(BossBattleData.ModeUnlockedBb.UnlockedBBKey, JsonUtility.ToJson(bbData));
    }

    /// <summary>
    /// Refills the shared list on every call, so the result reflects the current boss at call time.
    /// </summary>
    public static List<int> GetGiftsInABoss()
    {
        SetGiftsInABoss();
        return _giftsInABoss;
    }

    public static void SetGiftsInABoss()
    {
        _giftsInABoss.Clear();

        int realBossKey = CurrentBossKey;
        List<BossBattleInfo> currentBossesInfo = GetCurrentBossesInfo();
        Dictionary<int, int> currentBossesKey = GetCurrentBossesKey();
        // Converts the boss key's 1-based position to a list index, the same way
        // GetCurrentBossInfomation does.
        int realKeyIndex = currentBossesKey[realBossKey] - 1;
        _giftsInABoss.AddRange(currentBossesInfo[realKeyIndex].Gifts);
    }

    /// <summary>
    /// Collects gifts from the bosses before the current one. When the current boss is the last,
    /// its own gifts are included too.
    /// </summary>
    public static List<int> GetAllGiftInMode()
    {
        List<int> giftsInAMode = new List<int>();
        int realBossKey = CurrentBossKey; //key
        List<BossBattleInfo> currentBossesInfo = GetCurrentBossesInfo();
        Dictionary<int, int> currentBossesKey = GetCurrentBossesKey();
        int realKeyIndex = currentBossesKey[realBossKey] - 1; //index
        // For example, with 5 bosses, position 3 gives index 2, and 3 < 5 lowers it to 1, so
        // bosses 0 and 1 are summed. Position 5 gives index 4, the test fails, and all 5 bosses
        // are included.
        if (realKeyIndex + 1 < currentBossesInfo.Count)
        {
            realKeyIndex -= 1;
        }
        for (int i = 0; i <= realKeyIndex; i++)
        {
            giftsInAMode.AddRange(currentBossesInfo[i].Gifts);
        }

        return giftsInAMode;
    }

    /// <summary>
    /// Each count calls GetGiftsInABoss again, which clears and refills the shared list. The tuple
    /// holds the counts of Bad, Normal and Good gifts, in that order.
    /// </summary>
    public static Tuple<int, int, int> GetGiftsCount()
    {
        int gift1Count = GetGiftsInABoss().Where(x => x == (int) GiftBossBattleType.Bad).ToArray().Length;
        int gift2Count = GetGiftsInABoss().Where(x => x == (int) GiftBossBattleType.Normal).ToArray().Length;
        int gift3Count = GetGiftsInABoss().Where(x => x == (int) GiftBossBattleType.Good).ToArray().Length;
        return new Tuple<int, int, int>(gift1Count, gift2Count, gift3Count);
    }

    /// <summary>
    /// Reports the current position minus one. For example, position 3 reports 2 stages cleared.
    /// </summary>
    public static int StagesCleared {
        get {
            switch (_currentMode)
            {
                case BossBattleMode.Easy:
                    return BossesEasyKey[CurrentBossKey] - 1;
                case BossBattleMode.Medium:
                    return BossesMediumKey[CurrentBossKey] - 1;
                case BossBattleMode.Hard:
                    return BossesHardKey[CurrentBossKey] - 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// The dictionary size, not the list size, is used as the stage count here.
    /// </summary>
    public static int TotalStages {
        get {
            switch (_currentMode)
            {
                case BossBattleMode.Easy:
                    return BossesEasyKey.Count;
                case BossBattleMode.Medium:
                    return BossesMediumKey.Count;
                case BossBattleMode.Hard:
                    return BossesHardKey.Count;
            }
            return 0;
        }
    }

    /// <summary>
    /// Returns the gem and coin reward, in that order, for the current boss only.
    /// </summary>
    public static Tuple<int, int> GetCurrencyInABoss()
    {
        int gemReward = 0;
        int coinReward = 0;
        List<BossBattleInfo> currentBossesInfo = GetCurrentBossesInfo();
        Dictionary<int, int> currentBossesKey = GetCurrentBossesKey();

        int realBossKey = CurrentBossKey; //key
        int realKeyIndex = currentBossesKey[realBossKey] - 1; //index
        gemReward = currentBossesInfo[realKeyIndex].Gem;
        coinReward = currentBossesInfo[realKeyIndex].Coin;
        return new Tuple<int, int>(gemReward, coinReward);
    }

    /// <summary>
    /// Sums gems and coins over the same range as GetAllGiftInMode: the bosses before the current
    /// one, or all of them when the current boss is last.
    /// </summary>
    public static Tuple<int, int> GetCurrencyAllBoss()
    {
        int gemReward = 0;
        int coinReward = 0;
        List<BossBattleInfo> currentBossesInfo = GetCurrentBossesInfo();
        Dictionary<int, int> currentBossesKey = GetCurrentBossesKey();

        int realBossKey = CurrentBossKey; //key
        int realKeyIndex = currentBossesKey[realBossKey] - 1; //index
        if (realKeyIndex + 1 < currentBossesInfo.Count)
        {
            realKeyIndex -= 1;
        }
        for (int i = 0; i <= realKeyIndex; i++)
        {
            gemReward += currentBossesInfo[i].Gem;
            coinReward += currentBossesInfo[i].Coin;
        }
        return new Tuple<int, int>(gemReward, coinReward);
    }

    /// <summary>
    /// These map boss key to 1-based stage position, and must be filled before any lookup. Their
    /// enumeration order decides which boss SetNextBossKey picks next.
    /// </summary>
    public static Dictionary<int, int> BossesEasyKey = new Dictionary<int, int>();
    public static Dictionary<int, int> BossesMediumKey = new Dictionary<int, int>();
    public static Dictionary<int, int> BossesHardKey = new Dictionary<int, int>();

    /// <summary>
    /// Starts in Easy, which matches SetBossBattleData placing the key on the first Easy boss.
    /// </summary>
    private static BossBattleMode _currentMode = BossBattleMode.Easy;

    public static BossBattleEditData BossBattleEditData {
        get {
            return _bossBattleEditData;
        }
        set {
            _bossBattleEditData = value;
        }
    }
}

/// <summary>
/// A static store for a play-time value that any code can read or overwrite.
/// </summary>
public static class BossBattlePlayInfo
{
    private static int playTime;
    public static int PlayTime {
        get {
            return playTime;
        }
        set {
            playTime = value;
        }
    }
}
