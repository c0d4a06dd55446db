/*
 * Boss that repeats three aimed twin volleys and then one spiral, drawing every bullet from one
 * shared enemy-bullet pool. Either AssignBossData or AssignVariableInBossBattle fills the timing
 * and speed fields, and Start must run before AttackLoop so that poolContainer is set. Each attack
 * plays its animation on track 1 over the idle loop on track 0. When it ends, it clears track 1
 * and waits the shared fire rate minus the boss-battle reduction.
 */
using System.Collections;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine;

public class Boss1 : Boss
{
    [Header("BULLETS")]
    [SerializeField]
    private GameObject _bulletPrefab = default;

    [Header("ATTACK POSITIONS")]
    [SerializeField]
    private Transform _leftAttackPos = default, _centerAttackPos = default, _rightAttackPos = default;

    [SpineAnimation]
    [SerializeField]
    protected string Attack2StartAnim;

    private PoolContainer poolContainer;

    private float _decsRateShoot; // Tỉ lệ giảm tốc độ bắn của quái trong Boss Battle

    private int _type1NumOfBullet;
    private float
        _type1SpeedOfBullet,
        _type2SpeedOfBullet,
        _boss1DataFireRate,
        _type2FireOfRate,
        _type1FireOfRate;

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        var boss1Data = (Boss1Data)bossDatabase;

        // TYPE 1
        _type1NumOfBullet = boss1Data.Type1.NumOfBullet;
        _type1FireOfRate = boss1Data.Type1.FireOfRate;
        _type1SpeedOfBullet = boss1Data.Type1.SpeedOfBullet;

        //TYPE 2
        _type2SpeedOfBullet = boss1Data.Type2.SpeedOfBullet;
        _type2FireOfRate = boss1Data.Type2.FireOfRate;

        //DEFAULT
        _boss1DataFireRate = boss1Data.FireRate;
        // Normal play has no reduction, so the rest after each attack is exactly the data fire
        // rate.
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);

        var boss1EditData = (Boss1EditData)bossEditData;

        // TYPE 1
        _type1NumOfBullet = boss1EditData.Type1.NumOfBullet;
        _type1FireOfRate = boss1EditData.Type1.FireOfRate;
        _type1SpeedOfBullet = boss1EditData.Type1.SpeedOfBullet;

        //TYPE 2
        _type2SpeedOfBullet = boss1EditData.Type2.SpeedOfBullet;
        _type2FireOfRate = boss1EditData.Type2.FireOfRate;

        //DEFAULT
        _boss1DataFireRate = boss1EditData.FireRate;
        // The rest after each attack becomes FireRate minus DecsRateShoot; for example, 2 and 0.5
        // give 1.5 seconds.
        _decsRateShoot = boss1EditData.DecsRateShoot;
    }

    public override void Start()
    {
        base.Start();
        // The container is looked up once here and reused by both attacks for every spawn.
        poolContainer = Singleton<EnemyBulletPool>.Instance.Pool.GetPoolContainer(_bulletPrefab.gameObject);
        Anim.state.SetAnimation(0, IdleAnim, loop: true);
    }

    public override IEnumerator AttackLoop()
    {
        while (true)
        {
            // Three aimed volleys and then one spiral make one cycle. The loop never ends by
            // itself, so it stops only when the coroutine running it is stopped.
            yield return Attack1();
            yield return Attack1();
            yield return Attack1();
            yield return Attack2();
        }
    }

    private IEnumerator Attack1() // Bắn 2 viên hướng vào nhân vật
    {
        Anim.state.SetAnimation(1, Attack1Anim, true);

        var wfsFireRate = Yielders.Get(_type1FireOfRate);
        // Each pass fires one bullet from each side, so NumOfBullet 5 spawns 10 bullets over five
        // fire-rate waits.
        for (var i = 0; i < _type1NumOfBullet; i++)
        {
            var bulletTrans = poolContainer.Spawn().transform;

            // LEFT
            bulletTrans.position = _leftAttackPos.position;
            EnemyBulletMove enemyBulletMove = bulletTrans.GetComponent<EnemyBulletMove>();
            // Pooled bullets can come back with an earlier speed, so the speed is reset before the
            // new one is set.
            enemyBulletMove.ResetMoveSpeed();
            enemyBulletMove.MoveSpeed = _type1SpeedOfBullet;
            // The direction is computed once at spawn, from this attack point toward the player's
            // position at that moment.
            enemyBulletMove.SetDirect((Vector2)(PlayerController.Instance.transform.position - _leftAttackPos.position).normalized, true);
            // RIGHT
            bulletTrans = poolContainer.Spawn().transform;
            bulletTrans.position = _rightAttackPos.position;
            enemyBulletMove = bulletTrans.GetComponent<EnemyBulletMove>();
            enemyBulletMove.ResetMoveSpeed();
            enemyBulletMove.MoveSpeed = _type1SpeedOfBullet;
            enemyBulletMove.SetDirect((Vector2)(PlayerController.Instance.transform.position - _rightAttackPos.position).normalized, true);

            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss1DataFireRate - _decsRateShoot);
    }

    private IEnumerator Attack2() // Bắn 108 viên lốc bàn
    {
        Anim.state.SetAnimation(1, Attack2StartAnim, false);
        // The looping attack animation is queued behind the one-shot start animation, and firing
        // itself waits one second below.
        Anim.state.AddAnimation(1, Attack2Anim, true, 1f);

        var wfsFireRate = Yielders.Get(_type2FireOfRate);
        var angle = 180f;
        var delta = 10;
        var direct = new Vector2();
        yield return Yielders.Get(1f);
        // i only counts degrees: 1080 in steps of 10 gives 108 bullets, which is three full turns.
        for (var i = 0; i < 1080; i += delta)
        {
            var bulletTrans = poolContainer.Spawn().transform;
            bulletTrans.position = _centerAttackPos.position;
            // With x = sin and y = cos, the starting angle of 180 degrees gives (0, -1), pointing
            // to negative y, and each bullet turns that by 10 degrees.
            direct.x = Mathf.Sin(angle * Mathf.Deg2Rad);
            direct.y = Mathf.Cos(angle * Mathf.Deg2Rad);
            EnemyBulletMove enemyBulletMove = bulletTrans.GetComponent<EnemyBulletMove>();
            enemyBulletMove.ResetMoveSpeed();
            enemyBulletMove.MoveSpeed = _type2SpeedOfBullet;
            enemyBulletMove.SetDirect(direct, true);

            angle += delta;
            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss1DataFireRate - _decsRateShoot);
    }
}
