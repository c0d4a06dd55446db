/*
 * Describes ships as inspector-edited upgrade data in a ScriptableObject asset. Each
 * ShipUpgradeData has base stats, prices and a list of per-level ShipLevelData, with helpers that
 * turn a current level into power or description text. ToShipData copies an entry into an
 * AircraftDataShow, which adds display state and implements IItemShowable for list views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShipsUpgradeData", menuName = "Datas/ShipsUpgradeData")]
public class ShipsUpgradeData : ScriptableObject
{
    public List<ShipUpgradeData> Ships = new List<ShipUpgradeData>();

    public int GetIndex(string shipName)
    {
        // Exact, case-sensitive ordinal match on Name; returns -1 when no ship matches.
        return Ships.FindIndex(ship => string.Compare(ship.Name, shipName, StringComparison.Ordinal) == 0);
    }
}

[Serializable]
public class ShipUpgradeData
{
    public Sprite Icon;
    public string Name;
    public string Description;
    public float BulletDame;
    public Region Region;
    public SpecialEvent Event;
    public int VideoCount;
    public int CombatPower;
    public int LevelUnlock;
    public int Star = 1;
    public List<ShipLevelData> Levels = new List<ShipLevelData>();
    public int GemPrice = 5;
    public int CoinPrice = 100;

    public ShipUpgradeData()
    {
        // Every new entry starts with 20 blank levels.
        Levels = new List<ShipLevelData>();
        for (var i = 0; i < 20; i++)
        {
            Levels.Add(new ShipLevelData());
        }
    }


    public string GetBase(int currentLevel)
    {
        // Levels are 1-based here. Level 0 or -1 returns the base CombatPower, and levels past the
        // end use the last entry: with 20 levels, 25 reads Levels[19].
        var index = currentLevel > Levels.Count ? Levels.Count : currentLevel;
        return currentLevel == -1 || currentLevel == 0 ? CombatPower.ToString() : Levels[index - 1].CombatPower.ToString();
    }

    public string ToString(int level)
    {
        var des = string.Empty;
        var basic = string.Empty;
        // Level -1 shows the base text. Otherwise Levels[level] is shown as the next power, or the
        // last entry as the plain power once level reaches the count: level 3 reads Levels[3] as
        // next power.
        if (level == -1)
        {
            des = Description;
            basic = "Base power: " + CombatPower;
        }
        else
        {
            var data = Levels[level >= Levels.Count ? Levels.Count - 1 : level];
            des =  data.Description;
            basic = (level >= Levels.Count ? "Power: " : "Next power: ") + data.CombatPower;
        }

        return des + "\n" + basic;
    }

    protected string GetCombatPower(int level)
    {
        // Converted to a 0-based index; zero or below gives the base CombatPower, and values past
        // the end use the last level.
        level -= 1;
        return (level < 0 ? CombatPower : Levels[level >= Levels.Count ? Levels.Count - 1 : level].CombatPower).ToString();
    }

    public AircraftDataShow ToShipData()
    {
        return new AircraftDataShow()
        {
            Icon = Icon,
            Name = Name,
            Description = Description,
            BulletDame = BulletDame,
            Star = Star,
            Region = Region,
            Event = Event,
            Levels = Levels,
            GemPrice = GemPrice,
            CoinPrice = CoinPrice,
            VideoCount = VideoCount,
            CombatPower = CombatPower,
            LevelUnlock = LevelUnlock
        };
    }
}

public class AircraftDataShow : ShipUpgradeData, IItemShowable
{
    public int Order;
    public int CurrentLevel;
    public int VideoSeen;
    public bool IsUnlock;

    public int OrderInList => Order;
    public Sprite IconShow => Icon;
    public string NameShow => Name;
    public string DescriptionShow => ToString(CurrentLevel);
    public int NumberStarShow => Star; 

    /// <summary>
    /// Negative levels display as 0, so with 20 levels a CurrentLevel of -1 shows as 0 / 20.
    /// </summary>
    public string LevelShow =>
        (CurrentLevel <= 0 ? 0 : CurrentLevel) + " / " + Levels.Count;

    public bool IsSelected { get; set; }
    public string Info => "null_data";
    public string GetBonusLevel => "null_data";
    public string GetShortInfo => GetCombatPower(CurrentLevel);
    public CardType CardType => CardType.None;

    public bool IsEquip
    {
        // Compares Order with the equipped ship or drone index, chosen by
        // EquipmentPage.TypeItemSelected; returns false when no GameData instance exists.
        get
        {
            if (!MonoService<GameData>.Instance) return false;
            var indexEquip = EquipmentPage.TypeItemSelected == EquipmentType.Ship
                ? MonoService<GameData>.Instance.PlayerInfo.IndexShip
                : MonoService<GameData>.Instance.PlayerInfo.IndexDrone;
            return Order == indexEquip;
        }
    }
}

[Serializable]
public class ShipLevelData
{
    public int CombatPower;
    public int DamageIncrease;
    public string Description;
    public int Coin;
    public int Gem;
}
