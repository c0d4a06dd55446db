/*
 * Runs a boss that fires all its patterns from the _middleAttack Transform using pooled bullets.
 * Boss data or boss-battle edit data fills the private pattern fields. Three inspector angles
 * shape Attack2's spread and Attack3's swinging pair. AttackLoop alternates Attack2 with either
 * Attack1 or Attack3, chosen at random, and waits for each to finish. Attack1 streams single
 * BulletSlowDown bullets aimed at the player. Attack2 fires aimed spreads, and Attack3 fires a
 * pair whose gap swings between zero and _angleBullet3.
 */
using System.Collections;
using UnityEngine;
using Sydelio.Common;
using Sydelio.Common.ObjectPool;

public class Boss6 : Boss
{
    #region Params

    [Header("BULLET")]
    [SerializeField]
    private Transform _bulletPrefab1 = null;

    [SerializeField]
    private Transform _bulletPrefab2 = null;

    [SerializeField]
    private Transform _bulletAttack3 = null;

    [Header("SPINE")]
    [SerializeField]
    private Transform _middleAttack = null;

    #region DATA

    private float _type1FireOfRate;

    private float _type1SpeedOfBullet;

    private float _type1TimeOfFire;

    private float _type2TimeOfFire;

    private int _type2NumOfLine;
    private float _type2FireOfRate;

    private float _type2SpeedOfBullet;

    private float _type3TimeOfFire;

    private float _type3FireOfRate;

    private float _type3SpeedOfBullet;

    private float _boss6DataFireRate;

    /// <summary>
    /// Subtracted from _boss6DataFireRate in Attack1's closing pause. It is 0 for plain boss data
    /// and comes from edit data in boss battles.
    /// </summary>
    private float _decsRateShoot;

    #endregion DATA

    #region SPECIFIC PARAMS

    [Header("ANGLE MODIFIED")]
    [SerializeField]
    private float _angleBullet2;

    [SerializeField]
    private float _angleBullet3;

    [SerializeField]
    private float _anglePerChangeBullet3;

    #endregion SPESIFIC PARAMS

    #endregion Params

