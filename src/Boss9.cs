/*
 * Runs a boss that keeps picking one of three bullet patterns at random and rests between them.
 * Either AssignBossData or AssignVariableInBossBattle fills the pattern settings, and one of them
 * has to run before AttackLoop because every attack reads those fields. Attack1 sprays random
 * downward bullets from both attack points for a set time. Attack2 fires mirrored fans from the
 * two points, each fan starting 15° further round. Attack3 fires fans aimed at where the player
 * stood when the attack began. Every attack ends with a pause of FireRate minus _decsRateShoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sydelio.Common;

public class Boss9 : Boss
{
    #region INSPECTOR
    [Header("BULLET")]
    [SerializeField]
    private Transform _bulletBase;
    [Header("ATTACK POSITION")]
    [SerializeField]
    private Transform _leftAttack;
    [SerializeField]
    private Transform _rightAttack;
    #endregion

    #region CONSTANT
    /// <summary>
    /// Subtracted from _boss9DataFireRate to get the pause after each attack. It is 0 when the data
    /// comes through AssignBossData, so that pause is the full FireRate.
    /// </summary>
    private float _decsRateShoot;
    /// <summary>
    /// Attack1 fires from each attack point while this countdown stays at or above zero, taking off
    /// _type1FireOfRate per bullet.
    /// </summary>
    private float _type1TimeOfFire;
    private float _type1SpeedOfBullet;
    /// <summary>
    /// For Attack2 and Attack3, NumOfBulletInALine is the bullet count of one fan per attack point
    /// and NumOfLine is the number of fans per attack.
    /// </summary>
    private int _type2NumOfBulletInALine;
    private int _type2NumOfLine;
    private float _type2SpeedOfBullet;
    private int _type3NumOfBulletInALine;
    private int _type3NumOfLine;
    private float _type3SpeedOfBullet;
    #endregion

    #region VARIABLE
    /// <summary>
    /// Base rest time after every attack, before _decsRateShoot is subtracted.
    /// </summary>
    private float _boss9DataFireRate;
    private float _type3FireOfRate;
    private float _type1FireOfRate;
    private float _type2FireOfRate;
    #endregion

    #region PROPERTY
    #endregion

    /// <summary>
    /// The cast throws InvalidCastException if the data is not a Boss9Data. Besides copying each
    /// pattern setting, this path sets _decsRateShoot to 0.
    /// </summary>
    public override void AssignBossData(BossDataBase bossDatabase)
    {
        Boss9Data boss9Data = (Boss9Data)bossDatabase;
        _type1TimeOfFire = boss9Data.Type1.TimeOfFire;
        _type1FireOfRate = boss9Data.Type1.FireOfRate;
        _type1SpeedOfBullet = boss9Data.Type1.SpeedOfBullet;
        _type2NumOfBulletInALine = boss9Data.Type2.NumOfBulletInALine;
        _type2FireOfRate = boss9Data.Type2.FireOfRate;
        _type2NumOfLine = boss9Data.Type2.NumOfLine;
        _type2SpeedOfBullet = boss9Data.Type2.SpeedOfBullet;
        _type3NumOfBulletInALine = boss9Data.Type3.NumOfBulletInALine;
        _type3FireOfRate = boss9Data.Type3.FireOfRate;
        _type3NumOfLine = boss9Data.Type3.NumOfLine;
        _type3SpeedOfBullet = boss9Data.Type3.SpeedOfBullet;
        _boss9DataFireRate = boss9Data.FireRate;
        _decsRateShoot = 0;
    }

    /// <summary>
    /// Copies the same fields as AssignBossData after the base call, and also reads DecsRateShoot.
    /// Example: FireRate 2 and DecsRateShoot 0.5 give a 1.5 s rest after each attack.
    /// </summary>
    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);
        var boss9Data = (Boss9EditData)bossEditData;
        _type1TimeOfFire = boss9Data.Type1.TimeOfFire;
        _type1FireOfRate = boss9Data.Type1.FireOfRate;
        _type1SpeedOfBullet = boss9Data.Type1.SpeedOfBullet;
        _type2NumOfBulletInALine = boss9Data.Type2.NumOfBulletInALine;
        _type2FireOfRate = boss9Data.Type2.FireOfRate;
        _type2NumOfLine = boss9Data.Type2.NumOfLine;
        _type2SpeedOfBullet = boss9Data.Type2.SpeedOfBullet;
        _type3NumOfBulletInALine = boss9Data.Type3.NumOfBulletInALine;
        _type3FireOfRate = boss9Data.Type3.FireOfRate;
        _type3NumOfLine = boss9Data.Type3.NumOfLine;
        _type3SpeedOfBullet = boss9Data.Type3.SpeedOfBullet;
        _boss9DataFireRate = boss9Data.FireRate;
        _decsRateShoot = boss9Data.DecsRateShoot;
    }

    public override IEnumerator AttackLoop()
    {
        // Track 0 holds the looping idle animation; the attacks play their own animations on track
        // 1 above it.
        Anim.state.SetAnimation(0, IdleAnim, true);
        var random = 0;
        var curAttackIndex = -1;
        while (true)
        {
            // The integer Random.Range excludes its upper bound, so this draws 0, 1 or 2. The
            // redraw loop means the same attack never runs twice in a row, and the starting -1
            // lets any attack go first.
            random = Random.Range(0, 3);
            while (random == curAttackIndex)
            {
                random = Random.Range(0, 3);
            }
            curAttackIndex = random;
            switch (random)
            {
                case 0:
                    // Yielding the attack's IEnumerator runs it as a nested coroutine, so the next
                    // attack is only picked after this one and its rest have finished.
                    yield return Attack1();
                    break;
                case 1:
                    yield return Attack2();
                    break;
                case 2:
                    yield return Attack3(); 
                    break;
            }
        }
    }

    private IEnumerator Attack1()
    {
        Anim.state.SetAnimation(1, Attack1Anim, true);
        // The left point runs on its own coroutine while this one waits on the right. Both count
        // down the same time at the same rate, so they end together.
        StartCoroutine(Attack1Each(_leftAttack));
        yield return Attack1Each(_rightAttack);
        Anim.state.SetAnimation(0, IdleAnim, true);
        // Fades track 1 out over 1 second, leaving the idle animation on track 0.
        Anim.state.SetEmptyAnimation(1, 1);
        yield return Yielders.Get(_boss9DataFireRate - _decsRateShoot);
    }

    private IEnumerator Attack1Each(Transform pos)
    {
        // Each attack point counts down its own copy of the fire time.
        var timeOfFire = _type1TimeOfFire;
        Vector3 direct = new Vector3();
        // Example: TimeOfFire 1 and FireOfRate 0.25 give counts of 1, 0.75, 0.5, 0.25 and 0, so
        // five bullets, 0.25 s apart.
        while (timeOfFire >= 0)
        {
            // x lies in -1..1 and y in -1..-0.1, so after normalizing, every bullet heads
            // downward, at most about 84° off straight down.
            direct.x = Random.Range(-1f, 1f);
            direct.y = Random.Range(-1f, -0.1f);
            var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletBase).transform;
            bulletTrans.position = pos.position;
            var enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
            enemyBulletMoveDirect.ResetMoveSpeed();
            enemyBulletMoveDirect.MoveSpeed = _type1SpeedOfBullet;
            enemyBulletMoveDirect.SetDirect(direct.normalized);
            timeOfFire -= _type1FireOfRate;
            yield return Yielders.Get(_type1FireOfRate);
        }
    }

    private IEnumerator Attack2()
    {
        // Spreads the fans over 0.8 s in total. Example: 4 lines fire 0.2 s apart.
        var wfsFireRate = Yielders.Get( 0.8f / _type2NumOfLine);
        var waitNextFire = Yielders.Get(_boss9DataFireRate - _decsRateShoot);
        Anim.state.SetAnimation(1, Attack2Anim, true);
        var diffPerBullet = 20f;
        var diffPerFire = 15f;
        var startPosFire = -120f;
        var direction = Vector2.zero;
        direction.y = Mathf.Sin(startPosFire * Mathf.Deg2Rad);
        direction.x = Mathf.Cos(startPosFire * Mathf.Deg2Rad);
        // Wind-up so the Attack2 animation is shown before the first fan.
        yield return Yielders.Get(0.8f);
        for (var i = 0; i < _type2NumOfLine; i++)
        {
            // Each fan restarts at its line's start angle. The left bullet uses the direction for
            // posfire, and the right bullet uses that direction mirrored across the vertical axis.
            var posfire = startPosFire;
            for (var j = 0; j < _type2NumOfBulletInALine; j++)
            {
                var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletBase).transform;
                bulletTrans.position = _leftAttack.transform.position;
                var leftBulletMove = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                // For j = 0 this is the direction computed from startPosFire before the loop, or
                // at the end of the previous line. Later bullets get the direction set at the end
                // of the previous inner pass.
                leftBulletMove.SetDirect(direction.normalized);
                leftBulletMove.SetSpeed(_type2SpeedOfBullet);
                direction.y = Mathf.Sin(posfire * Mathf.Deg2Rad);
                // Negating only x mirrors the angle. Example: at -120° the left bullet heads
                // (-0.5, -0.87), down-left, and the right one heads (0.5, -0.87), down-right.
                direction.x = -Mathf.Cos(posfire * Mathf.Deg2Rad);

                bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletBase).transform;
                bulletTrans.position = _rightAttack.transform.position;
                var rightBulletMove = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                rightBulletMove.SetDirect(direction.normalized);
                rightBulletMove.SetSpeed(_type2SpeedOfBullet);
                // Each bullet in a fan sits 20° further round. Example: a line starting at -120°
                // with 3 bullets fires at -120°, -100° and -80°.
                posfire += diffPerBullet;
                direction.y = Mathf.Sin(posfire * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(posfire * Mathf.Deg2Rad);
            }
            // Each following fan starts 15° lower, so with several lines the start angle goes
            // -120°, -135°, -150° and so on.
            startPosFire -= diffPerFire;
            direction.y = Mathf.Sin(startPosFire * Mathf.Deg2Rad);
            direction.x = Mathf.Cos(startPosFire * Mathf.Deg2Rad);
            yield return wfsFireRate;
        }
        // Fades out the attack animation on track 1 over 0.5 s.
        Anim.state.SetEmptyAnimation(1, .5f);
        
        yield return waitNextFire;
    }

    private IEnumerator Attack3()
    {
        // Fans in Attack3 are two FireOfRate periods apart. Example: 0.3 gives 0.6 s.
        var wfsFireRate = Yielders.Get(_type3FireOfRate + _type3FireOfRate);
        var waitNextFire = Yielders.Get(_boss9DataFireRate - _decsRateShoot);
        Anim.state.SetAnimation(1, Attack3Anim, true);
        var diffAngle = 15f;
        // Splits a 30° spread into equal steps. Example: 5 bullets give 6°, so bullets sit at
        // -15°, -9°, -3°, +3° and +9° from the aim line.
        var anglePerBullet = (diffAngle * 2) / _type3NumOfBulletInALine;
        var playerTrans = PlayerController.Instance.transform;
        var directionLeft = playerTrans.position - _leftAttack.position;
        // Atan2 gives the angle in degrees from the attack point to the player, and subtracting
        // diffAngle sets the first bullet of the fan.
        var startAngleLeft = (Mathf.Atan2(directionLeft.y, directionLeft.x) * Mathf.Rad2Deg) - diffAngle;
        var directionRight = playerTrans.position - _rightAttack.position;
        var startAngleRight = (Mathf.Atan2(directionRight.y, directionRight.x) * Mathf.Rad2Deg) - diffAngle;
        for (var i = 0; i < _type3NumOfLine; i++)
        {
            Debug.LogFormat("Time Fire {0} : {1}", i + 1, Time.time);
            var direction = Vector2.zero;
            // Every fan restarts from angles taken once before the loop, so later fans keep the
            // first aim even if the player moves.
            var left = startAngleLeft;
            var right = startAngleRight;
            for (var j = 0; j < _type3NumOfBulletInALine; j++)
            {
                direction.y = Mathf.Sin(left * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(left * Mathf.Deg2Rad);
                var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletBase).transform;
                bulletTrans.position = _leftAttack.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direction.normalized);
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetSpeed(_type3SpeedOfBullet);

                direction.y = Mathf.Sin(right * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(right * Mathf.Deg2Rad);
                bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletBase).transform;
                bulletTrans.position = _rightAttack.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direction.normalized);
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetSpeed(_type3SpeedOfBullet);
                left += anglePerBullet;
                right += anglePerBullet;
            }
            yield return wfsFireRate;
        }
        Anim.state.SetEmptyAnimation(1, .5f);
        
        yield return waitNextFire;
    }
}
