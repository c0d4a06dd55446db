// The gameplay rules the play jobs rest on, through the real classes: an enemy's hit points fall
// with each hit and it dies at 0 (bullets stopped by NoDam, bombs not), a bullet's trigger deals
// its damage, a kill pays the enemy's score, and a wave places its enemies on inGameEnemies, takes
// each one off when it dies and is cleared once the list is empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using Xunit;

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
        var enemy = pool.Pool.Spawn(MakeEnemyPrefab(50)).GetComponent<EnemyBase>();
        Assert.Equal(50f, enemy.CurHp);

        enemy.InitHp(new EnemyData { Hp = 50, Score = 0 }, 2f);
        Assert.Equal(100f, enemy.Hp);
        Assert.Equal(100f, enemy.CurHp);
        var deaths = 0;
        enemy.AddOnDieListener(() => deaths++);

        enemy.TakeDamage(30);
        Assert.Equal(70f, enemy.CurHp);

        enemy.NoDam = true;
        enemy.TakeDamage(30);
        Assert.Equal(70f, enemy.CurHp);
        enemy.TakeDamage(30, true);
        Assert.Equal(40f, enemy.CurHp);
        enemy.NoDam = false;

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
        config.PlayerBulletHitEffects = new List<GameObject> { new GameObject("HitEffect") };
        new GameObject("EffectPool").AddComponent<EffectPool>();
        var bulletPool = new GameObject("BulletPool").AddComponent<BulletPool>();
        var enemyPool = MakeEnemyPool();

        var enemyPrefab = MakeEnemyPrefab(100);
        enemyPrefab.tag = "R";
        var enemyCollider = enemyPrefab.AddComponent<CircleCollider2D>();
        enemyCollider.radius = 0.5f;
        enemyCollider.isTrigger = true;
        var enemy = enemyPool.Pool.Spawn(enemyPrefab).GetComponent<EnemyBase>();
        enemy.transform.position = Vector3.zero;
        enemy.InitHp(new EnemyData { Hp = 100, Score = 0 }, 1f);

        var bulletPrefab = new GameObject("TestBullet");
        bulletPrefab.transform.position = new Vector3(-50, -50);
        var bulletCollider = bulletPrefab.AddComponent<CircleCollider2D>();
        bulletCollider.radius = 0.1f;
        bulletCollider.isTrigger = true;
        bulletPrefab.AddComponent<PlayerBullet>().Dam = 25;

        var bullet = bulletPool.Pool.Spawn(bulletPrefab);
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
        Service<GamePlayState>.Instance.SetInGameScore(0);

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
        EngineLoop.Run(3f);

        Assert.Equal(2, controller.inGameEnemies.Count);
        Assert.False(cleared);
        var enemies = controller.inGameEnemies.Select(t => t.GetComponent<EnemyBase>()).ToList();
        var cells = new[] { new Vector3(-1, 3.5f), new Vector3(1, 3.5f) };
        foreach (var enemy in enemies)
        {
            Assert.Contains(cells, cell => Vector3.Distance(cell, enemy.transform.position) < 0.01f);
            Assert.False(enemy.NoDam);
        }

        enemies[0].TakeDamage(40);
        Assert.Equal(60f, enemies[0].CurHp);
        Assert.Equal(2, controller.inGameEnemies.Count);
        enemies[0].TakeDamage(60);
        Assert.Single(controller.inGameEnemies);
        EngineLoop.Step();
        Assert.False(cleared);

        enemies[1].TakeDamage(100);
        Assert.Empty(controller.inGameEnemies);
        EngineLoop.Step();
        Assert.True(cleared);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// What every mode does with a wave: load it, then wait until inGameEnemies is empty.
    /// </summary>
    private static IEnumerator PlayWave(NormalModeControler controller, WaveData wave, Action onCleared)
    {
        yield return controller.LoadWave(1f, wave);
        yield return new WaitUntil(() => controller.inGameEnemies.Count <= 0);
        controller.StopWaveCorountine();
        onCleared();
    }
}
