/*
 * Carries the subset of player state exchanged online. PlayerInfo.BackupOnline fills the stat
 * fields and RestoreOnline reads them back, while Ships and Drones start as empty lists. ToString
 * renders the object as JSON through the Nakama.TinyJson ToJson extension.
 */
using System.Collections.Generic;
using Nakama.TinyJson;

public class PlayerServerInfo
{
    #region Original stats

    public int Gold;

    public int Gem;

    public int IndexShip;
    public List<int> NumberItem;

    public List<int> HighestScore;

    public int EndlessHighestScore;
    public int EndlessHighestWave;

    public int CurrentLp;

    public int CurrentLevel;
    public int IndexDrone = -1;


    #endregion

    #region New data

    public List<ShipDataInfor> Ships = new List<ShipDataInfor>();
    public List<ShipDataInfor> Drones = new List<ShipDataInfor>();

    #endregion

    public override string ToString()
    {
        return this.ToJson();
    }
}
