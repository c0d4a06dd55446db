/*
 * Runs a boss whose attacks fire pooled bullets from left, right and middle emitter Transforms.
 * Update moves _targetEye onto the player every frame. It moves _targetArm onto the player only
 * while _isAttack2 is set, which Attack2 does for its whole run. AttackLoop picks one of three
 * attacks at random, never repeating the last one, and waits for it to finish. Pattern settings
 * come from AssignBossData or AssignVariableInBossBattle and must be set before the loop runs.
 */
using System.Collections;
using UnityEngine;
using Sydelio.Common;
using Sydelio.Common.ObjectPool;

public class Boss5 : Boss
{
    #region Params

    [Header("BULLET")]
    [SerializeField]
    private Transform _bulletPrefab = null;
    [SerializeField]
    private Transform _bulletAttack3 = null;

    [Header("SPIN")]
    [SerializeField]
    private Transform _targetEye = null;

    [SerializeField]
    private Transform _targetArm = null;

    [SerializeField]
    private Transform _leftAttack = null;

    [SerializeField]
    private Transform _rightAttack = null;

    [SerializeField]
    private Transform _middleAttack = null;

    /// <summary>
    /// Set only by Attack2 while it runs; Update reads it to decide where _targetArm goes.
    /// </summary>
    private bool _isAttack2;

    #region DATA

    /// <summary>
    /// Subtracted from _boss5DataFireRate in the waits after Attack1 and Attack3. It is 0 for plain
    /// boss data and comes from edit data in boss battles.
    /// </summary>
    private float _decsRateShoot;

    /// <summary>
    /// A float count of bullets per fan in Attack1, and also the divisor for the fan's spacing.
    /// </summary>
    private float _type1NumOfBulletInALine;

    private int _type1NumOfLine;

    private float _type1SpeedOfBullet;

    private int _type2NumOfLine;

    private float _type2NumOfBulletInALine;

    private float _type2FireOfRate;

    private float _type2SpeedOfBullet;

    private float _type3SpeedOfBullet;

    private int _type3NumOfBulletInALine;

    private int _type3NumOfLine;

    private float _boss5DataFireRate;

    private float _type1FireOfRate;

    #endregion DATA

    #endregion Params

    #region Method UnityEvent

    public override void Update()
    {
        base.Update();
        // Reads PlayerController.Instance every frame, so a player must exist whenever this boss
        // updates.
        _targetEye.position = PlayerController.Instance.transform.position;

        if (_isAttack2)
        {
            _targetArm.position = PlayerController.Instance.transform.position;
        }
        else
        {
            // Outside Attack2 the arm target is parked at (0, -10, 0).
            _targetArm.position = Vector3.down * 10;
        }
    }

    #endregion Method UnityEvent

