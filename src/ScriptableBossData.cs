/// <summary>
/// Per-boss serializable settings, with one class per boss number, each extending BossDataBase.
/// Each class holds fields that group the values for that boss's attacks. The fields are plain data
/// edited in the inspector and carry no logic here. The settings class is chosen per attack, so two
/// bosses can share a field name such as Type1 while storing different kinds of values.
/// </summary>
[System.Serializable]
public class Boss5Data : BossDataBase
{
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type2;
    public LineTypeNumberLineAndNumOfBulletInALine Type3;
}
[System.Serializable]
public class Boss6Data : BossDataBase
{
    public TimeFireAndFireRate Type1;
    public NumOfLineTimeFireAndFireRate Type2;
    public TimeFireAndFireRate Type3;
}
[System.Serializable]
public class Boss7Data : BossDataBase
{
    public NumOfBulletAndFireRate Type1;
    public NumOfBulletAndFireRate Type2;
    public TimeFireAndFireRate Type3;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRateAndTimeFire Type4;
}
[System.Serializable]
public class Boss8Data : BossDataBase
{
    public TimeFireAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALine Type2;
    public TimeFireAndFireRate Type3;
}
[System.Serializable]
public class Boss9Data : BossDataBase
{
    public TimeFireAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type2;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRate Type3;
}
[System.Serializable]
public class Boss10Data : BossDataBase
{
    public NumOfBulletAndFireRate Type1;
    public LineTypeNumberLineAndNumOfBulletInALineAndFireRateBoss10 Type2;
    public TimeFireAllowAndReverseClockAndFireRate Type3;
}
[System.Serializable]
public class Boss11Data : BossDataBase
{
    public NumOfBulletAndFireRate Type1;
}
[System.Serializable]
public class Boss12Data : BossDataBase
{
    public NumOfBulletAndFireRate Type1;
    public TimeLife Type2;
    public NumOfBulletAndFireRate Type3;
    public SpeedBullet Type4;
}
/// <summary>
/// Unlike the other boss classes, attacks here are named fields rather than Type1 to Type4.
/// </summary>
[System.Serializable]
public class Boss13Data:BossDataBase
{
    public NumOfBulletAndFireRate GiftAtk;
    public NumOfBulletAndFireRate BallAoeAtk;
    public NumberOfBullet SnowBallAndCandyAtk;
    /// <summary>
    /// This is the only plain number among these boss fields; every other field is a settings
    /// object.
    /// </summary>
    public float GunHp;
}
