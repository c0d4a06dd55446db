/*
 * Configures boss-battle rewards per difficulty and keeps the player's unlock progress. Each mode
 * block carries a shared gift kind, gift count and fuel cost plus a list of per-boss entries.
 * ModeUnlockedBb loads the unlock indices from PlayerPrefs as JSON and creates and saves a default
 * record on first use.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BossBattleData", menuName = "Datas/BossBattleData")]
public class BossBattleData : ScriptableObject
{
    public static string LevelOfDiffKey = "LevelOfDifficultBB";
    private static ModeUnlockedBB _modeUnlockedBb;

    [Header("Easy Mode")] [Space(30)] public BossInfoEasyMode BossesInfoEasyMode = new BossInfoEasyMode();
    [Header("Medium Mode")] [Space(30)] public BossInfoMediumMode BossesInfoMediumMode = new BossInfoMediumMode();
    [Header("Hard Mode")] [Space(30)] public BossInfoHardMode BossesInfoHardMode = new BossInfoHardMode();

    public static ModeUnlockedBB ModeUnlockedBb
    {
        get
        {
            // The first read fetches the saved record; when nothing parses, a new record with
            // every index at zero is created and written under its own key.
            if (_modeUnlockedBb == null)
            {
                var modeUnlockedBb = JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString("UnlockedBBKey"));
                if (modeUnlockedBb != null)
                {
                    _modeUnlockedBb = modeUnlockedBb;
                }
                else
                {
                    _modeUnlockedBb = new ModeUnlockedBB();
                    PlayerPrefs.SetString(_modeUnlockedBb.UnlockedBBKey, JsonUtility.ToJson(_modeUnlockedBb));
                }
            }

            // Every read reloads from PlayerPrefs, so a value passed to the setter is replaced on
            // the next get unless it was saved under the record's UnlockedBBKey first.
            _modeUnlockedBb =
                JsonUtility.FromJson<ModeUnlockedBB>(PlayerPrefs.GetString(_modeUnlockedBb.UnlockedBBKey));
            return _modeUnlockedBb;
        }

        set { _modeUnlockedBb = value; }
    }
}

[System.Serializable]
public class BossBattleInfo
{
    [Header("BOSS KEY")] public int BossKey;
    [Header("-----------------Choose only one of three Rewards-------------------------")]
    public List<int> Gifts;
    public int Gem;
    public int Coin;
    public int GemSkipPrice;
}

[System.Serializable]
public class BossInforBase
{
    public int KindOfGift;
    public int NumOfGift;
    public int FuelNeed;
}

[System.Serializable]
public class BossInfoEasyMode : BossInforBase
{
    public List<BossBattleInfo> BossesInfoEasyMode = new List<BossBattleInfo>();
}

[System.Serializable]
public class BossInfoMediumMode : BossInforBase
{
    public List<BossBattleInfo> BossesInfoMediumMode = new List<BossBattleInfo>();
}

[System.Serializable]
public class BossInfoHardMode : BossInforBase
{
    public List<BossBattleInfo> BossesInfoHardMode = new List<BossBattleInfo>();
}

public class ModeUnlockedBB
{
    public int EasyUnlockedIndex;
    public int MediumUnlockedIndex;
    public int HardUnlockedIndex;

    public int EasyUnlockedUiIndex;
    public int MediumUnlockedUiIndex;
    public int HardUnlockedUiIndex;
    
    /// <summary>
    /// This key is serialized along with the indices, and its value is the key the getter reads
    /// back.
    /// </summary>
    public string UnlockedBBKey = "UnlockedBBKey";
}
