/*
 * Keeps two pending reward tallies, a three-slot currency list and a nine-slot endless-mode list,
 * plus endless progress, and saves the whole object as JSON under one PlayerPrefs key. LoadData
 * must run first because it fills empty lists with zeros. The Get methods only add to a slot in
 * memory; AddCurrency or EarnEndlessReward pays a tally out to the player and zeroes it.
 */
using System;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

[Serializable]
public class BackupData
{
    const string Key = "BackupData";
    
    //ray = 0; globe = 1; fuel = 2
    public List<int> treasureCurrency;

    #region Endless 

    public List<int> EndlessReward;
    public int EndlessScore;
    public int EndlessRound;
    public bool EndlessIsQuitApp;
    #endregion

    public void SaveData()
    {
        PlayerPrefs.SetString(Key, JsonUtility.ToJson(this));
    }

    public void LoadData()
    {
        string data = PlayerPrefs.GetString(Key);
        if (data != string.Empty)
        {
            // JsonUtility.FromJson builds a new object, so each field is copied onto this one.
            BackupData temp = JsonUtility.FromJson<BackupData>(data);
            treasureCurrency = temp.treasureCurrency;
            EndlessReward = temp.EndlessReward;
            EndlessScore = temp.EndlessScore;
            EndlessRound = temp.EndlessRound;
            EndlessIsQuitApp = temp.EndlessIsQuitApp;
        }

        if (treasureCurrency == null || treasureCurrency.Count == 0)
        {
            treasureCurrency = new List<int> {0, 0, 0};
        }

        if (EndlessReward == null || EndlessReward.Count == 0)
        {
            EndlessReward = new List<int>();
            for (int i = 0; i < 9; i++)
            {
                EndlessReward.Add(0);
            }
        }
    }

    public void ClearCurrency()
    {
        for (int i = 0; i < treasureCurrency.Count; i ++)
        {
            treasureCurrency[i] = 0;
        }
        
        SaveData();
    }

    public void AddCurrency()
    {
        // Slots 0, 1 and 2 are paid as gold, gems and fuel; ClearCurrency then zeroes and saves
        // them.
        MonoService<GameData>.Instance.PlayerInfo.AddGold(treasureCurrency[0]);
        MonoService<GameData>.Instance.PlayerInfo.AddGem(treasureCurrency[1]);
        MonoService<GameData>.Instance.PlayerInfo.AddFuel(treasureCurrency[2]);
        ClearCurrency();
    }

    public void GetCurrency(int index, int number)
    {
        // Changes memory only; an index outside the list throws.
        treasureCurrency[index] += number;
    }
    
    // endless
    public void GetEndlessReward(int index, int number)
    {
        EndlessReward[index] += number;
    }

    public void EarnEndlessReward()
    {
        var info = MonoService<GameData>.Instance.PlayerInfo;
        var inventory = MonoService<GameData>.Instance.Inventory;
        
        for (int i = 0; i < EndlessReward.Count; i++)
        {
            // Slots 0 to 5 go to the player as EndlessRewardType i. Later slots go to the
            // inventory as TreasureType i - 6, so slot 8 becomes TreasureType 2. Each slot is
            // zeroed after payout, then player, inventory and this object are saved.
            if (i <= 5)
            {
                info.AddEndlessReward((EndlessRewardType) i, EndlessReward[i], i - 2);
            }
            else
            {
                inventory.AddTreasure((TreasureType) (i - 6), EndlessReward[i]);
            }
            EndlessReward[i] = 0;
        }
        info.SaveData();
        inventory.SaveData();
        SaveData();
    }

    public void ClearEndless()
    {
        // Resets round and score but keeps the reward tally, which EarnEndlessReward pays out.
        EndlessRound = 0;
        EndlessScore = 0;
        EndlessIsQuitApp = false;
        SaveData();
    }

    public void OnEndlessPause(bool isQuitApp)
    {
        EndlessIsQuitApp = isQuitApp;
        SaveData();
    }

    public bool IsHasReward()
    {
        for (int i = 0; i < EndlessReward.Count; i++)
        {
            if (EndlessReward[i] > 0)
                return true;
        }

        return false;
    }

    public void SeeReward()
    {
        for (int i = 0; i < EndlessReward.Count; i++)
        {
            Debug.Log(EndlessReward[i]);
        }
    }
}
