/*
 * Boss with a twin cannon and three lasers. Its loop is: an aimed twin stream for TimeOfFire
 * seconds, the two side lasers, the twin stream again, then the centre laser. The lasers fire for
 * Type2TimeLifeLazer (sides) and Type3TimeLifeLazer (centre) seconds after their warning line.
 * Each bullet attack rests FireRate minus the boss-battle reduction afterwards.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class Boss2 : Boss
{
    [Header("BULLETS")]
    [SerializeField]
    private GameObject _bulletPrefab = default;

    [Header("ATTACK POSITIONS")]
    [SerializeField]
    private Transform _leftAttackPos = default, _rightAttackPos = default;

    [Header("LASERS")]
    [SerializeField]
    private LaserScript _leftLaser = default, _rightLaser = default, _centerLaser = default;

    private float _decsRateShoot;

    private float
        _type1SpeedOfBullet,
        _type1FireOfRate,
        _type1TimeOfFire,
        _type2TimeLifeLazer,
        _type3TimeLifeLazer,
        _boss2DataFireRate;

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        var data = (Boss2Data)bossDatabase;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type1TimeOfFire = data.Type1.TimeOfFire;
        _type2TimeLifeLazer = data.Type2TimeLifeLazer;
        _type3TimeLifeLazer = data.Type3TimeLifeLazer;
        _boss2DataFireRate = data.FireRate;
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);
        var data = (Boss2EditData)bossEditData;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type1TimeOfFire = data.Type1.TimeOfFire;
        _type2TimeLifeLazer = data.Type2TimeLifeLazer;
        _type3TimeLifeLazer = data.Type3TimeLifeLazer;
        _boss2DataFireRate = data.FireRate;
        _decsRateShoot = data.DecsRateShoot;
    }

    public override IEnumerator AttackLoop()
    {
        while (true)
        {
            yield return Attack1();
            yield return Attack2();
            yield return Attack1();
            yield return Attack3();
        }
    }

    /// <summary>
    /// One bullet from each cannon every FireOfRate, aimed at the player as he is at that shot.
    /// </summary>
    private IEnumerator Attack1()
    {
        Anim.state.SetAnimation(1, Attack1Anim, true);
        var wfsFireRate = Yielders.Get(_type1FireOfRate);
        var endTime = Time.time + _type1TimeOfFire;
        while (Time.time < endTime)
        {
            Fire(_leftAttackPos);
            Fire(_rightAttackPos);
            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss2DataFireRate - _decsRateShoot);
    }

    /// <summary>
    /// Both side lasers at once.
    /// </summary>
    private IEnumerator Attack2()
    {
        Anim.state.SetAnimation(1, Attack2Anim, true);
        _leftLaser.TimeLife = _type2TimeLifeLazer;
        _rightLaser.TimeLife = _type2TimeLifeLazer;
        StartCoroutine(_leftLaser.ShowLaser());
        StartCoroutine(_rightLaser.ShowLaser());
        yield return Yielders.Get(_leftLaser.WarningTime + _type2TimeLifeLazer);

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss2DataFireRate - _decsRateShoot);
    }

    private IEnumerator Attack3()
    {
        Anim.state.SetAnimation(1, Attack3Anim, true);
        _centerLaser.TimeLife = _type3TimeLifeLazer;
        StartCoroutine(_centerLaser.ShowLaser());
        yield return Yielders.Get(_centerLaser.WarningTime + _type3TimeLifeLazer);

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss2DataFireRate - _decsRateShoot);
    }

    private void Fire(Transform attackPos)
    {
        var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab).transform;
        bulletTrans.position = attackPos.position;
        var bulletMove = bulletTrans.GetComponent<EnemyBulletMove>();
        bulletMove.ResetMoveSpeed();
        bulletMove.MoveSpeed = _type1SpeedOfBullet;
        bulletMove.SetDirect((Vector2)(PlayerController.Instance.transform.position - attackPos.position).normalized, true);
    }
}
