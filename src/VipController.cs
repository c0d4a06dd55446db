using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// The VIP membership's dates: the day it was bought, and the days its daily gems were claimed.
/// It lasts PackData.VipPack.Days days from the day bought. Stored as one JSON string under Key.
/// </summary>
[Serializable]
public class VipController
{
    const string Key = "VipController";

    /// <summary>
    /// DateTime.Ticks of the day bought.
    /// </summary>
    public long BoughtDay;
    /// <summary>
    /// Short dates, as VipPopup compares them with today.
    /// </summary>
    public List<string> ClaimDays = new List<string>();
    /// <summary>
    /// True when remove-ads was owned before VIP, so ending VIP keeps it.
    /// </summary>
    public bool IsBoughtRemoveAds;

    public bool IsClaimDaily
    {
        get { return ClaimDays.Contains(DateTime.Today.ToShortDateString()); }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
    }

    public void LoadData()
    {
        string data = PlayerPrefs.GetString(Key);
        if (data != string.Empty)
        {
            VipController temp = JsonUtility.FromJson<VipController>(data);
            BoughtDay = temp.BoughtDay;
            ClaimDays = temp.ClaimDays ?? new List<string>();
            IsBoughtRemoveAds = temp.IsBoughtRemoveAds;
        }
    }

    public void SetBoughtDay()
    {
        BoughtDay = DateTime.Today.Ticks;
        ClaimDays.Clear();
        SaveData();
    }

    public void BoughtRemoveAds()
    {
        IsBoughtRemoveAds = true;
        SaveData();
    }

    public void SetClaimDaily(bool isClaimed)
    {
        string today = DateTime.Today.ToShortDateString();
        ClaimDays.Remove(today);
        if (isClaimed)
        {
            ClaimDays.Add(today);
        }
        SaveData();
    }

    /// <summary>
    /// Whole days since the day bought: 0 on that day.
    /// </summary>
    public int GetDayCount()
    {
        return (DateTime.Today - new DateTime(BoughtDay)).Days;
    }

    /// <summary>
    /// Ends the membership once VipPack.Days days have passed since the day bought. Ads come back
    /// unless remove-ads was owned before.
    /// </summary>
    public void CheckOutDate()
    {
        var gameData = MonoService<GameData>.Instance;
        if (!gameData.PlayerInfo.PlayerProfile.IsVip || GetDayCount() < gameData.PackData.VipPack.Days)
        {
            return;
        }

        gameData.PlayerInfo.SetVip(false);
        if (!IsBoughtRemoveAds)
        {
            GameData.IsRemoveAds = false;
        }
        ClaimDays.Clear();
        SaveData();
    }
}
