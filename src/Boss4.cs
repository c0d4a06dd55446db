/*
 * Runs one boss's endless attack cycle. Start loops the idle animation on track 0, and
 * AssignBossData or AssignVariableInBossBattle loads the pattern settings into private fields.
 * AttackLoop then runs Attack1, Attack2 and Attack3 in fixed order forever. Each attack plays
 * StartAnim on track 1, waits, and fires pooled bullets from _startPosFire, using
 * EnemyBulletMoveDirect to set their direction and speed. It then plays EndAnim and waits out a
 * cooldown. The data fields must be assigned before AttackLoop starts, since the attacks read them
 * as they run.
 */
using System.Collections;
using UnityEngine;
using Sydelio.Common;
using Sydelio.Common.ObjectPool;
using Spine.Unity;

public class Boss4 : Boss
{
    #region Params

    [Header("BULLETS")]
    [SerializeField]
    private Transform _startPosFire = null;

    [SerializeField]
    private GameObject _bulletPrefab = null;

    [Header("Animation end")]
    [SerializeField]
    [SpineAnimation]
    string EndAnim;

    [SerializeField]
    [SpineAnimation]
    string StartAnim;

    #region DATA

    /// <summary>
    /// Subtracted from _boss4DataFireRate for the pause after each attack. With FireRate 2 and
    /// DecsRateShoot 0.5 the pause is 1.5 s.
    /// </summary>
    private float _decsRateShoot;

    private float _type1FireOfRate;

    private float _type1SpeedOfBullet;

    /// <summary>
    /// Attack1 keeps firing while its own timer is below this value, and that timer grows by
    /// _type1FireOfRate per volley rather than by real time.
    /// </summary>
    private float _type1TimeOfRate;

    /// <summary>
    /// A float that Attack2 uses as its volley count; each volley fires _type2NumOfLine bullets.
    /// </summary>
    private float _type2NumOfBulletInALine;

    private int _type2NumOfLine;

    private float _type2SpeedOfBullet;

    private float _type3SpeedOfBullet;

    private float _type3TimeOfLife;

    private float _boss4DataFireRate;

    private float _type2FireOfRate;

    private float _type3FireOfRate;

    /// <summary>
    /// Working copy of _type2SpeedOfBullet. Attack2 resets it at its start and raises it after
    /// every volley, so the configured speed stays unchanged.
    /// </summary>
    private float _type2SpeedOfBullet1;

    #endregion DATA

    #endregion Params

    #region Method UnityEvent

    public override void Start()
    {
        base.Start();
        // Track 0 holds the idle loop, and the attacks play on track 1 so they layer over it.
        Anim.state.SetAnimation(0, IdleAnim, true);
    }

    #endregion Method UnityEvent