    #region ASSIGN SOME VARIABLE
    public override void AssignBossData(BossDataBase bossDatabase)
    {
        // A direct cast, so any BossDataBase other than Boss5Data throws InvalidCastException.
        var boss5Data = (Boss5Data)bossDatabase;
        _type1NumOfBulletInALine = boss5Data.Type1.NumOfBulletInALine;
        _type1NumOfLine = boss5Data.Type1.NumOfLine;
        _type1FireOfRate = boss5Data.Type1.FireOfRate;
        _type1SpeedOfBullet = boss5Data.Type1.SpeedOfBullet;
        _type2NumOfLine = boss5Data.Type2.NumOfLine;
        _type2NumOfBulletInALine = boss5Data.Type2.NumOfBulletInALine;
        _type2FireOfRate = boss5Data.Type2.FireOfRate;
        _type2SpeedOfBullet = boss5Data.Type2.SpeedOfBullet;
        _type3SpeedOfBullet = boss5Data.Type3.SpeedOfBullet;
        _type3NumOfBulletInALine = boss5Data.Type3.NumOfBulletInALine;
        _type3NumOfLine = boss5Data.Type3.NumOfLine;
        _boss5DataFireRate = boss5Data.FireRate;
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);
        // A direct cast that requires Boss5EditData; the base class handles shared fields first.
        var boss5Data = (Boss5EditData)bossEditData;
        _type1NumOfBulletInALine = boss5Data.Type1.NumOfBulletInALine;
        _type1NumOfLine = boss5Data.Type1.NumOfLine;
        _type1FireOfRate = boss5Data.Type1.FireOfRate;
        _type1SpeedOfBullet = boss5Data.Type1.SpeedOfBullet;
        _type2NumOfLine = boss5Data.Type2.NumOfLine;
        _type2NumOfBulletInALine = boss5Data.Type2.NumOfBulletInALine;
        _type2FireOfRate = boss5Data.Type2.FireOfRate;
        _type2SpeedOfBullet = boss5Data.Type2.SpeedOfBullet;
        _type3SpeedOfBullet = boss5Data.Type3.SpeedOfBullet;
        _type3NumOfBulletInALine = boss5Data.Type3.NumOfBulletInALine;
        _type3NumOfLine = boss5Data.Type3.NumOfLine;
        _boss5DataFireRate = boss5Data.FireRate;
        _decsRateShoot = boss5Data.DecsRateShoot;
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
            // Random.Range with int arguments excludes 3, so picks run from 0 to 2.
            random = Random.Range(0, 3);
            // Redrawing while the pick equals the last one means no attack runs twice in a row.
            // The first pick, compared against -1, is unrestricted.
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

