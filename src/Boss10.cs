/*
 * Boss that picks one of three bullet patterns at random, never the same one twice in a row:
 * alternating side shots, a fan of lines that sweeps back and forth, and a four-armed spiral that
 * turns one way and then the other. Stats come from AssignBossData or, in boss battle, from
 * AssignVariableInBossBattle, which also sets the rest reduction. Start fetches two pool
 * containers, one for the side shots and one for the fan and spiral, and it must run before
 * AttackLoop spawns anything. Each attack runs on animation track 1 over the idle on track 0 and
 * clears track 1 when it ends.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class Boss10 : Boss
{
    [Header("BULLET")]
    [SerializeField]
    private Transform
        _bulletAttack1 = default,
        _bulletAttack2 = default,
        _bulletAttack3 = default;

    [Header("ATTACK POSITION")]
    [SerializeField]
    private Transform _leftPos = default, _rightPos = default, _middlePos = default;

    private PoolContainer poolContainer;
    /// <summary>
    /// Pool for the side shots of Attack1, built from _bulletAttack1. poolContainer above is built
    /// from _bulletAttack2 and serves Attack2 and Attack3.
    /// </summary>
    private PoolContainer poolContainerHomeMissing;

    private float _decsRateShoot; // Tỉ lệ giảm tốc độ bắn của quái trong Boss Battle

    private int
        _type1NumOfBullet,
        _type2NumOfLine,
        _type2NumOfBulletInALine;
    private float
        _type1FireOfRate,
        _type1SpeedOfBullet,
        _type2SpeedOfBullet,
        _type2AngleFire,
        _type2BulletTight,
        _type3TimeOfFireAllow,
        _type3SpeedOfBullet,
        _boss10DataFireRate,
        _type2FireOfRate,
        _type3FireOfRate,
        _type3TimeOfFireReverse;

    public override void AssignBossData(BossDataBase bossDatabase)
    {
        var boss10Data = (Boss10Data)bossDatabase;

        // TYPE 1
        _type1NumOfBullet = boss10Data.Type1.NumOfBullet;
        _type1FireOfRate = boss10Data.Type1.FireOfRate;
        _type1SpeedOfBullet = boss10Data.Type1.SpeedOfBullet;

        //TYPE 2
        _type2NumOfLine = boss10Data.Type2.NumOfLine;
        _type2FireOfRate = boss10Data.Type2.FireOfRate;
        _type2AngleFire = boss10Data.Type2.AngleFire;
        _type2BulletTight = boss10Data.Type2.BulletTight;
        _type2NumOfBulletInALine = boss10Data.Type2.NumOfBulletInALine;
        _type2SpeedOfBullet = boss10Data.Type2.SpeedOfBullet;


        // TYPE 3
        _type3TimeOfFireAllow = boss10Data.Type3.TimeOfFireAllow;
        _type3FireOfRate = boss10Data.Type3.FireOfRate;
        _type3TimeOfFireReverse = boss10Data.Type3.TimeOfFireReverse;
        _type3SpeedOfBullet = boss10Data.Type3.SpeedOfBullet;

        //DEFAULT
        _boss10DataFireRate = boss10Data.FireRate;
        // There is no reduction in normal play, so the rests between attacks keep their full
        // length.
        _decsRateShoot = 0;
    }

    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);

        var boss10EditData = (Boss10EditData)bossEditData;

        // TYPE 1
        _type1NumOfBullet = boss10EditData.Type1.NumOfBullet;
        _type1FireOfRate = boss10EditData.Type1.FireOfRate;
        _type1SpeedOfBullet = boss10EditData.Type1.SpeedOfBullet;

        //TYPE 2
        _type2NumOfLine = boss10EditData.Type2.NumOfLine;
        _type2FireOfRate = boss10EditData.Type2.FireOfRate;
        _type2AngleFire = boss10EditData.Type2.AngleFire;
        _type2BulletTight = boss10EditData.Type2.BulletTight;
        _type2NumOfBulletInALine = boss10EditData.Type2.NumOfBulletInALine;
        _type2SpeedOfBullet = boss10EditData.Type2.SpeedOfBullet;


        // TYPE 3
        _type3TimeOfFireAllow = boss10EditData.Type3.TimeOfFireAllow;
        _type3FireOfRate = boss10EditData.Type3.FireOfRate;
        _type3TimeOfFireReverse = boss10EditData.Type3.TimeOfFireReverse;
        _type3SpeedOfBullet = boss10EditData.Type3.SpeedOfBullet;

        //DEFAULT
        _boss10DataFireRate = boss10EditData.FireRate;
        // DecsRateShoot is subtracted from the fixed rests of 2 and 1.5 seconds after each attack;
        // for example, 0.5 makes them 1.5 and 1.
        _decsRateShoot = boss10EditData.DecsRateShoot;
    }

    public override void Start()
    {
        base.Start();
        poolContainer = Singleton<EnemyBulletPool>.Instance.Pool.GetPoolContainer(_bulletAttack2.gameObject);
        poolContainerHomeMissing = Singleton<EnemyBulletPool>.Instance.Pool.GetPoolContainer(_bulletAttack1.gameObject);
    }

    public override IEnumerator AttackLoop()
    {
        Anim.state.SetAnimation(0, IdleAnim, true);
        int random = 0;
        // -1 matches no attack, so the first pick is free. Later picks are rerolled until they
        // differ from the last one.
        int curAttackIndex = -1;
        while (true)
        {
            random = Random.Range(0, 3);
            // With three choices, each reroll succeeds two times in three, so this loop ends
            // quickly.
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
        }
    }

    private IEnumerator Attack1()// Bắn 2 viên hướng vào player
    {
        Anim.state.SetAnimation(1, Attack1Anim, true);

        WaitForSeconds wfsFireRate = Yielders.Get(_type1FireOfRate);
        Transform[] positionAttack = new Transform[] { _leftPos, _rightPos };
        var firstSide = 0;
        for (var number = 0; number < _type1NumOfBullet; number++)
        {
            // firstSide picks the side for the first bullet. Below, Length - 1 -
            // firstSide maps 0 to 1 and 1 to 0, so the second bullet always comes from the
            // other side.
            firstSide = Random.Range(0, positionAttack.Length);
            Transform bullet = poolContainerHomeMissing.Spawn().transform;
            EnemyBulletMoveDirect enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
            // Only speed is set on these bullets; unlike Attack2 and Attack3, no direction is
            // given here.
            enemyBulletMoveDirect.ResetMoveSpeed();
            enemyBulletMoveDirect.MoveSpeed = _type1SpeedOfBullet;
            bullet.position = positionAttack[firstSide].position;
            yield return wfsFireRate;
            bullet = poolContainerHomeMissing.Spawn().transform;
            EnemyBulletMoveDirect bulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
            bulletMoveDirect.ResetMoveSpeed();
            bulletMoveDirect.MoveSpeed = _type1SpeedOfBullet;
            bullet.position = positionAttack[positionAttack.Length - 1 - firstSide].position;
            yield return wfsFireRate;
        }
        Anim.state.SetEmptyAnimation(1, 1f);
        // The rest after this attack is a fixed 2 seconds less the boss-battle reduction, not the
        // data fire rate.
        yield return Yielders.Get(2 - _decsRateShoot);
    }

    private IEnumerator Attack2()// Bắn viên lấy làm gốc lan ra 2 bên xong đổi hướng xoay
    {
        WaitForSeconds wfsFireRate = Yielders.Get(_type2FireOfRate);
        WaitForSeconds waitNextFire = Yielders.Get(1.5f - _decsRateShoot);
        Anim.state.SetAnimation(1, Attack2Anim, true);

        // Range(1, 3) yields 1 or 2, which maps to -1 or 1, the random turning sense of the sweep.
        var rdDirection = Random.Range(1, 3) * 2 - 3;
        var angleWide = _type2AngleFire;
        // This is the angle between neighbouring lines; for example, AngleFire 60 with 4 lines
        // gives 15 degrees.
        var angleRotPerFire = angleWide / _type2NumOfLine;
        var reverseDirectionBulletCount = 12;

        var currentLineAngle = -90f;
        var customeAngle = 1f;
        // customeAngle shifts the fan's start off -90 by a multiple of the line spacing: 1.5 for
        // sense -1, 0.7 when sense -1 meets an even line count, and -1.5 for sense 1. For example,
        // sense -1 with 4 lines at spacing 15 starts at -90 + 0.7 * 15 = -79.5.
        if (rdDirection == -1)
        {
            customeAngle = 1.5f;
        }
        if (rdDirection == -1 && _type2NumOfLine % 2 == 0)
        {
            customeAngle = 0.7f;
        }
        if (rdDirection == 1)
        {
            customeAngle = -1.5f;
        }
        currentLineAngle += customeAngle * angleRotPerFire;
        // Each volley turns the fan by a twelfth of its width times BulletTight; for example, 60 /
        // 12 * 1 = 5 degrees.
        var deltaAngleBetween2Line = angleWide / reverseDirectionBulletCount * _type2BulletTight;
        var direction = rdDirection;

        for (var i = 0; i < _type2NumOfBulletInALine; i++)
        {
            // The sense flips at volleys 0, 12, 24 and so on. Because volley 0 also flips, the
            // first twelve volleys change the angle by +delta times rdDirection, and the next
            // twelve swing it back.
            if (i % reverseDirectionBulletCount == 0)
            {
                direction *= -1;
            }
            for (var a = 0; a < _type2NumOfLine; a++)
            {
                Transform trans = poolContainer.Spawn().transform;
                trans.position = _middlePos.position;
                EnemyBulletMoveDirect enemyBulletMoveDirect = trans.GetComponent<EnemyBulletMoveDirect>();
                // _type2NumOfLine / 2 is integer division. With 4 lines the offsets are 2, 1, 0
                // and -1 spacings (30, 15, 0 and -15 degrees at spacing 15) around the current
                // angle. With 3 lines they are 1, 0 and -1, so odd counts give a symmetric fan.
                enemyBulletMoveDirect.SetDirect((_type2NumOfLine / 2 - a) * angleRotPerFire + currentLineAngle);
                enemyBulletMoveDirect.SetSpeed(_type2SpeedOfBullet);
            }
            currentLineAngle -= deltaAngleBetween2Line * direction;
            yield return wfsFireRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.5f);
        yield return waitNextFire;
    }

    private IEnumerator Attack3() // Tạo 2 vòng tròn xoáy chạy ngược hướng
    {
        WaitForSeconds wfsFireRate = Yielders.Get(_type3FireOfRate);
        WaitForSeconds waitNextFire = Yielders.Get(1.5f - _decsRateShoot);
        Anim.state.SetAnimation(1, Attack3Anim, true);

        float timer = 0f;
        var angle = 0f;
        // The timer adds the fire rate per volley instead of measuring real time. For example,
        // TimeOfFireAllow 3 with rate 0.25 gives 12 volleys of 4 bullets.
        while (timer < _type3TimeOfFireAllow)
        {
            angle += 10f;
            // The four arms are 90 degrees apart, and the base angle turns 10 degrees per volley,
            // which draws the spiral.
            for (var a = 0; a < 4; a++)
            {
                Transform trans = poolContainer.Spawn().transform;
                trans.position = _middlePos.position;
                EnemyBulletMoveDirect enemyBulletMoveDirect = trans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetDirect(angle + a * 90);
                enemyBulletMoveDirect.SetSpeed(_type3SpeedOfBullet);
            }
            yield return wfsFireRate;
            timer += _type3FireOfRate;
        }

        timer = 0f;

        // This is the same volley as above, but the angle steps back by 10 from where the first
        // phase stopped, so the spiral reverses without a jump.
        while (timer < _type3TimeOfFireReverse)
        {
            angle -= 10f;
            for (var i = 0; i < 4; i++)
            {
                Transform bulletTrans = poolContainer.Spawn().transform;
                bulletTrans.position = _middlePos.position;
                EnemyBulletMoveDirect enemyBulletMoveDirect = bulletTrans.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetDirect(angle + i * 90);
                enemyBulletMoveDirect.SetSpeed(_type3SpeedOfBullet);
            }
            yield return wfsFireRate;
            timer += _type3FireOfRate;
        }

        Anim.state.SetEmptyAnimation(1, 0.5f);
        yield return waitNextFire;
    }
}