    #region ASSIGN SOME VARIABLE

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        // A direct cast, so any BossDataBase other than Boss6Data throws InvalidCastException.
        var boss6Data = (Boss6Data)bossDatabase;
        _type1FireOfRate = boss6Data.Type1.FireOfRate;
        _type1TimeOfFire = boss6Data.Type1.TimeOfFire;
        _type1SpeedOfBullet = boss6Data.Type1.SpeedOfBullet;
        _type2TimeOfFire = boss6Data.Type2.TimeOfFire;
        _type2FireOfRate = boss6Data.Type2.FireOfRate;
        _type2NumOfLine = boss6Data.Type2.NumOfLine;
        _type2SpeedOfBullet = boss6Data.Type2.SpeedOfBullet;
        _type3TimeOfFire = boss6Data.Type3.TimeOfFire;
        _type3FireOfRate = boss6Data.Type3.FireOfRate;
        _type3SpeedOfBullet = boss6Data.Type3.SpeedOfBullet;
        _boss6DataFireRate = boss6Data.FireRate;
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);
        var boss6Data = (Boss6EditData)bossEditData;
        _type1FireOfRate = boss6Data.Type1.FireOfRate;
        _type1TimeOfFire = boss6Data.Type1.TimeOfFire;
        _type1SpeedOfBullet = boss6Data.Type1.SpeedOfBullet;
        _type2TimeOfFire = boss6Data.Type2.TimeOfFire;
        _type2FireOfRate = boss6Data.Type2.FireOfRate;
        _type2NumOfLine = boss6Data.Type2.NumOfLine;
        _type2SpeedOfBullet = boss6Data.Type2.SpeedOfBullet;
        _type3TimeOfFire = boss6Data.Type3.TimeOfFire;
        _type3FireOfRate = boss6Data.Type3.FireOfRate;
        _type3SpeedOfBullet = boss6Data.Type3.SpeedOfBullet;
        _boss6DataFireRate = boss6Data.FireRate;
        _decsRateShoot = boss6Data.DecsRateShoot;
    }

    #endregion ASSIGN SOME VARIABLE

    #region ATTACK LOOP

    public override IEnumerator AttackLoop()
    {
        int random = 0;
        int curAttackIndex = -1;
        while (true)
        {
            #region Attack1
            // random restarts at 1 on every pass. If the last attack was not Attack2, the redraw
            // loop is skipped and Attack2 runs. After Attack2, the redraw yields 0 or 2. So
            // Attack2 alternates with a random pick of Attack1 or Attack3.
            random = 1;
            while (random == curAttackIndex)
            {
                random = Random.Range(0, 3);
            }

            curAttackIndex = random;


            if (random == 0)
            {
                yield return Attack1();
            }
            else if (random == 1)
            {
                yield return Attack2();
            }
            else if (random == 2)
            {
                yield return Attack3();
            }

            #endregion
        }
    }

    #region Attack1

    /// <summary>
    /// Countdown copy of _type1TimeOfFire, so the configured value survives from run to run.
    /// </summary>
    private float _type1TimeOfFire1;
    private IEnumerator Attack1()
    {
        _type1TimeOfFire1 = _type1TimeOfFire;
        WaitForSeconds wfsFireRate = Yielders.Get(_type1FireOfRate);
        Transform playerTrans = PlayerController.Instance.transform;
        Anim.state.SetAnimation(1, Attack1Anim, true);

        // Attack1Anim plays for a fixed 0.625 s, then track 1 goes back to the idle loop while
        // bullets fire.
        yield return Yielders.Get(0.625f);
        Anim.state.SetAnimation(1, IdleAnim, true);

        // The shot count is ceil(TimeOfFire / FireOfRate). For example, 2 and 0.5 leave 2, 1.5, 1
        // and 0.5 before each shot, so four shots are fired.
        while (_type1TimeOfFire1 > 0)
        {
            // Re-aimed every shot from _middleAttack toward the player's current position.
            // Normalize leaves a zero vector at zero if the two positions coincide.
            Vector2 direction = playerTrans.position - _middleAttack.position;
            direction.Normalize();
            Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab1, null).transform;
            bulletTrans.GetComponent<BulletSlowDown>().ResetMoveSpeed();
            // After the reset, MoveSpeed and SetSpeed both receive the same speed.
            bulletTrans.GetComponent<BulletSlowDown>().MoveSpeed = _type1SpeedOfBullet;
            bulletTrans.position = _middleAttack.position;
            bulletTrans.GetComponent<BulletSlowDown>().SetDirect(direction);
            bulletTrans.GetComponent<BulletSlowDown>().SetSpeed(_type1SpeedOfBullet);

            _type1TimeOfFire1 -= _type1FireOfRate;
            yield return wfsFireRate;
        }
        Anim.state.SetEmptyAnimation(1, 0.5f);
        // Only Attack1 ends with a FireRate pause; Attack2 and Attack3 hand straight back to
        // AttackLoop.
        yield return Yielders.Get(_boss6DataFireRate - _decsRateShoot);
    }

    #endregion Attack1

    #region Attack2

    private IEnumerator Attack2()
    {
        WaitForSeconds wfsFireRate = Yielders.Get(_type2FireOfRate);
        // A truncating cast: 2 s at 0.3 s gives 6.67, so 6 volleys. A fire rate longer than the
        // time gives none.
        int numberBullet = (int)(_type2TimeOfFire / _type2FireOfRate);
        Transform playerTrans = PlayerController.Instance.transform;
        Anim.state.SetAnimation(1, Attack2Anim, true);

        yield return Yielders.Get(0.625f);
        Anim.state.SetAnimation(1, IdleAnim, true);

        for (int i = 0; i < numberBullet; i++)
        {
            Vector2 direction = playerTrans.position - _middleAttack.position;
            // Aim in degrees, with 0 along +x. It is recomputed every volley so the spreads follow
            // the player.
            float angleToPlayer = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            int leftExtra = _type2NumOfLine / 2;
            // Indexes run from -leftExtra to rightExtra - 1. Three lines give -1, 0 and 1, centred
            // on the player; four give -2 to 1, with the extra bullet on the negative side.
            int rightExtra = _type2NumOfLine - leftExtra;
            for (int j = -leftExtra; j < rightExtra; j++)
            {
                Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab2, null).transform;
                bulletTrans.position = _middleAttack.position;
                EnemyBulletMoveDirect enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetDirect(angleToPlayer + _angleBullet2 * j);
                enemyBulletMoveDirect.SetSpeed(_type2SpeedOfBullet);
                // The bullet's z rotation is set to the same angle passed to SetDirect.
                bulletTrans.eulerAngles = new Vector3(0, 0, angleToPlayer + _angleBullet2 * j);
            }

            yield return wfsFireRate;
        }
        Anim.state.SetEmptyAnimation(1, 0.5f);
    }

    #endregion Attack2

    #region Attack3

    /// <summary>
    /// Public, and reset at the start of each Attack3; holds the pair's current half-gap.
    /// </summary>
    public float diffAngle = 0.0f;
    private IEnumerator Attack3()
    {
        WaitForSeconds wfsFireRate = Yielders.Get(_type3FireOfRate);
        // Truncates like Attack2, so the shot count is the whole number of fire-rate steps in
        // _type3TimeOfFire.
        int numberTime = (int)(_type3TimeOfFire / _type3FireOfRate);
        diffAngle = _angleBullet3;
        float count = _angleBullet3;
        Anim.state.SetAnimation(1, Attack3Anim, true);

        yield return Yielders.Get(0.625f);
        Anim.state.SetAnimation(1, IdleAnim, true);

        for (int i = 0; i < numberTime; i++)
        {
            Vector2 direction = Vector2.down;
            // At or near a zero gap, a single bullet goes straight down instead of two overlapping
            // ones.
            if (diffAngle <= float.Epsilon)
            {
                Transform bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab2, null).transform;
                bullet.position = _middleAttack.position;
                EnemyBulletMoveDirect enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.ResetMoveSpeed();
                enemyBulletMoveDirect.MoveSpeed = _type3SpeedOfBullet;
                enemyBulletMoveDirect.SetDirect(direction);
                bullet.eulerAngles = new Vector3(0, 0, -90 + diffAngle);
            }
            else
            {
                Transform bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab2, null).transform;
                bullet.position = _middleAttack.position;
                EnemyBulletMoveDirect enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.ResetMoveSpeed();
                enemyBulletMoveDirect.MoveSpeed = _type3SpeedOfBullet;
                // Two bullets mirrored about straight down, turned by plus and minus diffAngle
                // through GameHelper.Rotate, with z rotations of -90 + diffAngle and -90 -
                // diffAngle.
                enemyBulletMoveDirect.SetDirect(GameHelper.Rotate(direction, diffAngle));
                bullet.eulerAngles = new Vector3(0, 0, -90 + diffAngle);

                bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab2, null).transform;
                bullet.position = _middleAttack.position;
                enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.ResetMoveSpeed();
                enemyBulletMoveDirect.MoveSpeed = _type3SpeedOfBullet;
                enemyBulletMoveDirect.SetDirect(GameHelper.Rotate(direction, -diffAngle));
                bullet.eulerAngles = new Vector3(0, 0, -90 - diffAngle);
            }

            count += _anglePerChangeBullet3;
            // PingPong bounces count between 0 and _angleBullet3. With 30 and a step of 10, the
            // gaps run 30, 20, 10, 0, 10, 20, 30, and the 0 shot is the single bullet.
            diffAngle = Mathf.PingPong(count, _angleBullet3);

            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.5f);
    }

    #endregion Attack3

    #endregion ATTACK LOOP
}