    private IEnumerator Attack1()
    {
        WaitForSeconds wfsFireRate = Yielders.Get(_type1FireOfRate);

        float diffAngle = 60;
        // Fans cover 120 degrees, 60 each side, so 6 bullets give a 20-degree step. With 0 bullets
        // the step becomes infinite, but the inner loop then fires nothing.
        float anglePerBullet = diffAngle * 2 / _type1NumOfBulletInALine;

        for (int numberTime = 0; numberTime < _type1NumOfLine; numberTime++)
        {
            Anim.state.SetAnimation(1, Attack1Anim, true);
            //Calculate direction
            float startPosFire = -90 - diffAngle;
            Vector2 direction = Vector2.zero;
            direction.y = Mathf.Sin(startPosFire * Mathf.Deg2Rad);
            // Here x = cos and y = sin, so -90 points down. The fan starts at -150 degrees and,
            // with 6 bullets, fires at -150, -130, -110, -90, -70 and -50.
            direction.x = Mathf.Cos(startPosFire * Mathf.Deg2Rad);

            // Each line waits 800/880 s after Attack1Anim is set before its bullets spawn.
            yield return Yielders.Get(800 / 880f);

            for (int i = 0; i < _type1NumOfBulletInALine; i++)
            {
                Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;

                //Init position
                bulletTrans.position = _leftAttack.position;

                EnemyBulletMoveDirect enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.ResetMoveSpeed();
                enemyBulletMoveDirect.MoveSpeed = _type1SpeedOfBullet;
                enemyBulletMoveDirect.SetDirect(direction.normalized);

                bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;

                //Init position
                bulletTrans.position = _rightAttack.position;

                EnemyBulletMoveDirect enemyBulletMoveDirect2 = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect2.ResetMoveSpeed();
                enemyBulletMoveDirect2.MoveSpeed = _type1SpeedOfBullet;
                // The right emitter fires in the same direction as the left, so the two fans are
                // parallel copies offset by the emitters' positions.
                enemyBulletMoveDirect2.SetDirect(direction.normalized);

                startPosFire += anglePerBullet;
                direction.y = Mathf.Sin(startPosFire * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(startPosFire * Mathf.Deg2Rad);
            }

            yield return wfsFireRate;
        }
        // Clears track 1 with a 0.5 s mix instead of playing a closing animation.
        Anim.state.SetEmptyAnimation(1, 0.5f);

        yield return Yielders.Get(_boss5DataFireRate - _decsRateShoot);
    }

    #endregion Attack1

    #region Attack2

    private IEnumerator Attack2()
    {
        // Makes Update aim _targetArm at the player until this attack ends.
        _isAttack2 = true;
        WaitForSeconds wfsFireRate = Yielders.Get(_type2FireOfRate);

        float diffAngle = 15;
        // The fan spans 30 degrees, stepped from its start angle. For example, 3 bullets fire at
        // aim -15, -5 and +5, so the last one stops one step short of +15.
        float anglePerBullet = diffAngle * 2 / _type2NumOfBulletInALine;

        // The Transform is kept, but its position is read afresh each line, so every line aims
        // where the player is after the 800/880 s wait.
        Transform playerTrans = PlayerController.Instance.transform;

        for (int numberTime = 0; numberTime < _type2NumOfLine; numberTime++)
        {
            Anim.state.SetAnimation(1, Attack1Anim, true);

            Vector2 direction = Vector2.zero;

            yield return Yielders.Get(800 / 880f);

            //Calculate direction
            Vector3 directionLeft = playerTrans.position - _leftAttack.position;
            // Each emitter aims on its own: Atan2 gives its angle to the player, and its fan
            // begins 15 degrees below that.
            float startAngleLeft = Mathf.Atan2(directionLeft.y, directionLeft.x) * Mathf.Rad2Deg - diffAngle;

            Vector3 directionRight = playerTrans.position - _rightAttack.position;
            float startAngleRight = Mathf.Atan2(directionRight.y, directionRight.x) * Mathf.Rad2Deg - diffAngle;

            for (int i = 0; i < _type2NumOfBulletInALine; i++)
            {
                direction.y = Mathf.Sin(startAngleLeft * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(startAngleLeft * Mathf.Deg2Rad);
                Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;

                //Init position
                bulletTrans.position = _leftAttack.position;

                EnemyBulletMoveDirect enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetDirect(direction.normalized);
                enemyBulletMoveDirect.SetSpeed(_type2SpeedOfBullet);

                direction.y = Mathf.Sin(startAngleRight * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(startAngleRight * Mathf.Deg2Rad);
                bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab, null).transform;

                //Init position
                bulletTrans.position = _rightAttack.position;

                EnemyBulletMoveDirect enemyBulletMoveDirect2 = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect2.SetDirect(direction.normalized);
                enemyBulletMoveDirect2.SetSpeed(_type2SpeedOfBullet);

                startAngleLeft += anglePerBullet;
                startAngleRight += anglePerBullet;
            }

            yield return wfsFireRate;
        }
        Anim.state.SetEmptyAnimation(1, 0.5f);
        // Attack2 ends without a FireRate pause, so AttackLoop starts the next attack as soon as
        // the animation begins fading.
        _isAttack2 = false;
    }
    #endregion Attack2

    #region Attack3

    private IEnumerator Attack3()
    {
        // The pause is built first and is one second longer than the other attacks' pause:
        // FireRate + 1 - DecsRateShoot, so FireRate 2 with no reduction gives 3 s.
        WaitForSeconds wfsFireRate = Yielders.Get(_boss5DataFireRate + 1 - _decsRateShoot);
        Anim.state.SetAnimation(1, Attack3Anim, true);

        // One special bullet spawns 1.00662 s after Attack3Anim starts.
        yield return Yielders.Get(1.00662f);
        Transform bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletAttack3, null).transform;
        bullet.position = _middleAttack.position;
        Boss5Bullet3 boss5Bullet3 = bullet.GetComponent<Boss5Bullet3>();
        // Settings are copied only if the spawned object has Boss5Bullet3; otherwise it is left as
        // the pool returned it.
        if (boss5Bullet3 != null)
        {
            boss5Bullet3.NumberDirection = _type3NumOfLine;
            boss5Bullet3.Speed = _type3SpeedOfBullet;
            boss5Bullet3.NumberBullet = _type3NumOfBulletInALine;
        }
        

        yield return wfsFireRate;

        // Unlike in Attack1, track 1 is cleared only after the long pause.
        Anim.state.SetEmptyAnimation(1, 0.5f);
    }
    #endregion Attack3

    #endregion ATTACK LOOP
}
