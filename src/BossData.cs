/*
 * Defines the boss settings asset and the small classes it is built from. Those classes form an
 * inheritance chain rooted at SpeedBullet, so each one serializes its parents' fields first.
 * FireRate adds FireOfRate, and the other attack classes extend FireRate or SpeedBullet with
 * counts, durations or angles. BossInfoData holds one block per boss, and GetNameBoss maps a boss
 * key to that block's name.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "BossData", menuName = "Datas/BossData")]
public class BossInfoData : ScriptableObject
{
    public Boss1Data Boss1Data = new Boss1Data();
    public Boss2Data Boss2Data = new Boss2Data();
    public Boss3Data Boss3Data = new Boss3Data();
    public Boss4Data Boss4Data = new Boss4Data();
    public Boss5Data Boss5Data = new Boss5Data();
    public Boss6Data Boss6Data = new Boss6Data();
    public Boss7Data Boss7Data = new Boss7Data();
    public Boss8Data Boss8Data = new Boss8Data();
    public Boss9Data Boss9Data = new Boss9Data();
    public Boss10Data Boss10Data = new Boss10Data();
    public Boss11Data Boss11Data = new Boss11Data();
    public Boss12Data Boss12Data = new Boss12Data();
    public Boss13Data Boss13Data = new Boss13Data();

    /// <summary>
    /// Keys 1–13 map to names. Zero, negatives and any other key return string.Empty.
    /// </summary>
    public string GetNameBoss(int keyBoss)
    {
        switch (keyBoss)
        {
            case 1: return Boss1Data.NameBoss;
            case 2: return Boss2Data.NameBoss;
            case 3: return Boss3Data.NameBoss;
            case 4: return Boss4Data.NameBoss;
            case 5: return Boss5Data.NameBoss;
            case 6: return Boss6Data.NameBoss;
            case 7: return Boss7Data.NameBoss;
            case 8: return Boss8Data.NameBoss;
            case 9: return Boss9Data.NameBoss;
            case 10: return Boss10Data.NameBoss;
            case 11: return Boss11Data.NameBoss;
            case 12: return Boss12Data.NameBoss;
            case 13: return Boss13Data.NameBoss;
            default: return string.Empty;
        }
    }
}

[System.Serializable]
public class SpeedBullet
{
    /// <summary>
    /// This is the root of the settings chain, so every attack class below inherits this bullet
    /// speed.
    /// </summary>
    public float SpeedOfBullet;
}

[System.Serializable]
public class CircleTypeNumberCircleAndNumOfBulletInACircleAndFireRate : FireRate
{
    public int NumOfCircle;
    public int NumOfBulletInACircle;
}

/// <summary>
/// Has the same line fields as the FireRate variant below, but it is based on SpeedBullet, so it
/// has no FireOfRate.
/// </summary>
[System.Serializable]
public class LineTypeNumberLineAndNumOfBulletInALine : SpeedBullet
{
    public int NumOfLine;
    public int NumOfBulletInALine;
}

[System.Serializable]
public class LineTypeNumberLineAndNumOfBulletInALineAndFireRate : FireRate
{
    public int NumOfLine;
    public int NumOfBulletInALine;
}

[System.Serializable]
public class LineTypeNumberLineAndNumOfBulletInALineAndFireRateBoss10 : FireRate
{
    public int NumOfLine;
    public int NumOfBulletInALine;
    public float AngleFire;
    public float BulletTight;
}

[System.Serializable]
public class LineTypeNumberLineAndNumOfBulletInALineAndFireRateAndTimeFire : TimeFireAndFireRate
{
    public int NumOfLine;
    public int NumOfBulletInALine;
}

[System.Serializable]
public class NumberOfBullet : SpeedBullet
{
    public int NumOfBullet;
}

[System.Serializable]
public class FireRate : SpeedBullet
{
    /// <summary>
    /// FireOfRate is the rate for one pattern; BossDataBase also has its own FireRate float at boss
    /// level.
    /// </summary>
    public float FireOfRate;
}

[System.Serializable]
public class TimeFireAndFireRate : FireRate
{
    public float TimeOfFire;
}

/// <summary>
/// This class carries FireOfRate; LineTypeTimeFireAndFireRate has the same line count and fire time
/// on SpeedBullet, without it.
/// </summary>
[System.Serializable]
public class NumOfLineTimeFireAndFireRate : FireRate
{
    public int NumOfLine;

    public float TimeOfFire;
}

[System.Serializable]
public class TimeFire : SpeedBullet
{
    public float TimeOfFire;
}

[System.Serializable]
public class TimeFireAllowAndReverseClockAndFireRate : FireRate
{
    public float TimeOfFireAllow;
    public float TimeOfFireReverse;
}

[System.Serializable]
public class LineTypeTimeFireAndFireRate : SpeedBullet
{
    public int NumOfLine;
    public float TimeOfFire;
}

[System.Serializable]
public class TimeLife : SpeedBullet
{
    public float TimeOfLife;
}

[System.Serializable]
public class TimeLifeAndFireRate : FireRate
{
    public float TimeOfLife;
}

/// <summary>
/// Inherits bullet count and speed from NumberOfBullet and adds a lifetime.
/// </summary>
[System.Serializable]
public class TimeLifeAndNumOfBullet : NumberOfBullet
{
    public float TimeOfLife;
}

/// <summary>
/// NumOfBullet is declared here, separately from NumberOfBullet's, because this class descends from
/// FireRate instead.
/// </summary>
[System.Serializable]
public class NumOfBulletAndFireRate : FireRate
{
    public int NumOfBullet;
}


[System.Serializable]
public class BossDataBase
{
    public int Key;
    public string NameBoss;
    public float FireRate;
}


[System.Serializable]
public class Boss1Data : BossDataBase
{
    public NumOfBulletAndFireRate Type1;
    /// <summary>
    /// In a field type, C# looks up only types, so FireRate here names the class, while in
    /// expressions inside these classes it means the inherited float.
    /// </summary>
    public FireRate Type2;
}

[System.Serializable]
public class Boss2Data : BossDataBase
{
    /// <summary>
    /// Boss2's Type2 and Type3 settings are single floats instead of settings classes.
    /// </summary>
    public TimeFireAndFireRate Type1;
    public float Type2TimeLifeLazer;
    public float Type3TimeLifeLazer;
}

[System.Serializable]
public class Boss3Data : BossDataBase
{
    public NumOfBulletAndFireRate Type1;
    public CircleTypeNumberCircleAndNumOfBulletInACircleAndFireRate Type2;
    public NumOfBulletAndFireRate Type3;
}

[System.Serializable]
public class Boss4Data : BossDataBase
{
    public TimeFireAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type2;
    public TimeLifeAndFireRate Type3;
}
