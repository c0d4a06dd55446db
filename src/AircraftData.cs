/*
 * Holds the player's progress records for each ship and each drone, and keeps each list in
 * PlayerPrefs as JSON under its own key. The Load methods read the saved list and pad it with
 * unowned records (Level -1) until it matches the GameData upgrade lists, so both can share an
 * index. Buy, upgrade and unlock save at once by default. FinishGame only counts in memory and
 * leaves saving to a later Save call.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Sydelio.Common;
using Random = UnityEngine.Random;

[Serializable]
public class AircraftData
{
    /// <summary>
    /// PlayerPrefs keys for the two JSON lists: this one serves the ship methods and the next one
    /// the drone methods.
    /// </summary>
    private string _shipData = "shipData";
    private string _droneData = "droneData";
    public List<ShipDataInfor> Ships = new List<ShipDataInfor>();
    public List<ShipDataInfor> Drones = new List<ShipDataInfor>();

    public AircraftData()
    {
        Ships = new List<ShipDataInfor>();
        Drones = new List<ShipDataInfor>();
        
    }

    /// <summary>
    /// Fills each list with default records (Level -1) up to the given count; a count of zero or
    /// less leaves that list empty.
    /// </summary>
    public AircraftData(int numberShip, int numberDrone)
    {
        Ships = new List<ShipDataInfor>();
        Drones = new List<ShipDataInfor>();

        while (Ships.Count < numberShip)
            Ships.Add(new ShipDataInfor());

        while (Drones.Count < numberDrone)
            Drones.Add(new ShipDataInfor());
    }

    public void LoadShips()
    {
        string shipData = PlayerPrefs.GetString(_shipData);
        // PlayerPrefs.GetString returns an empty string for a missing key, so on a first run the
        // current list is kept and only the padding below fills it.
        if (shipData != string.Empty)
        {
            Ships = JsonHelper.FromJson<ShipDataInfor>(shipData);
        }

        //if ship level size < size of current ship list
        while (Ships.Count < MonoService<GameData>.Instance.ShipsUpgradeData.Ships.Count)
        {
            // Handles a saved list that is shorter than the upgrade data. For example, 3 saved
            // ships and 5 configured ships gives two new records with Level -1.
            Ships.Add(new ShipDataInfor() {Level = - 1, VideoSeen = 0});
        }

        // The first ship is always owned after loading: a level below 0 is raised to 0.
        if (Ships[0].Level < 0)
        {
            Ships[0].Level = 0;
        }
    }

    public void SaveShip()
    {
        PlayerPrefs.SetString(_shipData, JsonHelper.ToJson(Ships));
    }
    
    public void LoadDrone()
    {
        string droneData = PlayerPrefs.GetString(_droneData);
        if (droneData != string.Empty)
        {
            Drones = JsonHelper.FromJson<ShipDataInfor>(droneData);
        }
        
        //if ship level size < size of current ship list
        while (Drones.Count < MonoService<GameData>.Instance.DronesUpgradeData.Drones.Count)
        {
            Drones.Add(new ShipDataInfor() {Level = - 1, VideoSeen = 0});
        }
    }

    public void SaveDrone()
    {
        PlayerPrefs.SetString(_droneData, JsonHelper.ToJson(Drones));
    }
    

    /// <summary>
    /// Copies level, win and fight counts onto the existing records index by index, keeps IsUnlock
    /// and VideoSeen, then saves both lists. The local lists must be at least as long as the
    /// incoming ones, or the indexing throws.
    /// </summary>
    public void RestoreOnline(List<ShipDataInfor> ships, List<ShipDataInfor> drones)
    {
        for (int i = 0; i < ships.Count; i++)
        {
            Ships[i].Level = ships[i].Level;
            Ships[i].Win = ships[i].Win;
            Ships[i].Fight = ships[i].Fight;
        }

        for (int i = 0; i < drones.Count; i++)
        {
            Drones[i].Level = drones[i].Level;
            Drones[i].Win = drones[i].Win;
            Drones[i].Fight = drones[i].Fight;
        }

        SaveDrone();
        SaveShip();
    }

    public void BackupDataOnline(ref PlayerServerInfo info)
    {
        info.Ships = Ships;
        info.Drones = Drones;
    }

    public void FinishGame(bool isWin = false)
    {
        var playerInfor = MonoService<GameData>.Instance.PlayerInfo;
        FinishGame(playerInfor.IndexShip, playerInfor.IndexDrone, isWin);
    }
    
    /// <summary>
    /// An index outside a list skips only that list, so a game with no valid drone still counts for
    /// the ship.
    /// </summary>
    private void FinishGame(int shipUse, int droneUse, bool isWin)
    {
        if (shipUse < Ships.Count && shipUse >= 0)
        {
            Ships[shipUse].Win += isWin ? 1 : 0;
            Ships[shipUse].Fight ++;
        }
        
        if (droneUse < Drones.Count && droneUse >= 0)
        {
            Drones[droneUse].Win += isWin ? 1 : 0;
            Drones[droneUse].Fight ++;
        }
    }

    public float WinRateShip(int indexShip)
    {
        if (indexShip < Ships.Count && indexShip >= 0)
        {
            var shipData = Ships[indexShip];
            // Float division: 3 wins in 4 fights gives 0.75. With 0 fights it is 0/0, which yields
            // NaN instead of throwing.
            return (float)shipData.Win/ shipData.Fight;
        }

        return 0;
    }

    /// <summary>
    ///  return a pair of Sprite and name of Ship that unlock at currentLevel
    /// </summary>
    public List<Tuple<string, Sprite>> CheckShipUnlock(int currentLevel)
    {
        List<Tuple<string, Sprite>> result = new List<Tuple<string, Sprite>>();
        var data = MonoService<GameData>.Instance.ShipsUpgradeData;
        for (int i = 0; i < data.Ships.Count; i++)
        {
            // Walks the configured ships, so Ships must be at least that long; LoadShips ensures
            // this. Setting IsUnlock reports each ship once: a later call with the same level
            // skips it.
            if(data.Ships[i].LevelUnlock != currentLevel || Ships[i].IsUnlock)
                continue;
            result.Add( new Tuple<string, Sprite>(data.Ships[i].Name, data.Ships[i].Icon));
            Ships[i].IsUnlock = true;
        }

        if (result.Count > 0)
        {
            SaveShip();
        }

        return result;
    }
    
    /// <summary>
    ///  return a pair of Sprite and name of Drone that unlock at currentLevel
    /// </summary>
    public List<Tuple<string, Sprite>> CheckDroneUnlock(int currentLevel)
    {
        List<Tuple<string, Sprite>> result = new List<Tuple<string, Sprite>>();
        var data = MonoService<GameData>.Instance.DronesUpgradeData;
        for (int i = 0; i < data.Drones.Count; i++)
        {
            if(data.Drones[i].LevelUnlock != currentLevel || Drones[i].IsUnlock)
                continue;
            result.Add( new Tuple<string, Sprite>(data.Drones[i].Name, data.Drones[i].Icon));
            Drones[i].IsUnlock = true;
        }

        if (result.Count > 0)
        {
            SaveDrone();
        }

        return result;
    }

    public bool BuyShip(int shipIndex, bool isSave = true)
    {
        if (shipIndex >= Ships.Count || shipIndex < 0)
        {
            return false;
        }

        // Level -1 marks an unowned ship. Buying sets it to 0, leaves an owned ship's level alone,
        // and still returns true.
        if (Ships[shipIndex].Level < 0)
        {
            Ships[shipIndex].Level = 0;
        }
        if(isSave) SaveShip();
        return true;
    }

    public bool BuyDrone(int droneIndex)
    {
        if (droneIndex < Drones.Count && droneIndex >= 0)
        {
            if (Drones[droneIndex].Level < 0)
            {
                Drones[droneIndex].Level = 0;
            }
            SaveDrone();
            return true;
        }

        return false;
    }

    public bool IsShip(int index)
    {
        return (index < Ships.Count && index >= 0);
    }
    
    public bool IsDrone(int index)
    {
        return (index < Drones.Count && index >= 0);
    }
    
    public bool UpgradeShip(int shipIndex, int limitLevel, bool isSave = true)
    {
        if (!IsShip(shipIndex))
        {
            return false;
        }
        
        // The level rises by one only while it is at most limitLevel. With limitLevel 3, a ship at
        // level 3 goes to 4 and then stays there; true is returned either way.
        if (Ships[shipIndex].Level <= limitLevel)
        {
            Ships[shipIndex].Level += 1;
        }
        
        if(isSave) SaveShip();
        return true;
    }

    public bool UpgradeDrone(int droneIndex, int limitLevel, bool isSave = true)
    {
        if (!IsDrone(droneIndex))
        {
            return false;
        }
        
        if (Drones[droneIndex].Level <= limitLevel)
        {
            Drones[droneIndex].Level += 1;
        }
        
        if(isSave) SaveDrone();
        return true;
    }
}

[Serializable]
public class ShipDataInfor
{
    /// <summary>
    /// -1 means not owned; the buy methods and LoadShips raise it to 0.
    /// </summary>
    public int Level = -1;
    public bool IsUnlock = false;
    public int VideoSeen = 0;

    public int Win = 0;
    public int Fight = 0;
}
