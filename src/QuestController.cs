/*
 * Tracks tiered achievements, a daily set of five missions and avatar unlock counters, and stores
 * each of them as JSON in PlayerPrefs. Progress is the entry point for gameplay events. It
 * advances the matching achievement and every current mission of that type, then refreshes the
 * badge counts. Rewards are claimed by type or by index: the claim grants currency through
 * PlayerInfo, plays an icon flow and saves. The first Awake builds fresh state and saves it, later
 * ones load it, and missions are rerolled when the saved date differs from today's short date
 * string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using Sydelio.Common;

public class QuestController : MonoBehaviour
{
    public static QuestController Instance;
    public AchievementData AchievementData;

    /// <summary>
    /// PlayerPrefs key that holds the serialized achievement progress list.
    /// </summary>
    private string _achievementFile = "CurrentAchievementProgress";

    public MissionData MissionData;
    public List<MissionInfo> CurrentMission;

    /// <summary>
    /// These three keys are always written together by SaveMission, so progress, mission set and
    /// date stay in step.
    /// </summary>
    private string _missionFileProgress = "CurrentMissionProgress";
    private string _missionFile = "CurrentMissionData";
    private string _currentDateMission = "CurrentDateMission";

    public List<AchiveGameData> AchieveProgress;
    public List<CurrentMission> MissionProgress;

    [SerializeField]
    private GameObject _noticeMission;
    [SerializeField]
    private GameObject _noticeAchievement;

    private string _currentDate;

    private string _unlockAvatarProgress = "CurrentUnlockAvatarProgress";
    public List<AvatarProgress> AllAvatarProgress;


    private void Awake()
    {
        Instance = this;
        // The StartQuest flag separates the very first run, which builds state, from later runs,
        // which load it.
        if (PlayerPrefs.GetInt("StartQuest", 0) == 0)
        {
            Init();
            PlayerPrefs.SetInt("StartQuest", 1);
            SaveData();
        }
        else
        {
            LoadData();
        }
    }

    [ContextMenu("Init ")]
    private void Init()
    {
        AchieveProgress = new List<AchiveGameData>();
        for (int i = 0; i < AchievementData.Infos.Count; i++)
        {
            AchieveProgress.Add(new AchiveGameData(this.AchievementData.Infos[i].Type));
        }
        // Recording today's date lets SaveMission store it, so a reload on the same day keeps this
        // mission set.
        _currentDate = DateTime.Now.ToShortDateString();
        RandomMission();
        LoadAvatar();
    }

    private void ProgressAchieve(TypeQuest typeComplete)
    {
        AchiveGameData achive = AchieveProgress.Find(s => s.Type == typeComplete);
        AchievementInfo info = AchievementData.Infos.Find(s => s.Type == typeComplete);
        // A Level at or past the tier count means every tier has been claimed, so there is nothing
        // left to count.
        if (achive == null || info == null || achive.Level >= info.Infos.Count)
        {
            return;
        }
        // The count only rises and is capped at the current tier's NumberNeeded. With a need of 3
        // and a count of 3, it stays 3. The level never advances here, only on claim, and nothing
        // is saved.
        achive.CurrentNumber = info.Infos[achive.Level].NumberNeeded > achive.CurrentNumber ? achive.CurrentNumber + 1 : achive.CurrentNumber;
        if (info.Infos[achive.Level].NumberNeeded <= achive.CurrentNumber)
        {
            UpdateUiAchievement();
        }
    }

    public void GetRewardAchieve(TypeQuest typeGet, Vector2 position)
    {
        AchiveGameData achive = AchieveProgress.Find(s => s.Type == typeGet);
        AchievementInfo info = AchievementData.Infos.Find(s => s.Type == typeGet);
        if (achive == null || info == null)
        {
            return;
        }

        // A reward can be claimed only while a tier remains and its count has been reached.
        if (achive.Level >= info.Infos.Count || info.Infos[achive.Level].NumberNeeded > achive.CurrentNumber)
        {
            Debug.Log("Cant get reward");
            return;
        }

        Debug.Log(string.Format("Get item Gold {0}, Gem {1} and Fuel {2}", info.Infos[achive.Level].RewardGold, info.Infos[achive.Level].RewardGem, info.Infos[achive.Level].RewardFuel));

        GameData.Instance.PlayerInfo.GetReward(new CurrencyReward(info.Infos[achive.Level].RewardGold, info.Infos[achive.Level].RewardGem, info.Infos[achive.Level].RewardFuel));

        // Only the first nonzero currency, in the order gold, gem, fuel, is shown in the effect.
        // With gold 0 and gem 5, the icon flow shows 5 gems, even though all three amounts were
        // granted.
        var amount = info.Infos[achive.Level].RewardGold != 0 ? info.Infos[achive.Level].RewardGold : info.Infos[achive.Level].RewardGem != 0 ? info.Infos[achive.Level].RewardGem : info.Infos[achive.Level].RewardFuel;

        EffectCurrency.Instance.IconFlow(position, amount, info.Infos[achive.Level].RewardGold != 0 ? TypeReward.Gold : info.Infos[achive.Level].RewardGem != 0 ? TypeReward.Gem : TypeReward.Gas);

        // CurrentNumber is not reset, so the next tier is measured against the same running total.
        achive.Level += 1;
        SaveAchievement();
        UpdateUiAchievement();
    }

    [ContextMenu("Create")]
    public void RandomMission()
    {
        List<int> remainingIndexes = new List<int>();
        List<int> pickedIndexes = new List<int>();
        for (int i = 0; i < MissionData.Infos.Count; i++)
        {
            remainingIndexes.Add(i);
        }
        // Draws five distinct indexes without replacement, so MissionData.Infos needs at least
        // five entries.
        for (int i = 0; i < 5; i++)
        {
            var index = UnityEngine.Random.Range(0, remainingIndexes.Count);
            pickedIndexes.Add(remainingIndexes[index]);
            remainingIndexes.RemoveAt(index);
        }
        // Sorting keeps the chosen missions in their data order rather than draw order.
        pickedIndexes = pickedIndexes.OrderBy(s => s).ToList();

        CurrentMission = new List<MissionInfo>();
        for (int i = 0; i < pickedIndexes.Count; i++)
        {
            CurrentMission.Add(MissionData.Infos[pickedIndexes[i]]);
        }

        for (int i = 0; i < CurrentMission.Count; i++)
        {
            MissionProgress.Add(new CurrentMission(this.CurrentMission[i].Type));
        }
        UpdateUIMission();
    }

    private void ProgressMission(TypeQuest typeComplete)
    {
        // Every progress entry of this type increments, and unlike achievements there is no cap.
        // The change is not saved here.
        List<CurrentMission> missionProgresses = MissionProgress.FindAll(s => s.Type == typeComplete);
        // This checks that the type exists anywhere in MissionData, not only in today's set.
        List<MissionInfo> missionInfos = MissionData.Infos.FindAll(s => s.Type == typeComplete);

        if (missionInfos.Count == 0 || missionProgresses.Count == 0)
        {
            return;
        }

        for (int i = 0; i < missionProgresses.Count; i++)
        {
            missionProgresses[i].Current++;
        }
        UpdateUIMission();
    }

    public void GetRewardMission(TypeQuest typeGet, Vector2 position)
    {
        CurrentMission mission = MissionProgress.Find(s => s.Type == typeGet);
        // Uses the first MissionData entry of this type for the needed count and the rewards.
        MissionInfo info = MissionData.Infos.Find(s => s.Type == typeGet);

        if (mission == null || info == null)
        {
            return;
        }

        // WasGet blocks a second claim of the same mission.
        if (mission.WasGet || info.NumberNeeded > mission.Current)
        {
            Debug.Log("Cant get reward");
            return;
        }

        mission.WasGet = true;
        Debug.Log(string.Format("Get item Gold {0}, Gem {1} and Fuel {2}", info.RewardGold, info.RewardGem, info.RewardFuel));

        GameData.Instance.PlayerInfo.GetReward(new CurrencyReward(info.RewardGold, info.RewardGem, info.RewardFuel));

        var amount = info.RewardGold != 0 ? info.RewardGold : info.RewardGem != 0 ? info.RewardGem : info.RewardFuel;

        EffectCurrency.Instance.IconFlow(position, amount, info.RewardGold != 0 ? TypeReward.Gold : info.RewardGem != 0 ? TypeReward.Gem : TypeReward.Gas);

        SaveMission();
        UpdateUIMission();
    }

    /// <summary>
    /// Claims by position in MissionProgress, and looks up the reward info by that entry's type.
    /// </summary>
    public void GetRewardMission(int index, Vector2 position)
    {
        if (this.MissionProgress.Count <= index || index < 0)
        {
            return;
        }
        CurrentMission mission = MissionProgress[index];
        MissionInfo info = MissionData.Infos.Find(s => s.Type == mission.Type);

        if (mission == null || info == null)
        {
            return;
        }

        if(MissionProgress[index].WasGet)
        {
            return;
        }

        if (info.NumberNeeded > mission.Current)
        {
            Debug.Log("Cant get reward from mission");
            return;
        }

        MissionProgress[index].WasGet = true;
        Debug.Log(string.Format("Get item Gold {0}, Gem {1} and Fuel {2}", info.RewardGold, info.RewardGem, info.RewardFuel));

        GameData.Instance.PlayerInfo.GetReward(new CurrencyReward(info.RewardGold, info.RewardGem, info.RewardFuel));

        var amount = info.RewardGold != 0 ? info.RewardGold : info.RewardGem != 0 ? info.RewardGem : info.RewardFuel;

        EffectCurrency.Instance.IconFlow(position, amount, info.RewardGold != 0 ? TypeReward.Gold : info.RewardGem != 0 ? TypeReward.Gem : TypeReward.Gas);

        SaveMission();
        UpdateUIMission();
    }
    /// <summary>
    /// Forwards one gameplay event to both the achievement and the mission trackers. Neither one
    /// saves.
    /// </summary>
    public void Progress(TypeQuest typeQuest)
    {
        ProgressAchieve(typeQuest);
        ProgressMission(typeQuest);
    }
    [ContextMenu("Save data")]
    public void SaveData()
    {
        SaveAchievement();
        SaveMission();
    }
    private void SaveAchievement()
    {
        PlayerPrefs.SetString(_achievementFile, JsonHelper.ToJson(AchieveProgress));
    }

    private void SaveMission()
    {
        PlayerPrefs.SetString(_missionFileProgress, JsonHelper.ToJson(MissionProgress));
        PlayerPrefs.SetString(_missionFile, JsonHelper.ToJson(this.CurrentMission));
        // The date is stored with the missions so LoadMission can tell whether they belong to
        // today.
        PlayerPrefs.SetString(_currentDateMission, _currentDate);
    }

    [ContextMenu("Load Data")]
    public void LoadData()
    {
        // Missions load first because they may be rerolled and saved before the badges are
        // counted.
        LoadMission();
        LoadAchievement();
        UpdateUIMission();
        UpdateUiAchievement();
        LoadAvatar();
    }

    private void LoadAchievement()
    {
        AchieveProgress = JsonHelper.FromJson<AchiveGameData>(PlayerPrefs.GetString(_achievementFile, string.Empty));
    }
    private void LoadMission()
    {
        var savedDate = PlayerPrefs.GetString(_currentDateMission);
        _currentDate = DateTime.Now.ToShortDateString();
        // Compares two culture-formatted date strings. Any difference, such as a new day, discards
        // saved progress and rolls a new set.
        if (savedDate == _currentDate)
        {
            MissionProgress = JsonHelper.FromJson<CurrentMission>(PlayerPrefs.GetString(_missionFileProgress, string.Empty));
            CurrentMission = JsonHelper.FromJson<MissionInfo>(PlayerPrefs.GetString(_missionFile, string.Empty));
        }
        else
        {
            RandomMission();
            SaveMission();
        }
    }

    private void UpdateUIMission()
    {
        int readyCount = 0;
        for (int i = 0; i < this.CurrentMission.Count; i++)
        {
            // Pairs MissionProgress[i] with CurrentMission[i] by position. A mission counts as
            // ready when it is unclaimed and its count has reached NumberNeeded.
            if (!this.MissionProgress[i].WasGet && this.MissionProgress[i].Current >= this.CurrentMission[i].NumberNeeded)
            {
                readyCount++;
            }
        }
        // The badge shows the number of claimable items, or is hidden when there are none.
        if (_noticeMission)
        {
            if (readyCount != 0)
            {
                _noticeMission.gameObject.SetActive(true);
                _noticeMission.GetComponentInChildren<Text>().text = readyCount.ToString();
            }
            else
            {
                _noticeMission.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateUiAchievement()
    {
        int readyCount = 0;
        // Matches AchieveProgress to AchievementData.Infos by index, in the order Init builds
        // them, and stops at the shorter list.
        for (int i = 0; i < this.AchieveProgress.Count && i < this.AchievementData.Infos.Count; i++)
        {
            if (this.AchievementData.Infos[i].Infos.Count > AchieveProgress[i].Level && AchieveProgress[i].CurrentNumber >= this.AchievementData.Infos[i].Infos[AchieveProgress[i].Level].NumberNeeded)
            {
                readyCount++;
            }
        }
        if (_noticeAchievement)
        {
            if (readyCount != 0)
            {
                _noticeAchievement.gameObject.SetActive(true);
                _noticeAchievement.GetComponentInChildren<Text>().text = readyCount.ToString();
            }
            else
            {
                _noticeAchievement.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Editor context-menu helpers that feed fake events to exercise progress and claiming.
    /// </summary>
    [ContextMenu("Test Play game")]
    public void TestPlayGame()
    {
        for (int i = 0; i < 10; i++)
        {
            Progress(TypeQuest.PlayGame);
        }
    }

    [ContextMenu("TestGetItemMission ")]
    public void TestGetItemMission()
    {
        GetRewardMission(TypeQuest.PlayGame, Vector2.zero);
    }

    [ContextMenu("Test use item")]
    public void TestUseItem()
    {
        Progress(TypeQuest.UseItem);
    }

    //-----------------Avatar--------------//

    [ContextMenu("save avatar")]
    public void SaveAvatar()
    {
        PlayerPrefs.SetString(this._unlockAvatarProgress, JsonHelper.ToJson(this.AllAvatarProgress));
    }

    private void LoadAvatar()
    {
        string savedProgress = PlayerPrefs.GetString(_unlockAvatarProgress);
        // An empty stored string means nothing was ever saved, so fresh counters are built and
        // saved.
        if (savedProgress != string.Empty)
        {
            this.AllAvatarProgress = JsonHelper.FromJson<AvatarProgress>(PlayerPrefs.GetString(this._unlockAvatarProgress));
        }
        else
        {
            CreateAvatarProgress();
            SaveAvatar();
        }
    }
    
    private void CreateAvatarProgress()
    {
        this.AllAvatarProgress = new List<AvatarProgress>();
        if (this.AllAvatarProgress.Count == 0)
        {
            var avatarInfor = GameData.Instance.AvatarData.AvatarInfor;
            for (int i = 0; i < avatarInfor.Count; i++)
            {
                AvatarProgress avatarProgress = new AvatarProgress();
                avatarProgress.Type = avatarInfor[i].Type;

                // Boss-type counters start from the player's current level or best wave. Every
                // other type starts at 0.
                if (avatarProgress.Type == AvatarMissionType.DefeatBoss)
                    avatarProgress.Number = GameData.Instance.PlayerInfo.CurrentLevel;
                else if (avatarProgress.Type == AvatarMissionType.DefeatHalloweenBoss)
                    avatarProgress.Number = GameData.Instance.PlayerInfo.halloweenBestWave;
                
                this.AllAvatarProgress.Add(avatarProgress);
            }

        }
        SaveAvatar();
    }

    private void AddMoreProgress()
    {

    }

    /// <summary>
    /// With isAdd, each entry of the type gains number. Otherwise each is overwritten, so
    /// (DefeatBoss, 12, false) sets it to 12. The result is saved immediately.
    /// </summary>
    public void AddAvatarProgress(AvatarMissionType type, int number = 1, bool isAdd = true)
    {
        if (isAdd)
        {
            this.AllAvatarProgress.FindAll(item => item.Type == type).ForEach(item => item.Number += number);
        }
        else
        {
            this.AllAvatarProgress.FindAll(item => item.Type == type).ForEach(item => item.Number = number);
        }
        SaveAvatar();
    }
}

/// <summary>
/// Serializable per-type achievement state: the claimed tier in Level and the running count in
/// CurrentNumber.
/// </summary>
[System.Serializable]
public class AchiveGameData
{
    public string Name;
    public TypeQuest Type;
    public int Level;
    public int CurrentNumber;
    public Action<AchiveGameData> UpdateData;


    public AchiveGameData()
    {
        SetName();
    }

    public AchiveGameData(TypeQuest type)
    {
        this.Type = type;
        SetName();
    }

    public AchiveGameData(int level, int currentNumber, TypeQuest type)
    {
        this.Level = level;
        this.CurrentNumber = currentNumber;
        this.Type = type;
        SetName();
    }

    /// <summary>
    /// Adds a space before each capital after the first, so "PlayGame" becomes "Play Game". The
    /// extra i++ skips past the capital that the insert shifted right.
    /// </summary>
    private void SetName()
    {
        string typeName = Type.ToString();
        for (int i = 1; i < typeName.Length; i++)
        {
            if (Char.IsUpper(typeName[i]))
            {
                typeName = typeName.Insert(i, " ");
                i++;
            }
        }
        this.Name = typeName;
    }
}

/// <summary>
/// Serializable counter for one avatar unlock mission type.
/// </summary>
[System.Serializable]
public class AvatarProgress
{
    public AvatarMissionType Type;
    public int Number;
}
