/*
 * Drives a boss that loads its bullet settings from either base data or battle edit data, then
 * runs an endless coroutine loop that picks one of four bullet patterns at random, never the same
 * one twice in a row. The patterns fire from two cannon transforms or from the top edge of the
 * bullet area, spawning each bullet from EnemyBulletPool and steering it through
 * EnemyBulletMoveDirect. Each pattern is a nested coroutine, so the loop waits for it to finish,
 * including any pause at its end, before rolling again. SubAnim and _otherSkin follow the main
 * skeleton on appear and on hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Boss7 : Boss
{
    public SkeletonAnimation SubAnim;
    [SerializeField] Material _otherSkin;
    [Header("BULLET")]
    [SerializeField] Transform _bulletPrefab12;
    [SerializeField] Transform _bulletAttack3;
    [SerializeField] Transform _bulletAttack4;
    [Header("SPINE")]
    [SerializeField] Transform _leftAttack;
    [SerializeField] Transform _rightAttack;

    /// <summary>
    /// Seconds cut from the pause after Attack1: zero from base data, the edit value in battle, so
    /// FireRate 2 with DecsRateShoot 0.5 leaves a 1.5 s pause.
    /// </summary>
    private float _decsRateShoot;

    private int _type1NumOfBullet;
    private float _type1SpeedOfBullet;

    private int _type2NumOfBullet;
    private float _type2SpeedOfBullet;

    private float _type3TimeOfFire;
    private float _type3SpeedOfBullet;
    
    private int _type4NumOfBulletInALine;
    private int _type4NumOfLine;
    private float _type4FireOfRate;
    private float _type4SpeedOfBullet;
    
    /// <summary>
    /// Pause after a whole pattern: Attack1 waits it minus _decsRateShoot, Attack2 waits it in
    /// full.
    /// </summary>
    private float _boss7DataFireRate;
    private float _type2FireOfRate;
    private float _type1FireOfRate;
    private float _type3FireOfRate;

    /// <summary>
    /// Loads settings from base data; the cast accepts only Boss7Data, and the pause cut is reset
    /// to zero.
    /// </summary>
    public override void AssignBossData(BossDataBase bossDatabase)
    {
        var data = (Boss7Data) bossDatabase;
        _type1NumOfBullet = data.Type1.NumOfBullet;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;
        
        _type2NumOfBullet = data.Type2.NumOfBullet;
        _type2FireOfRate = data.Type2.FireOfRate;
        _type2SpeedOfBullet = data.Type2.SpeedOfBullet;

        _type3TimeOfFire = data.Type3.TimeOfFire;
        _type3FireOfRate = data.Type3.FireOfRate;
        _type3SpeedOfBullet = data.Type3.SpeedOfBullet;
        
        _type4NumOfBulletInALine = data.Type4.NumOfBulletInALine;
        _type4NumOfLine = data.Type4.NumOfLine;
        _type4FireOfRate = data.Type4.FireOfRate;
        _type4SpeedOfBullet = data.Type4.SpeedOfBullet;

        _boss7DataFireRate = data.FireRate;

        _decsRateShoot = 0f;
    }
    /// <summary>
    /// Battle-time counterpart: runs the base assignment first, then overwrites every pattern value
    /// from Boss7EditData, including the pause cut that AssignBossData leaves at zero.
    /// </summary>
    public override void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        base.AssignVariableInBossBattle(bossEditData);
        var data = (Boss7EditData) bossEditData;
        _type1NumOfBullet = data.Type1.NumOfBullet;
        _type1FireOfRate = data.Type1.FireOfRate;
        _type1SpeedOfBullet = data.Type1.SpeedOfBullet;
        
        _type2NumOfBullet = data.Type2.NumOfBullet;
        _type2FireOfRate = data.Type2.FireOfRate;
        _type2SpeedOfBullet = data.Type2.SpeedOfBullet;

        _type3TimeOfFire = data.Type3.TimeOfFire;
        _type3FireOfRate = data.Type3.FireOfRate;
        _type3SpeedOfBullet = data.Type3.SpeedOfBullet;
        
        _type4NumOfBulletInALine = data.Type4.NumOfBulletInALine;
        _type4NumOfLine = data.Type4.NumOfLine;
        _type4FireOfRate = data.Type4.FireOfRate;
        _type4SpeedOfBullet = data.Type4.SpeedOfBullet;

        _boss7DataFireRate = data.FireRate;

        _decsRateShoot = data.DecsRateShoot;
    }
    public override void OnEnable()
    {
        base.OnEnable();
        // SkeletonAnimation.state is null until Spine has initialised the skeleton, so the looping
        // appear animation is only set once it exists.
        if (SubAnim.state != null)
        {
            SubAnim.state.SetAnimation(0, AppearAnim, true);
        }
    }
    public override void OnEnemyHitDam()
    {
        base.OnEnemyHitDam();

        // The fade on the second material starts only while _effectTakeDamage is false and
        // _otherSkin is assigned.
        if (!_effectTakeDamage)
        {
            if (_otherSkin)
            {
                StartCoroutine(FadeTakeDamage(_otherSkin));   
            }
        }
    }

    public override IEnumerator AttackLoop()
    {
        int random = 0;
        int curAttackIndex = -1;
        while (true)
        {
            // Integer Random.Range excludes the upper bound, giving 0 to 3; the re-roll keeps the
            // pick different from the last one, which the starting -1 never matches.
            random = Random.Range(0,4);
            while (random == curAttackIndex)
            {
                random = Random.Range(0,4);
            }
            curAttackIndex = random;
            if(random == 0)
            {
                // Yielding the pattern's IEnumerator makes Unity run it as a nested coroutine and
                // resume here only after it ends.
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
            else if(random == 3)
            {
                yield return Attack4();    
            }
        }
    }
    /// <summary>
    /// Fires _type1NumOfBullet volleys, each a row of five shots from both cannons aimed at the
    /// player's current position, then pauses for FireRate minus the cut.
    /// </summary>
    IEnumerator Attack1()
    {
        var wfsFireRate = Yielders.Get(_type1FireOfRate);
        Vector3 directLeft;
        Vector3 spread;
        for (int i = 0; i < _type1NumOfBullet; i++)
        {
            directLeft = (PlayerController.Instance.transform.position - _leftAttack.position);
            // Perpendicular to the aim and as long as the distance to the player, so the row
            // widens with range: at distance 10 each step of j moves the spawn 0.5 units and the
            // five shots span 2 units.
            spread = new Vector2(-directLeft.y, directLeft.x);
                
            for (int j = -2; j <= 2; j++)
            {
                Transform bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletPrefab12).transform;
                bullet.position = _leftAttack.position + spread * j * 0.05f;
                var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                // All five share one direction, so they fly as a parallel row rather than a fan.
                enemyBulletMoveDirect.SetDirect(directLeft, true);
                enemyBulletMoveDirect.SetSpeed(_type1SpeedOfBullet);
            }

            Vector3 directRight = PlayerController.Instance.transform.position - _rightAttack.position;
            spread = new Vector2(-directRight.y, directRight.x);
                
            for (int j = -2; j <= 2; j++)
            {
                Transform bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletPrefab12).transform;
                bullet.position = _rightAttack.position + spread * j * 0.05f; 
                var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                enemyBulletMoveDirect.SetDirect(directRight, true);
                enemyBulletMoveDirect.SetSpeed(_type1SpeedOfBullet);
            }

            yield return wfsFireRate;
        } 
        
        yield return Yielders.Get(_boss7DataFireRate - _decsRateShoot);
    }
    /// <summary>
    /// Drops bullets from the top edge in two rounds, in groups of up to three at random x
    /// positions, then clears animation track 1 and waits the full FireRate.
    /// </summary>
    IEnumerator Attack2()
    {
        var wfsFireRate = Yielders.Get(_boss7DataFireRate);
        // Spawn area is the configured bullet range pulled in by 0.5 on each axis; bullets appear
        // on its top edge.
        Vector2 bound = new Vector2(GameConfig.Instance.BulletMoveRangX - 0.5f, GameConfig.Instance.BulletMoveRangY - 0.5f);
        for (int round = 0; round < 2; round++)
        {
            //random number of bullet
            int lowRange = _type2NumOfBullet, highRange = _type2NumOfBullet + 5;
                
            // The upper bound is exclusive, so NumOfBullet 6 gives 6 to 10 bullets; 7 would go out
            // as groups of 3, 3 and 1, each followed by a _type2FireOfRate wait.
            int numberBulletPerTime = Random.Range(lowRange, highRange);
            int columPer3Bullet = 3;

            for (int indexBullet = 0; indexBullet < numberBulletPerTime;)
            {
                for (int i = 0; i < columPer3Bullet; i++)
                {
                    // Ends a group early when the round's count runs out partway through it.
                    if(indexBullet >= numberBulletPerTime) break;
                    
                    Vector2 spawnPos = new Vector2(Random.Range(-bound.x, bound.x), bound.y);
                    
                    Transform bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletPrefab12).transform;
                    bullet.position = spawnPos;

                    var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                    enemyBulletMoveDirect.SetDirect(Vector2.down * Random.Range(0.5f, 1.5f), false);
                    enemyBulletMoveDirect.SetSpeed(_type2SpeedOfBullet);
                    indexBullet++;
                }

                yield return Yielders.Get(_type2FireOfRate);
            }
            // One-second gap after each round, the second included.
            yield return Yielders.Get(1);
        }
        // Fades track 1 to empty over 0.5 s before the closing pause.
        Anim.state.SetEmptyAnimation(1, 0.5f);
        yield return wfsFireRate;
    }
    /// <summary>
    /// Fires one aimed shot from each cannon per _type3FireOfRate until the counted time reaches
    /// _type3TimeOfFire; no FireRate pause follows the last interval.
    /// </summary>
    IEnumerator Attack3()
    {
        var wfsFireRate = Yielders.Get(_type3FireOfRate);
        
        float time = 0f;
        // Time is checked before each volley and advanced after the wait, so TimeOfFire 2 with
        // FireOfRate 0.5 gives volleys at 0, 0.5, 1 and 1.5: four in all.
        while(time < _type3TimeOfFire)
        {
            //Left bullet
            var dirToP = PlayerController.Instance.transform.position - _leftAttack.position;
            
            Transform bullet;
            bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletAttack3).transform;
            bullet.position = _leftAttack.position;
            // Rad2Deg converts radians to degrees, and the sprite is turned 90 degrees past the
            // aim. A player straight below (atan2 = -90) gives rotation 0.
            bullet.rotation = Quaternion.Euler(0f, 0f, 90f + Mathf.Rad2Deg * Mathf.Atan2(dirToP.y, dirToP.x));
            var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
            // ResetMoveSpeed runs before MoveSpeed is assigned, so the configured speed is the
            // value left in place.
            enemyBulletMoveDirect.ResetMoveSpeed();
            enemyBulletMoveDirect.MoveSpeed = _type3SpeedOfBullet;
            enemyBulletMoveDirect.SetDirect(dirToP, true);

            //Right bullet
            dirToP = PlayerController.Instance.transform.position - _rightAttack.position;

            bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletAttack3).transform;
            bullet.position = _rightAttack.position;
            bullet.rotation = Quaternion.Euler(0f, 0f, 90f + Mathf.Rad2Deg * Mathf.Atan2(dirToP.y, dirToP.x));
            var bulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
            bulletMoveDirect.ResetMoveSpeed();
            bulletMoveDirect.MoveSpeed = _type3SpeedOfBullet;
            bulletMoveDirect.SetDirect(dirToP, true);
            
            yield return wfsFireRate;
            time += _type3FireOfRate;
        }
    }
    /// <summary>
    /// Fires fans of _type4NumOfLine rays from both cannons, 15 degrees apart around straight down;
    /// each fan repeats _type4NumOfBulletInALine times 0.05 s apart to form bullet lines along the
    /// rays, and the whole burst repeats _type4NumOfLine times with _type4FireOfRate between.
    /// </summary>
    IEnumerator Attack4()
    {
        var wfsFireRate = Yielders.Get(_type4FireOfRate);
        var wfsBetweenFans = Yielders.Get(0.05f);

        var angleDiff = 15f;

        var direcion = Vector2.down;
                
        var angleExtraWithEvenLineNumber = 0f;

        // With an even count no ray can sit on 0, so every angle shifts by half a step to centre
        // the fan.
        if (_type4NumOfLine % 2 == 0) angleExtraWithEvenLineNumber = angleDiff /2;
        for (int time = 0; time < _type4NumOfLine; time++)
        {
            for (int i = 0; i < _type4NumOfBulletInALine; i++)
            {
                int left = _type4NumOfLine / 2;
                // left and right split the count so j covers exactly _type4NumOfLine values: 3
                // lines give j -1 to 1 and angles -15, 0, 15; 4 lines give j -2 to 1 and, after
                // the half-step shift, -37.5, -22.5, -7.5, 7.5.
                int right = _type4NumOfLine - left;

                for (int j = -left; j < right; j++)
                {
                    var angle = angleDiff * j - angleExtraWithEvenLineNumber;
                    //Shoot left boss cannon
                    var bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletAttack4).transform;
                    bullet.position = _leftAttack.position;
                    // Sprite rotation is the ray angle minus 90, while movement turns the down
                    // vector by the same angle.
                    bullet.rotation = Quaternion.Euler(0, 0, angle - 90);
                    var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                    enemyBulletMoveDirect.SetDirect(GameHelper.Rotate(direcion,angle), true);
                    enemyBulletMoveDirect.SetSpeed(_type4SpeedOfBullet);
                }

                for (int j = -left; j < right; j++)
                {
                    var angle = angleDiff * j - angleExtraWithEvenLineNumber;
                    //Shoot right boss cannon
                    var bullet = EnemyBulletPool.Instance.Pool.Spawn(_bulletAttack4).transform;
                    bullet.position = _rightAttack.position;
                    bullet.rotation = Quaternion.Euler(0, 0, angle - 90);
                    var enemyBulletMoveDirect = bullet.GetComponent<EnemyBulletMoveDirect>();
                    enemyBulletMoveDirect.SetDirect(GameHelper.Rotate(direcion, angle), true);
                    enemyBulletMoveDirect.SetSpeed(_type4SpeedOfBullet);
                }

                // The short gap between repeats of a fan spreads its bullets out along each ray.
                yield return wfsBetweenFans;
            }

            yield return wfsFireRate;
        }
    }
}
