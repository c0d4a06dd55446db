/*
 * Boss with a single repeating attack: a stream of bullets from one point, each sent at a random
 * angle, followed by a rest. AssignBossData or AssignVariableInBossBattle sets the count,
 * interval, speed and rest. Start must fetch the pool container before AttackLoop spawns bullets.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class Boss11 : Boss
{
    [Header("BULLETS")]
    [SerializeField]
    private GameObject _bulletPrefab = default;
    [SerializeField]
    private Transform _positionFire = default;

    private PoolContainer poolContainer;

    private float _decsRateShoot; // Tỉ lệ giảm tốc độ bắn của quái trong Boss Battle

    private float _type1FireOfRate, _type1SpeedOfBullet, _boss11DataFireRate;
    private int _type1NumOfBullet;

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        var boss11Data = (Boss11Data)bossDatabase;

        // TYPE 1
        _type1FireOfRate = boss11Data.Type1.FireOfRate;
        _type1NumOfBullet = boss11Data.Type1.NumOfBullet;
        _type1SpeedOfBullet = boss11Data.Type1.SpeedOfBullet;

        //DEFAULT
        _boss11DataFireRate = boss11Data.FireRate;
        // There is no reduction in normal play, so the rest after each stream is the full
        // FireRate.
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);

        var boss11EditData = (Boss11EditData)bossEditData;

        // TYPE 1
        _type1FireOfRate = boss11EditData.Type1.FireOfRate;
        _type1NumOfBullet = boss11EditData.Type1.NumOfBullet;
        _type1SpeedOfBullet = boss11EditData.Type1.SpeedOfBullet;

        //DEFAULT
        _boss11DataFireRate = boss11EditData.FireRate;
        _decsRateShoot = boss11EditData.DecsRateShoot;
    }

    public override void Start()
    {
        base.Start();
        poolContainer = Singleton<EnemyBulletPool>.Instance.Pool.GetPoolContainer(_bulletPrefab.gameObject);
    }

    public override IEnumerator AttackLoop()
    {
        while (true)
        {
            yield return Attack();
        }
    }

    private IEnumerator Attack() // Bắn sang trái bắn sang phải random -150 đến -30
    {
        WaitForSeconds wfsFireRate = Yielders.Get(_type1FireOfRate);
        for (var i = 0; i < _type1NumOfBullet; i++)
        {
            Transform bulletTrans = poolContainer.Spawn().transform;
            bulletTrans.position = _positionFire.position;
            EnemyBulletMoveDirect enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
            // The int overload of Random.Range excludes its upper bound, so angles are whole
            // degrees from -150 to -31, a spread of about 120 degrees centred near -90.
            enemyBulletMoveDirect.SetDirect(Random.Range(-150, -30));
            enemyBulletMoveDirect.SetSpeed(_type1SpeedOfBullet);
            yield return wfsFireRate;
        }
        // The rest length is FireRate minus DecsRateShoot; for example, 2 and 0.5 give 1.5 seconds
        // before the next stream.
        yield return Yielders.Get(_boss11DataFireRate - _decsRateShoot);
    }
}