    #region ASSIGN SOME DATA

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        // A direct cast, so any BossDataBase other than Boss4Data throws InvalidCastException
        // here.
        var boss4Data = (Boss4Data)bossDatabase;
        _type1FireOfRate = boss4Data.Type1.FireOfRate;
        _type1TimeOfRate = boss4Data.Type1.TimeOfFire;
        _type1SpeedOfBullet = boss4Data.Type1.SpeedOfBullet;
        _type2NumOfLine = boss4Data.Type2.NumOfLine;
        _type2NumOfBulletInALine = boss4Data.Type2.NumOfBulletInALine;
        _type2FireOfRate = boss4Data.Type2.FireOfRate;
        _type2SpeedOfBullet = boss4Data.Type2.SpeedOfBullet;
        _type3TimeOfLife = boss4Data.Type3.TimeOfLife;
        _type3FireOfRate = boss4Data.Type3.FireOfRate;
        _type3SpeedOfBullet = boss4Data.Type3.SpeedOfBullet;
        _boss4DataFireRate = boss4Data.FireRate;
        // Plain boss data carries no shooting-rate reduction, so the pause after each attack is
        // the full FireRate.
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);
        var boss4Data = (Boss4EditData)bossEditData;
        _type1FireOfRate = boss4Data.Type1.FireOfRate;
        _type1TimeOfRate = boss4Data.Type1.TimeOfFire;
        _type1SpeedOfBullet = boss4Data.Type1.SpeedOfBullet;
        _type2NumOfLine = boss4Data.Type2.NumOfLine;
        _type2NumOfBulletInALine = boss4Data.Type2.NumOfBulletInALine;
        _type2FireOfRate = boss4Data.Type2.FireOfRate;
        _type2SpeedOfBullet = boss4Data.Type2.SpeedOfBullet;
        _type3TimeOfLife = boss4Data.Type3.TimeOfLife;
        _type3FireOfRate = boss4Data.Type3.FireOfRate;
        _type3SpeedOfBullet = boss4Data.Type3.SpeedOfBullet;
        _boss4DataFireRate = boss4Data.FireRate;
        // Only boss-battle edit data supplies a reduction of the pause after each attack.
        _decsRateShoot = boss4Data.DecsRateShoot;
    }

    #endregion ASSIGN SOME DATA

    #region ATTACK LOOP

    public override IEnumerator AttackLoop()
    {
        // Never exits. Each yield return of a nested IEnumerator holds the loop until that attack,
        // including its closing pause, has finished.
        while (true)
        {
            #region Attack1
            yield return Attack1();
            #endregion

            #region Attack2
            yield return Attack2();
            #endregion

            #region Attack3
            yield return Attack3();
            #endregion
        }
    }

    #region Attack1

    private IEnumerator Attack1()
    {
        Anim.state.SetAnimation(1, StartAnim, false);
        WaitForSeconds wfsFireRate = Yielders.Get(_type1FireOfRate);
        float totalAngle = 30;
        // Four base directions, 90 degrees apart. With x = sin and y = cos, 0 points up and 90
        // points right. The array is local, so every call starts again from these values.
        float[] mainDirection = new float[] { 0, 90, 180, 270 };
        float minAngle = -totalAngle / 2;
        float maxAngle = totalAngle / 2;
        float speedRotate = 5;
        Vector2 direct = new Vector2();
        float timer = 0;

        yield return Yielders.Get(1.33f);
        Anim.state.SetAnimation(1, Attack2Anim, true);
        // The volley count is ceil(_type1TimeOfRate / _type1FireOfRate). For example, 3 and 0.5
        // fire at timer values 0, 0.5 … 2.5, giving six volleys of four bullets.
        while (timer < _type1TimeOfRate)
        {
            for (int i = 0; i < mainDirection.Length; i++)
            {
                // Each bullet is jittered up to 15 degrees either side of its base direction,
                // since totalAngle is 30.
                float angle = Random.Range(minAngle + mainDirection[i], maxAngle + mainDirection[i]);
                Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;
                bulletTrans.position = _startPosFire.position;
                direct.x = Mathf.Sin(angle * Mathf.Deg2Rad);
                direct.y = Mathf.Cos(angle * Mathf.Deg2Rad);
                EnemyBulletMoveDirect bulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                bulletMoveDirect.SetDirect(direct);
                bulletMoveDirect.SetSpeed(_type1SpeedOfBullet);
                // Turns this base direction 5 degrees clockwise for the next volley, so the four
                // streams spiral.
                mainDirection[i] += speedRotate;
            }

            timer += _type1FireOfRate;

            yield return wfsFireRate;
        }

        Anim.state.SetAnimation(1, EndAnim, false);

        // Closing pause before AttackLoop moves on to the next attack.
        yield return Yielders.Get(_boss4DataFireRate - _decsRateShoot);
    }

    #endregion Attack1

    #region Attack2

    private IEnumerator Attack2()
    {
        // Resetting here keeps the speed-up from an earlier run from carrying over.
        _type2SpeedOfBullet1 = _type2SpeedOfBullet;
        Anim.state.SetAnimation(1, StartAnim, false);
        WaitForSeconds wfsFireRate = Yielders.Get(_type2FireOfRate);
        float angleFire = 110;
        // Spacing between neighbouring bullets of one volley: 110 degrees split across the lines.
        float anglePerBullet = angleFire / _type2NumOfLine;
        float coefficientOfMultiplyAngle = 1.05f;
        Vector2 direct = new Vector2();

        yield return Yielders.Get(1.33f);
        Anim.state.SetAnimation(1, Attack2Anim, true);
        for (int numberLine = 0; numberLine < _type2NumOfBulletInALine; numberLine++)
        {
            for (int i = 0; i < _type2NumOfLine; i++)
            {
                //create bullet
                Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;

                //init position of bullet
                bulletTrans.position = _startPosFire.position;

                //calcuatle angle
                float angle = (_type2NumOfLine / 2 - i) * anglePerBullet;
                //set direction to bullet
                direct.x = Mathf.Sin(angle * Mathf.Deg2Rad);
                // The angle uses integer division of _type2NumOfLine, so 5 lines at 22-degree
                // spacing give 44, 22, 0, -22 and -44. Negating cos makes 0 point straight down,
                // so the fan opens below the boss.
                direct.y = -Mathf.Cos(angle * Mathf.Deg2Rad);
                EnemyBulletMoveDirect enemyBulletMoveDirect =
                    bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetSpeed(_type2SpeedOfBullet1);
                enemyBulletMoveDirect.SetDirect(direct);
            }
            yield return wfsFireRate;
            // Each later volley is narrower and faster. Spacing is divided by 1.05 and speed is
            // multiplied by 1.05 squared, so 22 degrees and speed 4 become about 20.95 and 4.41.
            anglePerBullet /= coefficientOfMultiplyAngle;
            _type2SpeedOfBullet1 *= coefficientOfMultiplyAngle * coefficientOfMultiplyAngle;
        }
        Anim.state.SetAnimation(1, EndAnim, false);

        yield return Yielders.Get(_boss4DataFireRate - _decsRateShoot);
    }

    #endregion Attack2

    #region Attack3

    private IEnumerator Attack3()
    {
        Anim.state.SetAnimation(1, StartAnim, false);
        WaitForSeconds wfsFireRate = Yielders.Get(_type3FireOfRate);
        //CALCULATE OFFSET ANGLE AND MAX TIME
        float totalAngle = 80.0f;
        // The cone runs from 140 to 220 degrees; with x = sin and y = cos, 180 points straight
        // down.
        float minAngle = 180 - (totalAngle / 2);
        float maxAngle = 180 + (totalAngle / 2);
        //CALCULATE DIRECTION
        Vector2 direct = new Vector2();
        float timer = 0;

        yield return Yielders.Get(1.33f);
        Anim.state.SetAnimation(1, Attack2Anim, true);
        // The timer advances a fixed 0.05 per shot whatever _type3FireOfRate is. So
        // _type3TimeOfLife sets the shot count (2 gives about 40), and the real duration is that
        // count times the fire rate.
        while (timer < _type3TimeOfLife)
        {
            float angle = Random.Range(minAngle, maxAngle);
            Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;
            bulletTrans.position = _startPosFire.position;
            direct.x = Mathf.Sin(angle * Mathf.Deg2Rad);
            direct.y = Mathf.Cos(angle * Mathf.Deg2Rad);
            EnemyBulletMoveDirect enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
            enemyBulletMoveDirect.ResetMoveSpeed();
            enemyBulletMoveDirect.MoveSpeed = _type3SpeedOfBullet;
            enemyBulletMoveDirect.SetDirect(direct);
            timer += 0.05f;

            yield return wfsFireRate;
        }

        Anim.state.SetAnimation(1, EndAnim, false);

        yield return Yielders.Get(_boss4DataFireRate - _decsRateShoot);
    }
    #endregion Attack3

    #endregion Attack_Loop
}
