/*
 * Runs a boss that loads three bullet patterns' settings from base or battle edit data and, with
 * its idle animation looping on track 0, picks one pattern at random each cycle, never the same
 * twice in a row. Every shot comes from a single pool container fetched in Start for _bulletBase
 * and leaves from the left and right cannon transforms. Each pattern plays its attack animation on
 * track 1, clears that track with a 0.5 s mix when done, then waits FireRate minus DecsRateShoot
 * before the loop rolls again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Boss8 : Boss
{
    [Header("BULLET")]
    [SerializeField] Transform _bulletRotate;
    [SerializeField] Transform _bulletBase;
    [Header("ATTACK POSITION")]
    [SerializeField] Transform _leftAttack, _rightAttack; 

    /// <summary>
    /// Pool container for _bulletBase, fetched once in Start; all three patterns spawn from it, so
    /// it must be set before any attack runs.
    /// </summary>
    private Sydelio.Common.PoolContainer poolContainer;
    float _decsRateShoot;

    float _type1TimeOfFire;
    float _type1FireOfRate;
    float _type1SpeedOfBullet;

    int _type2NumOfBulletInALine;
    int _type2NumOfLine;
    float _type2SpeedOfBullet;
    
    float _type3TimeOfFire;
    float _type3FireOfRate;
    float _type3SpeedOfBullet;

    private float _boss8DataFireRate;

    /// <summary>
    /// Working countdown for Attack1, copied from _type1TimeOfFire at each start so the configured
    /// value stays unchanged.
    /// </summary>
    private float _type1TimeOfFire1;
    private float _diffAngle = 10f;

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        var data = (Boss8Data) bossDatabase;
        _type1TimeOfFire = data.Type1.TimeOfFire;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;

        _type2NumOfBulletInALine = data.Type2.NumOfBulletInALine;
        _type2NumOfLine = data.Type2.NumOfLine;
        _type2SpeedOfBullet = data.Type2.SpeedOfBullet;

        _type3TimeOfFire = data.Type3.TimeOfFire;
        _type3FireOfRate = data.Type3.FireOfRate;
        _type3SpeedOfBullet = data.Type3.SpeedOfBullet;

        _boss8DataFireRate = data.FireRate;

        // Base data carries no pause cut, so it is reset to zero here; AssignVariableInBossBattle
        // replaces it from edit data.
        _decsRateShoot = 0f;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        // Base assignment runs first, then Boss8EditData overwrites every pattern setting and the
        // pause cut.
        base.AssignVariableInBossBattle(bossEditData);
        var data = (Boss8EditData) bossEditData;

        _type1TimeOfFire = data.Type1.TimeOfFire;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;

        _type2NumOfBulletInALine = data.Type2.NumOfBulletInALine;
        _type2NumOfLine = data.Type2.NumOfLine;
        _type2SpeedOfBullet = data.Type2.SpeedOfBullet;

        _type3TimeOfFire = data.Type3.TimeOfFire;
        _type3FireOfRate = data.Type3.FireOfRate;
        _type3SpeedOfBullet = data.Type3.SpeedOfBullet;

        _boss8DataFireRate = data.FireRate;

        _decsRateShoot = data.DecsRateShoot;
    }
    public override void Start()
    {
        base.Start();
        poolContainer = EnemyBulletPool.Instance.Pool.GetPoolContainer(_bulletBase.gameObject);
    }
    public override IEnumerator AttackLoop()
    {
        // Idle loops on track 0 while the attack animations play on track 1 above it.
        Anim.state.SetAnimation(0, IdleAnim,true);

        int random = 0;
        int curAttackIndex = -1;
        while (true)
        {
            // Range 0 to 2 with the upper bound excluded, re-rolled until it differs from the last
            // pick.
            random = Random.Range(0,3);
            while (random == curAttackIndex)
            {
                random = Random.Range(0,3);
            }
            curAttackIndex = random;
            if(random == 0)
            {
                yield return Attack1();
            }
            else if(random == 1)
            {
                yield return Attack2();
            }
            else if(random == 2)
            {
                yield return Attack3();
            }
        }
    }
    IEnumerator Attack1()
    {
        _type1TimeOfFire1 = _type1TimeOfFire;

        var wfsFireRate = Yielders.Get(_type1FireOfRate);
        var waitNextFire = Yielders.Get(_boss8DataFireRate - _decsRateShoot);

        Anim.state.SetAnimation(1, Attack1Anim,true);

        var fireRate = _type1FireOfRate;
        var direct = Vector3.down;

        // One interval of delay before the first volley.
        yield return wfsFireRate;
        // The countdown drops one fire interval per volley, and zero still fires, so TimeOfFire 2
        // and FireOfRate 0.25 give 9 volleys, one every 0.25 s. With y at -1 and x in -1 to 1, each
        // normalised shot falls within 45 degrees of straight down. Each cannon draws its own x.
        while (_type1TimeOfFire1 >= 0)
        {
            // Shoot 1
            direct.x = Random.Range(-1f, 1f);

            var bulletTrans = poolContainer.Spawn().transform;
            bulletTrans.position = _leftAttack.position;
            var enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
            enemyBulletMoveDirect.SetDirect(direct.normalized, true);
            enemyBulletMoveDirect.SetSpeed(_type1SpeedOfBullet);
            // shoot 2
            direct.x = Random.Range(-1f, 1f);
            bulletTrans = poolContainer.Spawn().transform;
            bulletTrans.position = _rightAttack.position;
            var bulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
            bulletMoveDirect.SetDirect(direct.normalized, true);
            bulletMoveDirect.SetSpeed(_type1SpeedOfBullet);

            _type1TimeOfFire1 -= fireRate;
            yield return wfsFireRate;
        }
        Anim.state.SetEmptyAnimation(1, 0.5f);
        yield return waitNextFire;
    }
    IEnumerator Attack2()
    {
        var wfsBetweenLines = Yielders.Get(0.15f);
        var waitNextFire = Yielders.Get(_boss8DataFireRate - _decsRateShoot);

        Anim.state.SetAnimation(1, Attack2Anim,true);

        // Integer division: 4 bullets give 22 degrees each, 5 give 18, and more than 90 gives 0,
        // stacking every shot on one heading.
        var anglePerBullet = 90 / _type2NumOfBulletInALine;
        
        // Aim is taken once from the boss's own position, so every line reuses it even if the
        // player moves, and both cannons fire parallel shots along it.
        var direction = (Vector2)(PlayerController.Instance.transform.position - transform.position);
        // Vector2.Angle is unsigned, 0 to 180, so the negated value always points the fan at or
        // below horizontal: a player at 225 degrees gives -135, and one at 135 degrees also gives
        // -135.
        var angleDirection = -Vector2.Angle(direction, Vector2.right);
        for (int i = 0; i < _type2NumOfLine; i++)
        {
            for (int h = 0; h < _type2NumOfBulletInALine; h++)
            {
                // Offsets start N/2 steps below the aim: N 5 gives -36, -18, 0, 18, 36; N 4 gives
                // -44, -22, 0, 22.
                var angle = (h - _type2NumOfBulletInALine / 2) * anglePerBullet + angleDirection;
                direction.y = Mathf.Sin(angle * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(angle * Mathf.Deg2Rad);

                //Shoot left
                var bullet = poolContainer.Spawn().transform;
                bullet.position = _leftAttack.transform.position;
                var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.ResetMoveSpeed();
                enemyBulletMoveDirect.MoveSpeed = _type2SpeedOfBullet;
                enemyBulletMoveDirect.SetDirect(direction.normalized, true);

                //Shoot right
                bullet = poolContainer.Spawn().transform;
                bullet.position = _rightAttack.transform.position;
                enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.ResetMoveSpeed();
                enemyBulletMoveDirect.MoveSpeed = _type2SpeedOfBullet;
                enemyBulletMoveDirect.SetDirect(direction.normalized, true);
            }

            // 0.15 s between successive lines.
            yield return wfsBetweenLines;
        }
        Anim.state.SetEmptyAnimation(1, 0.5f);
        
        yield return waitNextFire;
    }
    IEnumerator Attack3()
    {
        var wfsFireRate = Yielders.Get(_type3FireOfRate);
        var waitNextFire = Yielders.Get(_boss8DataFireRate - _decsRateShoot);

        Anim.state.SetAnimation(1, Attack3Anim,true);

        // Shots per ring and number of rings: TimeOfFire 2 over FireOfRate 0.25 gives 8, so
        // bullets sit 45 degrees apart; a fractional result such as 2.5 still runs 3 passes of
        // each loop, since the counters compare against the float.
        var numberAttack = _type3TimeOfFire / _type3FireOfRate;
        var anglePerBullet = 360 / numberAttack;

        var direction = Vector2.right;

        float angle = 0;
        // Each ring starts a third of the spacing further round, 15 degrees at 45 spacing.
        // Direction is only updated after a shot, so each ring's first shot uses the heading left
        // by the previous ring: with 8 shots the first ring fires at 0, then 60, 105 and on in
        // 45-degree steps to 330.
        for (int count = 0; count < numberAttack; count++)
        {
            //Cách lần bắn trước 
            angle += anglePerBullet / 3;

            for (int i = 0; i < numberAttack; i++)
            {
                // Both cannons fire along the same direction, giving two matching rings offset by
                // the distance between the cannons.
                var bullet = poolContainer.Spawn().transform;
                bullet.position = _leftAttack.transform.position;
                var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetDirect(direction.normalized, true);
                enemyBulletMoveDirect.SetSpeed(_type3SpeedOfBullet);

                bullet = poolContainer.Spawn().transform;
                bullet.position = _rightAttack.transform.position;
                var bulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                bulletMoveDirect.SetDirect(direction.normalized, true);
                bulletMoveDirect.SetSpeed(_type3SpeedOfBullet);
                
                angle += anglePerBullet;
                direction.y = Mathf.Sin(angle * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(angle * Mathf.Deg2Rad);
            }

            // One ring per _type3FireOfRate, so the rings together last about _type3TimeOfFire.
            yield return wfsFireRate;
        }
        
        Anim.state.SetEmptyAnimation(1, 0.5f);

        yield return waitNextFire;
    }
}
