// The gameplay rules the play jobs rest on, through the real classes: an enemy's hit points fall
// with each hit and it dies at 0 (bullets stopped by NoDam, bombs not), a bullet's trigger deals
// its damage, a kill pays the enemy's score, and a wave places its enemies on inGameEnemies, takes
// each one off when it dies and is cleared once the list is empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests of the same collection one after another, so EngineLoop and the shared services
/// are never used by two tests at once.
/// </summary>
[Collection("Engine")]
public class GameplayTests : IDisposable
{
    // EngineLoop.Reset leaves tweens running, so they are killed with the scene.
    public GameplayTests()
    {
        EngineLoop.Reset();
        DOTween.KillAll();
    }

    public void Dispose()
    {
        // The same cleaning after each test, so a test that fails midway leaves no objects or
        // tweens to the next one.
        EngineLoop.Reset();
        DOTween.KillAll();
    }

    /// <summary>
    /// An enemy body with a ViewObj child, kept out of the way at (50, 50); spawned copies are the
    /// enemies in play.
    /// </summary>
    private static GameObject MakeEnemyPrefab(float hp)
    {
        var prefab = new GameObject("TestEnemy");
        new GameObject("ViewObj").transform.SetParent(prefab.transform);
        prefab.transform.position = new Vector3(50, 50);
        // GetComponent<EnemyBase> on each spawned copy finds this BossBase, whose Hp is where the
        // copy's starting hit points come from.
        prefab.AddComponent<BossBase>().Hp = hp;
        return prefab;
    }

    private static EnemyPool MakeEnemyPool()
    {
        return new GameObject("EnemyPool").AddComponent<EnemyPool>();
    }

