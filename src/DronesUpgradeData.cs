/*
 * Drone catalogue asset and the per-drone upgrade data behind it. Each drone has base stats and an
 * ordered list of levels, and lookups go by exact name. Display text switches between power and
 * damage according to the current game type read from a service. ToShipData copies a drone into
 * the AircraftDataShow shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DronesUpgradeData", menuName = "Datas/DronesUpgradeData")]
public class DronesUpgradeData : ScriptableObject
{
    public List<DroneUpgradeData> Drones = new List<DroneUpgradeData>();

    /// <summary>
    /// Ordinal, case-sensitive name match; returns -1 when no drone has that name.
    /// </summary>
    public int GetIndex(string droneName)
    {
        return Drones.FindIndex(drone =>
        {
            return string.Compare(drone.Name, droneName, StringComparison.Ordinal) == 0;
        });
    }
}

[System.Serializable]
public class DroneUpgradeData
{
    public Sprite Icon;
    public string Name;
    public string Description;
    public float BulletDame;
    public int NumberStar;
    public int CombatPower;
    public int VideoCount;

    public int CoinPrice;
    public int GemPrice;
    public int LevelUnlock;
    public Region Region;
    public List<DroneLevelData> Levels = new List<DroneLevelData>();
    /// <summary>
    /// Level 0 or -1 returns the base CombatPower. Higher levels are clamped to Levels.Count and
    /// read Levels[level - 1], so with 3 levels a currentLevel of 5 reads Levels[2].
    /// </summary>
    public string GetBase(int currentLevel)
    {
        int level = currentLevel > Levels.Count ? Levels.Count : currentLevel;
        return currentLevel == -1 || currentLevel == 0 ? CombatPower.ToString() : Levels[level - 1].CombatPower.ToString();
    }
    /// <summary>
    /// Level -1 shows the drone description and base stat. Otherwise the index is clamped to the
    /// last level, and the label drops "Next" once level reaches Levels.Count. Damage is scaled by
    /// 100, so a Dam of 0.25 shows as "Next damage: 25".
    /// </summary>
    public string ToString(int level)
    {
        string description = string.Empty;
        var type = Sydelio.Common.Service<Sydelio.GamePlayState>.Instance.TypeGame;
        bool isCombatPower = type == Sydelio.TypeGame.CombatPower;
        string stat = string.Empty;
        if (level == -1)
        {
            description = Description;
            stat = isCombatPower ? "Base power: " + CombatPower :
                      "Base damage: " + (BulletDame * 100f);
        }
        else
        {
            DroneLevelData levelData = Levels[level >= Levels.Count ? Levels.Count - 1 : level];
            description = levelData.Description;
            stat = isCombatPower ? (level >= Levels.Count ? "Power: " : "Next power: ") + levelData.CombatPower :
                      (level >= Levels.Count ? "Damage: " : "Next damage: ") + (levelData.Dam * 100f);
        }
        return description + "\n" + stat;
    }
    public AircraftDataShow ToShipData()
    {
        AircraftDataShow shipData = new AircraftDataShow
        {
            Icon = Icon,
            Name = Name,
            Description = Description,
            BulletDame = BulletDame,
            Star = NumberStar,
            Region = this.Region,
            GemPrice = GemPrice,
            CoinPrice = CoinPrice,
            VideoCount = VideoCount,
            CombatPower = CombatPower,
            LevelUnlock = LevelUnlock
        };
        // Only combat power, description and prices carry over per level; FireRate, Dam and
        // BulletSpeed are not copied.
        shipData.Levels = new List<ShipLevelData>();
        for (int i = 0; i < Levels.Count; i++)
        {
            shipData.Levels.Add(new ShipLevelData
            {
                CombatPower = Levels[i].CombatPower,
                Description = Levels[i].Description,
                Coin = Levels[i].Coin,
                Gem = Levels[i].Gem
            });
        }
        return shipData;
    }
}

[System.Serializable]
public class DroneLevelData
{
    public float FireRate;
    public float Dam;
    public float BulletSpeed;
    public int CombatPower;
    public int Coin;
    public int Gem;
    public string Description;
}
