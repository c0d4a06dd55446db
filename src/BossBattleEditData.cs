/*
 * Holds tunable attack settings for twelve bosses as one asset. Every block shares key, name, fire
 * rate and two adjustment floats from BossBattleEditDataBase. Each block then adds fields whose
 * classes from BossData.cs carry only the values that block needs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BossBattleEditData", menuName = "Datas/BossBattleEditData")]
public class BossBattleEditData : ScriptableObject
{
    /// <summary>
    /// The field initializers mean a newly created asset starts with every boss block present.
    /// </summary>
    public Boss1EditData Boss1EData = new Boss1EditData();
    public Boss2EditData Boss2EData = new Boss2EditData();
    public Boss3EditData Boss3EData = new Boss3EditData();
    public Boss4EditData Boss4EData = new Boss4EditData();
    public Boss5EditData Boss5EData = new Boss5EditData();
    public Boss6EditData Boss6EData = new Boss6EditData();
    public Boss7EditData Boss7EData = new Boss7EditData();
    public Boss8EditData Boss8EData = new Boss8EditData();
    public Boss9EditData Boss9EData = new Boss9EditData();
    public Boss10EditData Boss10EData = new Boss10EditData();
    public Boss11EditData Boss11EData = new Boss11EditData();
    public Boss13EditData Boss13EData = new Boss13EditData();
}

[System.Serializable]
public class BossBattleEditDataBase
{
    /// <summary>
    /// Space(10) only widens the inspector gap above each boss block.
    /// </summary>
    [Space(10)] public int Key;

    public string NameBoss;
    public float FireRate;
    /// <summary>
    /// DecsRateShoot and IncsHealthPoint exist only in this edit base; BossDataBase in BossData.cs
    /// has just Key, NameBoss and FireRate.
    /// </summary>
    public float DecsRateShoot;
    public float IncsHealthPoint;
}


[System.Serializable]
public class Boss1EditData : BossBattleEditDataBase
{
    public NumOfBulletAndFireRate Type1;
    /// <summary>
    /// Type2 uses the bare FireRate class, so it carries bullet speed and fire rate but no bullet
    /// count.
    /// </summary>
    public FireRate Type2;
}

[System.Serializable]
public class Boss2EditData : BossBattleEditDataBase
{
    public TimeFireAndFireRate Type1;
    public float Type2TimeLifeLazer;
    public float Type3TimeLifeLazer;
}

[System.Serializable]
public class Boss3EditData : BossBattleEditDataBase
{
    public NumOfBulletAndFireRate Type1;
    public CircleTypeNumberCircleAndNumOfBulletInACircleAndFireRate Type2;
    public NumOfBulletAndFireRate Type3;
}

[System.Serializable]
public class Boss4EditData : BossBattleEditDataBase
{
    public TimeFireAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type2;
    public TimeLifeAndFireRate Type3;
}

[System.Serializable]
public class Boss5EditData : BossBattleEditDataBase
{
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type2;
    /// <summary>
    /// Type3 uses the line class built on SpeedBullet, which has line and bullet counts but no fire
    /// rate, unlike Type1 and Type2.
    /// </summary>
    public LineTypeNumberLineAndNumOfBulletInALine Type3;
}

[System.Serializable]
public class Boss6EditData : BossBattleEditDataBase
{
    public TimeFireAndFireRate Type1; // Boss2 đạn sẽ cùng lúc tạo ra còn boss6 thì lần lượt

    public NumOfLineTimeFireAndFireRate Type2;

    public TimeFireAndFireRate Type3;
}

[System.Serializable]
public class Boss7EditData : BossBattleEditDataBase
{
    public NumOfBulletAndFireRate Type1;
    public NumOfBulletAndFireRate Type2;
    public TimeFireAndFireRate Type3;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRateAndTimeFire Type4;
}

[System.Serializable]
public class Boss8EditData : BossBattleEditDataBase
{
    public TimeFireAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALine Type2;
    public TimeFireAndFireRate Type3;
}

[System.Serializable]
public class Boss9EditData : BossBattleEditDataBase
{
    public TimeFireAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type2;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type3;
}

[System.Serializable]
public class Boss10EditData : BossBattleEditDataBase
{
    public NumOfBulletAndFireRate Type1;
    /// <summary>
    /// Boss10 has its own line class, which adds AngleFire and BulletTight to the shared line
    /// fields.
    /// </summary>
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRateBoss10 Type2;
    public TimeFireAllowAndReverseClockAndFireRate Type3;
}

[System.Serializable]
public class Boss11EditData : BossBattleEditDataBase
{
    public NumOfBulletAndFireRate Type1;
}

[System.Serializable]
public class Boss12EditData : BossBattleEditDataBase
{
    public NumOfBulletAndFireRate Type1;

    public TimeLife
        Type2;

    public NumOfBulletAndFireRate
        Type3;

    public SpeedBullet
        Type4;
}


[System.Serializable]
public class Boss13EditData : BossBattleEditDataBase
{

    /// <summary>
    /// Boss13 names its settings by attack rather than TypeN; SnowBallAndCandyAtk holds bullet
    /// count and speed without a fire rate, and GunHp is a plain float.
    /// </summary>
    public
        NumOfBulletAndFireRate
            GiftAtk;

    public
        NumOfBulletAndFireRate
            BallAoeAtk;

    public NumberOfBullet
        SnowBallAndCandyAtk
    ;

    public float GunHp;
}
