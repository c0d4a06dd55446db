/*
 * Tracks a 28-day daily reward cycle. The claim flags are stored as JSON in PlayerPrefs; the
 * current slot and the last claim date go straight through PlayerPrefs on every access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable] 
public class UserDailyRewardInfor
{
    public int CurIndex
    {
        get { return PlayerPrefs.GetInt("DRCurIndex");}
        set { PlayerPrefs.SetInt("DRCurIndex", value); }
    }

    public string CurDay
    {
        get { return PlayerPrefs.GetString("DRCurDay");}
        set { PlayerPrefs.SetString("DRCurDay",value); }
    }
    
    public List<UserDailyRewardDayInfor> Days = new List<UserDailyRewardDayInfor>();

    public string DailyRewardFile = "DailyRewardInfor";

    public void LoadData()
    {
        Days.Clear();
        string data = PlayerPrefs.GetString(DailyRewardFile);
        if (data != string.Empty)
        {
            Days = JsonHelper.FromJson<UserDailyRewardDayInfor>(data);
        }
        else
        {
            for (int i = 0; i < 28; i++)
                Days.Add(new UserDailyRewardDayInfor());
        }

        // A claimed slot advances once the saved date differs from today. If slot 27 is claimed
        // and a new day starts, the index becomes 28, wraps to 0, and every flag is cleared and
        // saved.
        if (Days[CurIndex].Claimed == 1 && CurDay != GetDateTimeNow())
        {
            CurIndex++;
            if (CurIndex >= 28)
            {
                CurIndex = 0;
                for (int i = 0; i < Days.Count; i++)
                {
                    Days[i].Claimed = 0;
                }
                SaveData();
            }
        }
    }

    private string GetDateTimeNow()
    {
        return System.DateTime.Now.ToShortDateString();
    }

    public bool CheckCurDay()
    {
        // The reward is due when the current slot is unclaimed and no claim was made today.
        return CurIndex < Days.Count && Days[CurIndex].Claimed  == 0 && CurDay != GetDateTimeNow();
    }

    public void SetClaimed()
    {
        // CurDay is saved at once; the flag is saved only when SaveData runs.
        Days[CurIndex].Claimed = 1;
        CurDay = System.DateTime.Now.ToShortDateString();
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(DailyRewardFile, JsonHelper.ToJson(Days));
    }
}

[Serializable] 
public class UserDailyRewardDayInfor
{
    public int Claimed;
}