    [Fact]
    public void EnemyLosesHitPointsAndDiesAtZero()
    {
        var pool = MakeEnemyPool();
        // The copy starts with the prefab's 50 hit points before any InitHp.
        var enemy = pool.Pool.Spawn(MakeEnemyPrefab(50)).GetComponent<EnemyBase>();
        Assert.Equal(50f, enemy.CurHp);

        // InitHp scales the data's hit points by the second argument: 50 x 2 = 100. CurHp is
        // filled to the same 100.
        enemy.InitHp(new EnemyData { Hp = 50, Score = 0 }, 2f);
        Assert.Equal(100f, enemy.Hp);
        Assert.Equal(100f, enemy.CurHp);
        var deaths = 0;
        enemy.AddOnDieListener(() => deaths++);

        enemy.TakeDamage(30);
        Assert.Equal(70f, enemy.CurHp);

        // NoDam turns away the plain 30, so CurHp stays at 70. The 30 passed with true is the bomb
        // case and still lands, so 70 falls to 40.
        enemy.NoDam = true;
        enemy.TakeDamage(30);
        Assert.Equal(70f, enemy.CurHp);
        enemy.TakeDamage(30, true);
        Assert.Equal(40f, enemy.CurHp);
        enemy.NoDam = false;

        // 40 more takes it to 0 and kills it once. The later 10 on a dead enemy does not raise a
        // second death.
        enemy.TakeDamage(40);
        Assert.Equal(1, deaths);
        Assert.True(enemy.CurHp <= 0);
        enemy.TakeDamage(10);
        Assert.Equal(1, deaths);

        // Back in the pool one frame later, and whole again when spawned anew.
        EngineLoop.Step();
        Assert.False(enemy.gameObject.activeInHierarchy);
        var again = pool.Pool.Spawn(MakeEnemyPrefab(50)).GetComponent<EnemyBase>();
        Assert.True(again.gameObject.activeInHierarchy);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PlayerBulletTriggerDamagesTheEnemy()
    {
        var config = new GameObject("GameConfig").AddComponent<GameConfig>();
        // The config gets one hit effect, which a bullet's hit can spawn through the EffectPool
        // made next.
        config.PlayerBulletHitEffects = new List<GameObject> { new GameObject("HitEffect") };
        new GameObject("EffectPool").AddComponent<EffectPool>();
        var bulletPool = new GameObject("BulletPool").AddComponent<BulletPool>();
        var enemyPool = MakeEnemyPool();

        var enemyPrefab = MakeEnemyPrefab(100);
        // The tag and the trigger collider go on the prefab before spawning, so the spawned copy
        // has them too.
        enemyPrefab.tag = "R";
        var enemyCollider = enemyPrefab.AddComponent<CircleCollider2D>();
        enemyCollider.radius = 0.5f;
        enemyCollider.isTrigger = true;
        var enemy = enemyPool.Pool.Spawn(enemyPrefab).GetComponent<EnemyBase>();
        enemy.transform.position = Vector3.zero;
        enemy.InitHp(new EnemyData { Hp = 100, Score = 0 }, 1f);

        var bulletPrefab = new GameObject("TestBullet");
        // The bullet prefab waits at (-50, -50), far from the enemy; only its spawned copy is
        // moved into range.
        bulletPrefab.transform.position = new Vector3(-50, -50);
        var bulletCollider = bulletPrefab.AddComponent<CircleCollider2D>();
        bulletCollider.radius = 0.1f;
        bulletCollider.isTrigger = true;
        bulletPrefab.AddComponent<PlayerBullet>().Dam = 25;

        var bullet = bulletPool.Pool.Spawn(bulletPrefab);
        // Radii of 0.5 and 0.1 with centres 0.2 apart overlap, so one Step fires the trigger. 100
        // - 25 leaves 75, and the bullet leaves play after its hit.
        bullet.transform.position = new Vector3(0.2f, 0);
        EngineLoop.Step();

        Assert.Equal(75f, enemy.CurHp);
        Assert.False(bullet.activeInHierarchy);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void KillPaysTheEnemyScore()
    {
        var scorePoolObject = new GameObject("ScoreJumpPool");
        // Unity runs a component's Awake only once its object is active. Adding the pool to an
        // inactive object, and turning it on after scoreSpawnPrefab is set, gives the pool its
        // prefab before it starts.
        scorePoolObject.SetActive(false);
        var scorePool = scorePoolObject.AddComponent<ScoreJumpPool>();
        var popup = new GameObject("ScorePopup");
        popup.transform.position = new Vector3(-50, 50);
        popup.AddComponent<ScoreController>();
        scorePool.scoreSpawnPrefab = popup;
        scorePoolObject.SetActive(true);

        var pool = MakeEnemyPool();
        var enemy = pool.Pool.Spawn(MakeEnemyPrefab(10)).GetComponent<EnemyBase>();
        enemy.InitHp(new EnemyData { Hp = 10, Score = 7 }, 1f);
        // GamePlayState is one shared service, so the score is set to 0 first and the 7 below is
        // the kill's alone.
        Service<GamePlayState>.Instance.SetInGameScore(0);

        // 4 of 10 hit points pays nothing. The 6 that take it to 0 pay the whole Score of 7.
        enemy.TakeDamage(4);
        Assert.Equal(0, Service<GamePlayState>.Instance.InGameScore);
        enemy.TakeDamage(6);
        Assert.Equal(7, Service<GamePlayState>.Instance.InGameScore);
        // The pop-up rises, fades and goes back to its pool.
        EngineLoop.Run(2f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WaveIsClearedWhenEveryEnemyIsGone()
    {
        new GameObject("GameConfig").AddComponent<GameConfig>();
        var pathManager = new GameObject("PathManager").AddComponent<PathManager>();
        var path = new List<Vector3> { new Vector3(0, 8), new Vector3(0, 4) };
        // One path from (0, 8) down to (0, 4), with FlipList giving its mirrored copy.
        pathManager.Paths.Add(new PathManager.Points { Positions = path, FlipXPositions = GameHelper.FlipList(path) });
        MakeEnemyPool();
        Service<EnemyResouceLoader>.Instance.id2GameObjects[1] = MakeEnemyPrefab(100);
        var controller = new GameObject("NormalModeControler").AddComponent<NormalModeControler>();

        // Two enemies (id 0) at row 0, columns 2 and 4, both coming in along path 0.
        var wave = new WaveData { IdleType = IdleType.None };
        wave.Enemies[0].Rows[2].EnemyId = 0;
        wave.Enemies[0].Rows[4].EnemyId = 0;
        var pathInfor = new PathInfor { Index = 0, MoveSpeed = 20, Distance = 0.2f };
        pathInfor.AddCell(new Cell { Row = 0, Coll = 2 });
        pathInfor.AddCell(new Cell { Row = 0, Coll = 4 });
        wave.Paths.Add(pathInfor);

        var cleared = false;
        controller.StartCoroutine(PlayWave(controller, wave, () => cleared = true));
        // The path is 4 units long and the speed is 20, so 3 s leaves ample time for both enemies
        // to arrive and settle in their cells.
        EngineLoop.Run(3f);

        Assert.Equal(2, controller.inGameEnemies.Count);
        Assert.False(cleared);
        var enemies = controller.inGameEnemies.Select(t => t.GetComponent<EnemyBase>()).ToList();
        // Row 0, columns 2 and 4 lie at x = -1 and x = 1 with y = 3.5. Each enemy must be within
        // 0.01 of one of them and open to damage once placed.
        var cells = new[] { new Vector3(-1, 3.5f), new Vector3(1, 3.5f) };
        foreach (var enemy in enemies)
        {
            Assert.Contains(cells, cell => Vector3.Distance(cell, enemy.transform.position) < 0.01f);
            Assert.False(enemy.NoDam);
        }

        enemies[0].TakeDamage(40);
        Assert.Equal(60f, enemies[0].CurHp);
        // At 60 of 100 it is hurt but alive, so it stays on the list.
        Assert.Equal(2, controller.inGameEnemies.Count);
        enemies[0].TakeDamage(60);
        Assert.Single(controller.inGameEnemies);
        EngineLoop.Step();
        Assert.False(cleared);

        enemies[1].TakeDamage(100);
        Assert.Empty(controller.inGameEnemies);
        // PlayWave's WaitUntil looks at the empty list only on the next frame, so cleared turns
        // true after this Step and not at the kill.
        EngineLoop.Step();
        Assert.True(cleared);
        Assert.Empty(EngineLoop.Exceptions);
    }

    // ---- Bosses' attacks, enemy bullets, rockets and effects ----

    private static void Set(object owner, string field, object value)
    {
        // GetField with these flags finds public or private instance fields of the object's own
        // type. A private field declared on a base class is not found, so the lookup gives null
        // and SetValue throws.
        owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(owner, value);
    }

    /// <summary>A prefab: an object kept under an inactive one, so that only its copies run.</summary>
    private static GameObject MakePrefab(string name)
    {
        // Each prefab gets its own shelf, which stays off for the rest of the test.
        var shelf = new GameObject("Prefabs");
        shelf.SetActive(false);
        var prefab = new GameObject(name);
        prefab.transform.SetParent(shelf.transform);
        return prefab;
    }

    /// <summary>An enemy bullet flying straight at 4 units a second.</summary>
    private static GameObject MakeBulletPrefab()
    {
        var prefab = MakePrefab("TestEnemyBullet");
        prefab.AddComponent<EnemyBulletMoveDirect>().MoveSpeed = 4;
        return prefab;
    }

    /// <summary>The bullet pool, a play area of ±10 and a boss of type T at the origin.</summary>
    private static T MakeBoss<T>() where T : Boss
    {
        var config = new GameObject("GameConfig").AddComponent<GameConfig>();
        // Bullets are kept within ±10 on each axis, which is room enough for every count and
        // heading checked below.
        config.BulletMoveRangX = config.BulletMoveRangY = 10;
        new GameObject("EnemyBulletPool").AddComponent<EnemyBulletPool>();
        var boss = MakeEnemyPrefab(100);
        // The boss stands at the origin, so Headings can read each bullet's direction straight
        // from its position.
        boss.transform.position = Vector3.zero;
        return boss.AddComponent<T>();
    }

    /// <summary>The ship that enemies aim at, standing still (its object is off, so none of its parts run).</summary>
    private static void MakePlayerAt(Vector3 position)
    {
        var player = new GameObject("Player");
        // The object is off, so PlayerController's own start-up never runs and Instance is set by
        // hand.
        player.SetActive(false);
        player.transform.position = position;
        PlayerController.Instance = player.AddComponent<PlayerController>();
    }

    /// <summary>Runs one of the boss's attacks, as its AttackLoop does when it picks it.</summary>
    private static void RunAttack(Boss boss, string attack)
    {
        // The attack is found by name among the non-public instance methods of the boss's runtime
        // type. An unknown name makes GetMethod return null, and Invoke then throws.
        boss.StartCoroutine((IEnumerator)boss.GetType().GetMethod(attack, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(boss, null));
    }

    private static List<Transform> Spawned(GameObject prefab)
    {
        // Only the bullets spawned from this prefab's container and still out count, so despawned
        // ones drop from the list.
        return Singleton<EnemyBulletPool>.Instance.Pool.GetPoolContainer(prefab).GetSpawnedEnumerable().Select(b => b.transform).ToList();
    }

    /// <summary>Whole-degree headings of the bullets, read from where they flew from the origin.</summary>
    private static List<int> Headings(GameObject prefab)
    {
        // Sorting the rounded angles makes the list independent of firing order.
        return Spawned(prefab).Select(b => Mathf.RoundToInt(GameHelper.GetAngle(b.position))).OrderBy(a => a).ToList();
    }

    [Fact]
    public void Boss9ShowersForItsFireTimeFansEachLineFromItsStartAndAimsAtItsSpeed()
    {
        var boss = MakeBoss<Boss9>();
        var bullet = MakeBulletPrefab();
        // The boss fires copies of this prefab through its private _bulletBase field.
        Set(boss, "_bulletBase", bullet.transform);
        // The player stands straight below the boss, where the aimed shots go.
        MakePlayerAt(new Vector3(0, -5));
        boss.AssignBossData(new Boss9Data
        {
            FireRate = 2,
            Type1 = new TimeFireAndFireRate { TimeOfFire = 1, FireOfRate = 0.25f, SpeedOfBullet = 1 },
            Type2 = new LineTypeNumberLineAndNumOfBulletInALineAndFireRate { NumOfLine = 2, NumOfBulletInALine = 1, SpeedOfBullet = 4 },
            Type3 = new LineTypeNumberLineAndNumOfBulletInALineAndFireRate { NumOfLine = 1, NumOfBulletInALine = 2, FireOfRate = 0.3f, SpeedOfBullet = 2 },
        });

        // Both guns fire for the whole second: 5 shots each.
        RunAttack(boss, "Attack1");
        // 3 s runs past the 1 s of fire. Shots at 0, 0.25, 0.5, 0.75 and 1 s give 5 per gun.
        EngineLoop.Run(3f);
        Assert.Equal(10, Spawned(bullet).Count);
        // Despawning everything makes the next attack's count start from zero.
        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();

        // The second line starts 15 degrees below the first: -120 and -135, mirrored on the right.
        RunAttack(boss, "Attack2");
        EngineLoop.Run(1.3f);
        Assert.Equal(new List<int> { -135, -120, -60, -45 }, Headings(bullet));
        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();

        RunAttack(boss, "Attack3");
        // Attack3 is read on its first frame: 4 bullets out at once, each moving at Type3's speed
        // of 2 and not the prefab's 4.
        EngineLoop.Step();
        Assert.Equal(4, Spawned(bullet).Count);
        Assert.All(Spawned(bullet), b => Assert.Equal(2f, b.GetComponent<EnemyBulletMoveDirect>().MoveSpeed));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Boss8ShowerLastsItsFireTime()
    {
        var boss = MakeBoss<Boss8>();
        var bullet = MakeBulletPrefab();
        Set(boss, "_bulletBase", bullet.transform);
        boss.AssignBossData(new Boss8Data
        {
            FireRate = 2,
            Type1 = new TimeFireAndFireRate { TimeOfFire = 1, FireOfRate = 0.25f, SpeedOfBullet = 1 },
            Type2 = new LineTypeNumberLineAndNumOfBulletInALine(),
            Type3 = new TimeFireAndFireRate(),
        });
        // One frame passes before the attack is started.
        EngineLoop.Step();

        // 1 s at one volley every 0.25 s: 5 volleys of two, the last 1.25 s in.
        RunAttack(boss, "Attack1");
        // 4 s is well past the last volley at 1.25 s, so any extra volley would be counted.
        EngineLoop.Run(4f);
        Assert.Equal(10, Spawned(bullet).Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Boss7RainFallsInRowsOfThreeAtItsFireRateWithTheRolledCount()
    {
        var boss = MakeBoss<Boss7>();
        var bullet = MakeBulletPrefab();
        // Boss7's rain fires copies of whatever _bulletPrefab12 holds.
        Set(boss, "_bulletPrefab12", bullet.transform);
        boss.AssignBossData(new Boss7Data
        {
            FireRate = 2,
            Type1 = new NumOfBulletAndFireRate(),
            Type2 = new NumOfBulletAndFireRate { NumOfBullet = 4, FireOfRate = 0.5f, SpeedOfBullet = 1 },
            Type3 = new TimeFireAndFireRate(),
            Type4 = new LineTypeNumberLineAndNumOfBulletInALineAndFireRateAndTimeFire(),
        });
        // Random.Range(4, 9) on ints gives 4 to 8. After this draw the seed is set back to 3, and
        // the test expects the boss's own roll to come out as this same count.
        UnityEngine.Random.InitState(3);
        var count = UnityEngine.Random.Range(4, 9);
        UnityEngine.Random.InitState(3);

        // The first row, then the rest 0.5 s apart; the second round starts 1 s after the last row.
        RunAttack(boss, "Attack2");
        // At 0.25 s only the first row of three is out.
        EngineLoop.Run(0.25f);
        Assert.Equal(3, Spawned(bullet).Count);
        // At 1.6 s in all, the total must equal the rolled count.
        EngineLoop.Run(1.35f);
        Assert.Equal(count, Spawned(bullet).Count);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Boss4FanIsCentredStraightDown()
    {
        var boss = MakeBoss<Boss4>();
        var bullet = MakeBulletPrefab();
        // Boss4 holds the prefab itself in _bulletPrefab, not its transform.
        Set(boss, "_bulletPrefab", bullet);
        boss.AssignBossData(new Boss4Data
        {
            FireRate = 2,
            Type1 = new TimeFireAndFireRate(),
            Type2 = new LineTypeNumberLineAndNumOfBulletInALineAndFireRate { NumOfLine = 3, NumOfBulletInALine = 5, FireOfRate = 0.4f, SpeedOfBullet = 4 },
            Type3 = new TimeLifeAndFireRate(),
        });

        // Three lines 110 / 3 degrees apart: straight down and one step either side.
        RunAttack(boss, "Attack2");
        EngineLoop.Run(1.4f);
        // 110 / 3 is about 36.67, so -90 - 36.67 rounds to -127 and -90 + 36.67 to -53.
        Assert.Equal(new List<int> { -127, -90, -53 }, Headings(bullet));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Enemy17FanOfAnEvenCountIsCentredStraightDown()
    {
        new GameObject("EnemyBulletPool").AddComponent<EnemyBulletPool>();
        new GameObject("GameConfig").AddComponent<GameConfig>();
        var bullet = MakeBulletPrefab();
        var attack = new GameObject("Enemy17").AddComponent<Enemy17Attack>();
        attack.BaseBulletPrefab = bullet;
        attack.AttackEffect = new[] { new GameObject("Muzzle") };
        attack.AttackEffect[0].transform.SetParent(attack.transform);
        // _numberBullet is private and is set to 6 by name.
        Set(attack, "_numberBullet", 6);

        attack.Attack();
        EngineLoop.Run(0.9f);
        // Six headings 20 degrees apart, centred on -90: -90 ± 10, ± 30 and ± 50. No bullet goes
        // straight down with an even count.
        Assert.Equal(new List<int> { -140, -120, -100, -80, -60, -40 }, Headings(bullet));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Boss12WaitsItsIdleTimeBeforeEachAttack()
    {
        // A fixed seed makes the boss's random picks repeat on every run.
        UnityEngine.Random.InitState(1);
        var boss = MakeBoss<Boss12>();
        boss.IdleAnim = "idle";
        boss.Attack1Anim = "attack1";
        boss.Attack2Anim = "attack2";
        boss.Attack3Anim = "attack3";
        Set(boss, "_normalLoop", "normal_loop");
        Set(boss, "_laserLoop", "laser_loop");
        // timePerAttack 2 is the idle wait before each attack.
        boss.timePerAttack = 2;

        // Each cycle: 2 s idle, then a 1 s attack; so attacks begin at 2, 5 and 8 s.
        Assert.Equal(new List<int> { 2, 5, 8 }, AttackStarts(boss, 10));
        // Back in the pool while idle and spawned again, it starts over.
        boss.gameObject.SetActive(false);
        // Off and on is what the pool does when it despawns and spawns again.
        boss.gameObject.SetActive(true);
        Assert.Equal(new List<int> { 2 }, AttackStarts(boss, 3));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>The seconds (rounded) at which the boss begins an attack animation, over that many seconds.</summary>
    private static List<int> AttackStarts(Boss boss, int seconds)
    {
        var starts = new List<int>();
        // The entry on animation track 0 is compared frame by frame, so an attack that keeps
        // playing is counted only at its start.
        var last = boss.Anim.state.GetCurrent(0);
        for (int frame = 1; frame <= seconds * 60; frame++)
        {
            EngineLoop.Step();
            var current = boss.Anim.state.GetCurrent(0);
            // "" + turns a null name into an empty string. frame / 60 takes each Step as 1/60 s:
            // frame 120 rounds to 2 s.
            if (current != last && current != null && ("" + current.Animation.Name).StartsWith("attack"))
                starts.Add(Mathf.RoundToInt(frame / 60f));
            last = current;
        }
        return starts;
    }

    [Fact]
    public void TurnedBulletsAndRocketsFlyAlongTheirOwnHeading()
    {
        var config = new GameObject("GameConfig").AddComponent<GameConfig>();
        config.BulletMoveRangX = config.BulletMoveRangY = 10;
        new GameObject("EnemyBulletPool").AddComponent<EnemyBulletPool>();
        new GameObject("BulletPool").AddComponent<BulletPool>();

        // Turned 90 degrees, "down" is +x and "right" is +y: 2 units a second down, 1 right.
        var prefab = MakePrefab("HorizonBullet");
        prefab.AddComponent<EnemyHorizonBullet>().MoveSpeed = 2;
        var horizon = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(prefab).GetComponent<EnemyHorizonBullet>();
        horizon.transform.position = Vector3.zero;
        // One Step of 1/60 s moves it 2/60 along x and 1/60 along y. Times 60, that gives 2 and 1.
        horizon.SetDirect(90f);
        EngineLoop.Step();
        Assert.Equal(2f, horizon.transform.position.x * 60, 3);
        Assert.Equal(1f, horizon.transform.position.y * 60, 3);

        // A rocket heading left, at an enemy straight to its left, flies left at its speed of 5.
        var enemy = MakeEnemyPool().Pool.Spawn(MakeEnemyPrefab(100));
        enemy.transform.position = new Vector3(-8, 0);
        var rocket = new GameObject("PlayerRocket").AddComponent<PlayerRocket>();
        // With _target cleared, the rocket keeps the heading its rotation gives it.
        Set(rocket, "_target", null);
        // A z of 90 turns its up direction to -x, towards the enemy at (-8, 0). At 5 units a
        // second, 0.5 s covers 2.5 units.
        rocket.transform.eulerAngles = new Vector3(0, 0, 90);
        EngineLoop.Run(0.5f);
        Assert.Equal(-2.5f, rocket.transform.position.x, 2);
        Assert.Equal(0f, rocket.transform.position.y, 2);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HomingMissileFliesAtItsSpeedWhileAndAfterSteering()
    {
        new GameObject("EnemyBulletPool").AddComponent<EnemyBulletPool>();
        var config = new GameObject("GameConfig").AddComponent<GameConfig>();
        config.BulletMoveRangX = config.BulletMoveRangY = 10;
        MakePlayerAt(new Vector3(0, -8));
        var prefab = MakePrefab("HomingMissile");
        var homing = prefab.AddComponent<EnemyHomeMissing>();
        homing.MoveSpeed = 2;
        // It steers after the player for 1 s.
        Set(homing, "_timerFollowPlayer", 1f);

        var missile = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(prefab);
        missile.transform.position = Vector3.zero;
        // The player is straight below, so both steering and straight flight run along -y at 2 a
        // second: -1 at 0.5 s, -3 at 1.5 s.
        EngineLoop.Run(0.5f);
        Assert.Equal(-1f, missile.transform.position.y, 2);
        EngineLoop.Run(1f);
        Assert.Equal(-3f, missile.transform.position.y, 2);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DroneRocketRespawnedWithNoEnemyHasNoTarget()
    {
        new GameObject("GameConfig").AddComponent<GameConfig>();
        new GameObject("DroneBulletPool").AddComponent<DroneBulletPool>();
        var enemyPool = MakeEnemyPool();
        var enemy = enemyPool.Pool.Spawn(MakeEnemyPrefab(100));
        enemy.transform.position = new Vector3(0, 2);
        var prefab = Resources.Load<GameObject>("Prefabs/Player/DroneRocket");
        // Resources.Load hands back one asset for the whole test run, so its Target is cleared
        // before spawning from it.
        prefab.GetComponent<DroneRocketBullet>().Target = null;

        var rocket = Singleton<DroneBulletPool>.Instance.Pool.Spawn(prefab).GetComponent<DroneRocketBullet>();
        // With an enemy in play, the first spawn targets that enemy's first child, its ViewObj.
        Assert.Equal(enemy.transform.GetChild(0), rocket.Target);
        Singleton<DroneBulletPool>.Instance.Pool.Despawn(rocket.transform);
        enemyPool.Pool.Despawn(enemy);

        var again = Singleton<DroneBulletPool>.Instance.Pool.Spawn(prefab).GetComponent<DroneRocketBullet>();
        // The pool reuses the same rocket. Its Target must be empty now, not the despawned enemy's
        // part.
        Assert.Same(rocket, again);
        Assert.Null(again.Target);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EffectDespawnsItsDelayAfterItsLiveTime()
    {
        new GameObject("EffectPool").AddComponent<EffectPool>();
        var prefab = MakePrefab("LongEffect");
        // The private LiveTime is set to 5 s by name.
        Set(prefab.AddComponent<AutoDestroyEffect2>(), "LiveTime", 5f);

        var effect = Singleton<EffectPool>.Instance.Pool.Spawn(prefab);
        // It must still be out at 6.5 s, past its 5 s LiveTime, and gone by 7.5 s.
        EngineLoop.Run(6.5f);
        Assert.True(effect.activeInHierarchy);
        EngineLoop.Run(1f);
        Assert.False(effect.activeInHierarchy);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// What every mode does with a wave: load it, then wait until inGameEnemies is empty.
    /// </summary>
    private static IEnumerator PlayWave(NormalModeControler controller, WaveData wave, Action onCleared)
    {
        yield return controller.LoadWave(1f, wave);
        // WaitUntil checks the list once a frame, so onCleared runs on the frame after the last
        // enemy leaves.
        yield return new WaitUntil(() => controller.inGameEnemies.Count <= 0);
        // The wave's coroutine is stopped before the wave is reported as cleared.
        controller.StopWaveCorountine();
        onCleared();
    }
}
