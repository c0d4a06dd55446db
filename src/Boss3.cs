/*
 * Boss with three bullet patterns in a fixed loop: aimed pairs from both sides (Type1), rings
 * around its centre (Type2), aimed pairs again, then a rain of bullets spread downward (Type3).
 * Each pattern rests FireRate minus the boss-battle reduction afterwards.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class Boss3 : Boss
{
    [Header("BULLETS")]
    [SerializeField]
    private GameObject _bulletPrefab = default;

    [Header("ATTACK POSITIONS")]
    [SerializeField]
    private Transform _leftAttackPos = default, _centerAttackPos = default, _rightAttackPos = default;

    /// <summary>
    /// Level bosses set this to 0; in a boss battle it shortens every rest after a pattern, e.g.
    /// FireRate 2 and DecsRateShoot 0.5 give a 1.5 s rest.
    /// </summary>
    private float _decsRateShoot;

    /// <summary>
    /// A count of 0 skips that pattern's shots, but its animation and the rest after it still play.
    /// </summary>
    private int _type1NumOfBullet, _type2NumOfCircle, _type2NumOfBulletInACircle, _type3NumOfBullet;

    /// <summary>
    /// FireOfRate values are the seconds between two shots or two rings; FireRate is the rest after
    /// a whole pattern.
    /// </summary>
    private float
        _type1SpeedOfBullet,
        _type1FireOfRate,
        _type2SpeedOfBullet,
        _type2FireOfRate,
        _type3SpeedOfBullet,
        _type3FireOfRate,
        _boss3DataFireRate;

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        // The cast throws InvalidCastException unless the level hands this boss a Boss3Data.
        var data = (Boss3Data)bossDatabase;
        _type1NumOfBullet = data.Type1.NumOfBullet;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type2NumOfCircle = data.Type2.NumOfCircle;
        _type2NumOfBulletInACircle = data.Type2.NumOfBulletInACircle;
        _type2SpeedOfBullet = data.Type2.SpeedOfBullet;
        _type2FireOfRate = data.Type2.FireOfRate;
        _type3NumOfBullet = data.Type3.NumOfBullet;
        _type3SpeedOfBullet = data.Type3.SpeedOfBullet;
        _type3FireOfRate = data.Type3.FireOfRate;
        _boss3DataFireRate = data.FireRate;
        // Zeroed here so a boss reused after a boss battle does not keep that battle's shorter
        // rests.
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        // The base sets the boss's hit points before the attack settings below are read.
        base.AssignVariableInBossBattle(bossEditData);
        var data = (Boss3EditData)bossEditData;
        _type1NumOfBullet = data.Type1.NumOfBullet;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type2NumOfCircle = data.Type2.NumOfCircle;
        _type2NumOfBulletInACircle = data.Type2.NumOfBulletInACircle;
        _type2SpeedOfBullet = data.Type2.SpeedOfBullet;
        _type2FireOfRate = data.Type2.FireOfRate;
        _type3NumOfBullet = data.Type3.NumOfBullet;
        _type3SpeedOfBullet = data.Type3.SpeedOfBullet;
        _type3FireOfRate = data.Type3.FireOfRate;
        _boss3DataFireRate = data.FireRate;
        _decsRateShoot = data.DecsRateShoot;
    }

    /// <summary>
    /// Type1 runs twice in each cycle, so aimed pairs come between every ring and every rain.
    /// </summary>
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
    /// NumOfBullet pairs, one bullet from each side per shot, aimed at the player.
    /// </summary>
    private IEnumerator Attack1()
    {
        Anim.state.SetAnimation(1, Attack1Anim, true);
        // One cached wait is reused for every shot of the pattern.
        var wfsFireRate = Yielders.Get(_type1FireOfRate);
        for (var i = 0; i < _type1NumOfBullet; i++)
        {
            // The aim is taken again at each shot, so a moving player is tracked; Fire normalizes
            // the raw offset.
            Fire(_leftAttackPos.position, PlayerController.Instance.transform.position - _leftAttackPos.position, _type1SpeedOfBullet);
            Fire(_rightAttackPos.position, PlayerController.Instance.transform.position - _rightAttackPos.position, _type1SpeedOfBullet);
            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss3DataFireRate - _decsRateShoot);
    }

    /// <summary>
    /// NumOfCircle rings of NumOfBulletInACircle bullets; each ring is turned half a step from the
    /// one before, e.g. 12 bullets give 30° steps and rings starting at 0° and 15°.
    /// </summary>
    private IEnumerator Attack2()
    {
        Anim.state.SetAnimation(1, Attack2Anim, true);
        var wfsFireRate = Yielders.Get(_type2FireOfRate);
        // The guard avoids dividing by zero; with no bullets per ring the inner loop fires nothing
        // anyway.
        var step = _type2NumOfBulletInACircle > 0 ? 360f / _type2NumOfBulletInACircle : 360f;
        for (var circle = 0; circle < _type2NumOfCircle; circle++)
        {
            // Even rings start at 0° and odd rings at half a step, e.g. 8 bullets give 45° steps
            // and odd rings start at 22.5°, measured counter-clockwise from +x.
            var start = circle % 2 == 0 ? 0 : step / 2;
            for (var i = 0; i < _type2NumOfBulletInACircle; i++)
            {
                var angle = (start + i * step) * Mathf.Deg2Rad;
                Fire(_centerAttackPos.position, new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)), _type2SpeedOfBullet);
            }
            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss3DataFireRate - _decsRateShoot);
    }

    /// <summary>
    /// NumOfBullet single bullets at random angles within 40° of straight down.
    /// </summary>
    private IEnumerator Attack3()
    {
        Anim.state.SetAnimation(1, Attack3Anim, true);
        var wfsFireRate = Yielders.Get(_type3FireOfRate);
        for (var i = 0; i < _type3NumOfBullet; i++)
        {
            // -90° is straight down on a y-up screen, so this range spreads 40° to each side of
            // it.
            var angle = UnityEngine.Random.Range(-130f, -50f) * Mathf.Deg2Rad;
            Fire(_centerAttackPos.position, new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)), _type3SpeedOfBullet);
            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.2f);
        yield return Yielders.Get(_boss3DataFireRate - _decsRateShoot);
    }

    private void Fire(Vector3 position, Vector2 direct, float speed)
    {
        var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_bulletPrefab).transform;
        bulletTrans.position = position;
        var bulletMove = bulletTrans.GetComponent<EnemyBulletMove>();
        // The speed is reset first and then set, so this pattern's speed is the one the bullet
        // keeps.
        bulletMove.ResetMoveSpeed();
        bulletMove.MoveSpeed = speed;
        // Normalizing here lets callers pass any length of offset, such as player minus cannon,
        // and keeps speed alone in MoveSpeed.
        bulletMove.SetDirect(direct.normalized, true);
    }
}
