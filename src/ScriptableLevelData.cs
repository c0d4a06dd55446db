/*
 * Level layout data: fuel cost, coin rewards, required combat power and an ordered list of waves.
 * Each wave combines movement settings with a DOTween Ease and a 7 by 7 grid of enemy slots. It
 * also holds paths made of grid cells, item and gift box drops, attack timing, difficulty
 * settings, boss hit point stages and rock showers. PathInfor keeps its cells unique by row and
 * column, so cell order doubles as the order GetIndex reports.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class LevelData : ScriptableObject
{
    public int FuelCost = 2;
    public int CoinReward = 1000;
    public int ReFightCoinReward = 1000;
    public int CombatPower = 1000;
    public List<WaveData> Waves = new List<WaveData>();
}
[System.Serializable]
public class CombatDiff
{
    public float TimeFireRate = 0;
    public float FireRateDecrease;
    public float TimeEnemyAttack = 0;
    public float EnemyAttackDecease;
    public bool IsIncreaseNumberFire = false;
    public int TimeIncreaseNumberFire = 0;
}
[System.Serializable]
public class WaveData
{
    public WaveType WaveType;
    public float FireRate = 1;
    public float Hp = 1;
    public bool HasPower = false;
    public bool NoDam = false;
    public bool DestroyOnFinish = false;
    public IdleType IdleType;
    public Ease Ease;

    public ItemsWaveData Items = new ItemsWaveData();
    public List<EnemyRowData> Enemies;
    public int NumEnemyAttack = 0;
    public bool IsTeam = true;
    public float TimeMove = 1;
    public List<PathInfor> Paths = new List<PathInfor>();
    
    public CombatDiff CombatDiff = new CombatDiff();

    public GiftBoxWaveData GiftBox = new GiftBoxWaveData();
    public float SpeedMoveAttack = 5;
    public float DistanceTimeAttack = 0.3f;
    public float LoopTimeAttack = 2;

    public bool UseWarning = false;
    public List<Vector3> WarningPositions;
    public BossHpsInfor Boss = new BossHpsInfor();
    public RockData Rock = new RockData();

    public bool IsShow = true;

    /// <summary>
    /// Pre-fills the grid so every wave starts with 7 EnemyRowData entries of 7 slots each, all
    /// with EnemyId -1 and PathId 0. Indices 0 to 6 therefore exist at both levels from the start.
    /// </summary>
    public WaveData()
    {
        Enemies = new List<EnemyRowData>();
        for (int i = 0; i < 7; i++)
        {
            EnemyRowData row = new EnemyRowData();
            for (int j = 0; j < 7; j++)
            {
                row.Rows.Add(new EnemyWaveData());
            }
            Enemies.Add(row);
        }
    }
}
[System.Serializable]
public class EnemyRowData
{
    public List<EnemyWaveData> Rows = new List<EnemyWaveData>();
}
[System.Serializable]
public class EnemyWaveData
{
    public int PathId;
    public int EnemyId = -1;
}
[System.Serializable]
public class RockData
{
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public int NumSmall;
    public int NumNormal;
    public int NumBig;
    public float Range = 3;
    public float Speed = 3;
    public float Duration = 5;
}
[System.Serializable]
public class PathInfor
{
    public float DelayTime = 0;
    public int Index;
    public Vector2 Offset;
    public bool FlipX = false;
    public bool FlipY = false;
    public float Distance = 0.3f;
    public float MoveSpeed = 4;
    public List<Cell> Cells = new List<Cell>();

    /// <summary>
    /// Adds only when no stored cell has the same Row and Coll, so the list holds each grid
    /// position once, in the order added.
    /// </summary>
    public void AddCell(Cell cell)
    {
        if (Cells.Find(c => c.Row == cell.Row && c.Coll == cell.Coll) == null)
        {
            Cells.Add(cell);
        }
    }
    /// <summary>
    /// Matches by coordinates, not by reference, so any Cell with the same Row and Coll removes the
    /// stored one; no match does nothing.
    /// </summary>
    public void RemoveCell(Cell cell)
    {
        var found = Cells.Find(c => c.Row == cell.Row && c.Coll == cell.Coll);
        if (found != null)
        {
            Cells.Remove(found);
        }
    }
    public void RemoveCell(int row, int coll)
    {
        var found = Cells.Find(c => c.Row == row && c.Coll == coll);
        if (found != null)
        {
            Cells.Remove(found);
        }
    }

    /// <summary>
    /// True when a stored cell has these coordinates.
    /// </summary>
    public bool HasCell(int row,int coll)
    {
        var found = Cells.Find(c => c.Row == row && c.Coll == coll);
        if(found != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Position of the cell within Cells, which follows insertion order; -1 when the grid position
    /// is not on this path.
    /// </summary>
    public int GetIndex(int row, int coll)
    {
        var found = Cells.Find(c => c.Row == row && c.Coll == coll);
        if (found != null)
        {
            return Cells.IndexOf(found);
        }
        return -1;
    }
}
[System.Serializable]
public class Cell
{
    public int Row;
    public int Coll;
}
[System.Serializable]
public class ItemsWaveData
{
    public int NumEnemiesCanHaveItem;
    public List<ItemWaveData> List = new List<ItemWaveData>();
}
[System.Serializable]
public class ItemWaveData
{
    public ItemType Type;
    public int Num;
}
[System.Serializable]
public class GiftBoxWaveData
{
    public int NumGiftBox;
    public float Duration;
    public float Speed;
}
[System.Serializable]
public class BossHpsInfor
{
    public int BossIndex = 1;
    public List<BossHpInfor> Hps = new List<BossHpInfor>();
}
[System.Serializable]
public class BossHpInfor
{
    public int Hp;
    public int NumItem = 0;
}
