/*
 * Base of the mode controllers (Normal, Endless, Halloween). LoadWave puts one wave in play and
 * returns once every enemy of it has been spawned; the mode then waits until inGameEnemies is empty,
 * which is how a wave is cleared. Every spawned enemy, boss, rock and gift box is on that list and
 * leaves it when it dies or leaves the screen.
 *
 * Regular enemies come in along paths: each PathInfor names a PathManager path and a list of grid
 * cells, and the enemy at each cell (wave.Enemies[row].Rows[coll]) spawns at the path's start
 * DelayTime + (cell index × Distance) seconds after the wave starts, flies along the path at
 * MoveSpeed and then to its cell (GameConfig.GetRowCollPosition) with the wave's Ease, or is removed
 * at the path's end when DestroyOnFinish is set. NoDam keeps the enemies safe from bullets until
 * they reach their cells. Once all have arrived they get their idle movement (EnemyMoveHandler) and
 * the attack rounds begin: every LoopTimeAttack × FireRate seconds, NumEnemyAttack enemies that may
 * attack and carry an EnemyAttack fire, DistanceTimeAttack seconds apart; CombatDiff makes the
 * rounds come faster and larger as the wave goes on. Items.NumEnemiesCanHaveItem enemies carry one
 * item each from Items.List (item id = (int)Type), dropped through OnDropItem when killed.
 *
 * A Boss wave also spawns Prefabs/Bosses[Boss.BossIndex - 1] (SetBoss): its hit points are the sum
 * of Boss.Hps times the HP scale, and each Hps stage, once shot away, drops NumItem bullet-level
 * items. A GiftBox wave sends NumGiftBox boxes across the screen over Duration seconds at Speed; a
 * Rock wave sends the Rock shower from StartPosition to EndPosition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class BaseLoadWaveControler<T> : Singleton<T> where T : Component
    {
        /// <summary>
        /// Bullet-level item, dropped by boss stages and gift boxes without an item of their own.
        /// </summary>
        private const int BulletLevelItem = 1;

        [HideInInspector] public int waveIndex;
        [HideInInspector] public List<Transform> inGameEnemies = new List<Transform>();

        /// <summary>
        /// Height at which a boss stops after flying in from y = 6.
        /// </summary>
        [SerializeField] private float _bossPositionY = 3.5f;

        private float _hpScale = 1f;
        /// <summary>
        /// Raised by StopWaveCorountine; the coroutines of a wave end once it differs from theirs.
        /// </summary>
        private int _waveToken;

        private class WaveState
        {
            public int Token;
            public readonly List<Transform> Placed = new List<Transform>();
            public readonly HashSet<Transform> Arrived = new HashSet<Transform>();
            public int RunningSpawns;
        }

        private class EnemySpawn
        {
            public float Time;
            public int Order;
            public PathInfor Path;
            public Cell Cell;
            public int EnemyId;
            public int ItemId = -1;
        }

        private class BossStages
        {
            public List<BossHpInfor> Hps;
            public int Next;
        }

        /// <summary>
        /// A new run, with the scene: no kills yet for the Life card.
        /// </summary>
        public override void OnAwake()
        {
            LifeCard.ResetKill();
        }

        #region LOAD WAVE
        /// <summary>
        /// hpScale multiplies every enemy's hit points (with the wave's own Hp factor for regular
        /// enemies).
        /// </summary>
        public IEnumerator LoadWave(float hpScale, WaveData wave)
        {
            _hpScale = hpScale;
            var state = new WaveState { Token = _waveToken };

            if (wave.WaveType == WaveType.Boss)
            {
                LoadBoss(wave, state);
            }
            RunSpawns(PlacePathEnemies(wave, state), state);
            if (wave.WaveType == WaveType.GiftBox)
            {
                RunSpawns(LoadGiftBoxes(wave, state), state);
            }
            if (wave.WaveType == WaveType.Rock)
            {
                RunSpawns(LoadRocks(wave, state), state);
            }

            while (state.RunningSpawns > 0)
            {
                if (state.Token != _waveToken)
                {
                    yield break;
                }
                yield return null;
            }

            StartCoroutine(IdleAndAttack(wave, state));
        }

        /// <summary>
        /// Ends the attack rounds and any spawning left of the current wave.
        /// </summary>
        public void StopWaveCorountine()
        {
            _waveToken++;
        }

        /// <summary>
        /// Drops the item at the enemy's body; HalloweenModeController spawns its own items.
        /// </summary>
        protected virtual void OnDropItem(int dropItemId, EnemyBase enemyBase)
        {
            var item = Singleton<ItemPool>.Instance.SpawnItem();
            item.transform.position = enemyBase.ViewObj ? enemyBase.ViewObj.position : enemyBase.transform.position;
            item.SetItem(dropItemId);
        }

        /// <summary>
        /// Gives the boss its hit points and BossData, then flies it in from the top and starts its
        /// attack on arrival.
        /// </summary>
        protected virtual void SetBoss(Transform boss, WaveData wave)
        {
            var enemy = boss.GetComponent<EnemyBase>();
            var data = GetEnemyData(enemy.Index);
            var hp = 0f;
            foreach (var stage in wave.Boss.Hps)
            {
                hp += stage.Hp;
            }
            enemy.InitHp(new EnemyData
            {
                EnemyName = data.EnemyName,
                CanAttack = data.CanAttack,
                Hp = hp > 0 ? hp : data.Hp,
                BodyDam = data.BodyDam,
                BulletDam = data.BulletDam,
                Score = data.Score
            }, _hpScale);
            enemy.NoDam = false;

            var bossComponent = boss.GetComponent<Boss>();
            if (bossComponent)
            {
                var bossData = GetBossData(bossComponent);
                if (bossData != null)
                {
                    bossComponent.AssignBossData(bossData);
                }
            }

            boss.position = new Vector3(0, 6);
            boss.DOMoveY(_bossPositionY, 2).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
            {
                if (bossComponent)
                {
                    bossComponent.StartAttack();
                }
            });
        }
        #endregion

        #region SPAWN
        private void RunSpawns(IEnumerator spawns, WaveState state)
        {
            state.RunningSpawns++;
            StartCoroutine(RunSpawnsRoutine(spawns, state));
        }

        private IEnumerator RunSpawnsRoutine(IEnumerator spawns, WaveState state)
        {
            yield return spawns;
            state.RunningSpawns--;
        }

        /// <summary>
        /// Puts the enemy on inGameEnemies until it dies; a killed enemy then drops its item.
        /// </summary>
        private void Register(EnemyBase enemy, System.Action onKilled)
        {
            var enemyTrans = enemy.transform;
            inGameEnemies.Add(enemyTrans);
            enemy.AddOnDieListener(() =>
            {
                inGameEnemies.Remove(enemyTrans);
                if (enemy.CurHp <= 0 && onKilled != null)
                {
                    onKilled();
                }
            });
        }

        private IEnumerator PlacePathEnemies(WaveData wave, WaveState state)
        {
            var spawns = new List<EnemySpawn>();
            foreach (var path in wave.Paths)
            {
                foreach (var cell in path.Cells)
                {
                    if (cell.Row < 0 || cell.Row >= wave.Enemies.Count || cell.Coll < 0 ||
                        cell.Coll >= wave.Enemies[cell.Row].Rows.Count)
                    {
                        continue;
                    }
                    var enemyId = wave.Enemies[cell.Row].Rows[cell.Coll].EnemyId;
                    if (enemyId < 0)
                    {
                        continue;
                    }
                    spawns.Add(new EnemySpawn
                    {
                        Time = path.DelayTime + path.GetIndex(cell.Row, cell.Coll) * path.Distance,
                        Order = spawns.Count,
                        Path = path,
                        Cell = cell,
                        EnemyId = enemyId
                    });
                }
            }
            spawns = spawns.OrderBy(s => s.Time).ThenBy(s => s.Order).ToList();
            GiveItems(spawns, wave.Items);

            var elapsed = 0f;
            foreach (var spawn in spawns)
            {
                if (spawn.Time > elapsed)
                {
                    yield return Yielders.Get(spawn.Time - elapsed);
                    elapsed = spawn.Time;
                    if (state.Token != _waveToken)
                    {
                        yield break;
                    }
                }
                SpawnPathEnemy(spawn, wave, state);
            }
        }

        /// <summary>
        /// NumEnemiesCanHaveItem random enemies (at most one per item) each carry one item of the
        /// list, where an entry with Num 2 counts as two items.
        /// </summary>
        private static void GiveItems(List<EnemySpawn> spawns, ItemsWaveData items)
        {
            var itemIds = GetItemIds(items);
            var carriers = Mathf.Min(items.NumEnemiesCanHaveItem, Mathf.Min(spawns.Count, itemIds.Count));
            var order = Enumerable.Range(0, spawns.Count).ToList();
            for (var i = 0; i < carriers; i++)
            {
                var pick = UnityEngine.Random.Range(i, order.Count);
                var swap = order[i];
                order[i] = order[pick];
                order[pick] = swap;
                spawns[order[i]].ItemId = itemIds[i];
            }
        }

        private static List<int> GetItemIds(ItemsWaveData items)
        {
            var itemIds = new List<int>();
            foreach (var item in items.List)
            {
                for (var i = 0; i < item.Num; i++)
                {
                    itemIds.Add((int)item.Type);
                }
            }
            return itemIds;
        }

        private void SpawnPathEnemy(EnemySpawn spawn, WaveData wave, WaveState state)
        {
            var enemyTrans = Singleton<EnemyPool>.Instance.SpawnEnemy(spawn.EnemyId);
            var enemy = enemyTrans.GetComponent<EnemyBase>();
            enemy.InitHp(GetEnemyData(spawn.EnemyId), _hpScale * (wave.Hp > 0 ? wave.Hp : 1f));
            enemy.NoDam = wave.NoDam;
            var itemId = spawn.ItemId;
            Register(enemy, itemId < 0 ? (System.Action)null : () => OnDropItem(itemId, enemy));
            state.Placed.Add(enemyTrans);

            var speed = spawn.Path.MoveSpeed > 0 ? spawn.Path.MoveSpeed : 4f;
            var cellPosition = GameConfig.Instance.GetRowCollPosition(spawn.Cell);
            var points = GetPathPoints(spawn.Path);
            if (points.Count > 0)
            {
                enemyTrans.position = points[0];
            }
            else
            {
                enemyTrans.position = cellPosition + Vector3.up * 10;
            }

            MoveAlongPath(enemyTrans, points, 1, speed, () =>
            {
                if (wave.DestroyOnFinish)
                {
                    enemy.Die(false);
                    return;
                }
                enemyTrans.DOMove(cellPosition, speed).SetSpeedBased().SetEase(wave.Ease).OnComplete(() =>
                {
                    enemy.NoDam = false;
                    state.Arrived.Add(enemyTrans);
                });
            });
        }

        /// <summary>
        /// Moves through the points one leg at a time at speed units per second. The tweens belong
        /// to the enemy's transform, so they stop when the enemy leaves play.
        /// </summary>
        private static void MoveAlongPath(Transform enemyTrans, List<Vector3> points, int index, float speed, System.Action onEnd)
        {
            if (index >= points.Count)
            {
                onEnd();
                return;
            }
            enemyTrans.DOMove(points[index], speed).SetSpeedBased().SetEase(Ease.Linear)
                .OnComplete(() => MoveAlongPath(enemyTrans, points, index + 1, speed, onEnd));
        }

        /// <summary>
        /// The path's points, mirrored by FlipX and FlipY and shifted by Offset; none when the path
        /// index is not in PathManager.
        /// </summary>
        private static List<Vector3> GetPathPoints(PathInfor path)
        {
            var result = new List<Vector3>();
            var paths = Singleton<PathManager>.Instance.Paths;
            if (paths == null || path.Index < 0 || path.Index >= paths.Count)
            {
                return result;
            }

            var points = paths[path.Index];
            var useFlipList = path.FlipX && points.FlipXPositions != null && points.FlipXPositions.Count == points.Positions.Count;
            var source = useFlipList ? points.FlipXPositions : points.Positions;
            foreach (var point in source)
            {
                var position = point;
                if (path.FlipX && !useFlipList)
                {
                    position.x = -position.x;
                }
                if (path.FlipY)
                {
                    position.y = -position.y;
                }
                position += (Vector3)path.Offset;
                result.Add(position);
            }
            return result;
        }

        private void LoadBoss(WaveData wave, WaveState state)
        {
            var bossTrans = Singleton<EnemyPool>.Instance.SpawnBoss(Mathf.Max(0, wave.Boss.BossIndex - 1));
            var enemy = bossTrans.GetComponent<EnemyBase>();
            var stages = new BossStages { Hps = wave.Boss.Hps };
            Register(enemy, () => DropBossStageItems(enemy, stages));
            SetBoss(bossTrans, wave);
            StartCoroutine(WatchBossStages(enemy, stages, state));
        }

        private IEnumerator WatchBossStages(EnemyBase boss, BossStages stages, WaveState state)
        {
            var bossTrans = boss.transform;
            while (state.Token == _waveToken && inGameEnemies.Contains(bossTrans))
            {
                DropBossStageItems(boss, stages);
                yield return null;
            }
        }

        /// <summary>
        /// Stages are shares of the boss's hit points in list order: with Hps 600 and 400, the
        /// first stage ends once 60 % is shot away and the second with the boss.
        /// </summary>
        private void DropBossStageItems(EnemyBase boss, BossStages stages)
        {
            var total = 0f;
            foreach (var stage in stages.Hps)
            {
                total += stage.Hp;
            }
            if (total <= 0 || boss.Hp <= 0)
            {
                return;
            }

            var lost = (1 - Mathf.Max(boss.CurHp, 0) / boss.Hp) * total;
            var passed = 0f;
            for (var i = 0; i < stages.Next; i++)
            {
                passed += stages.Hps[i].Hp;
            }
            while (stages.Next < stages.Hps.Count && lost >= passed + stages.Hps[stages.Next].Hp - 0.001f)
            {
                for (var i = 0; i < stages.Hps[stages.Next].NumItem; i++)
                {
                    OnDropItem(BulletLevelItem, boss);
                }
                passed += stages.Hps[stages.Next].Hp;
                stages.Next++;
            }
        }

        /// <summary>
        /// Boxes alternate between entering from the left and from the right, at random heights in
        /// the upper half, and carry the wave's items in turn.
        /// </summary>
        private IEnumerator LoadGiftBoxes(WaveData wave, WaveState state)
        {
            var data = wave.GiftBox;
            var itemIds = GetItemIds(wave.Items);
            var width = Service<CameraService>.Instance.GetWidth();
            var wait = Yielders.Get(data.NumGiftBox > 1 ? data.Duration / data.NumGiftBox : 0f);
            for (var i = 0; i < data.NumGiftBox; i++)
            {
                if (state.Token != _waveToken)
                {
                    yield break;
                }

                var boxTrans = Singleton<EnemyPool>.Instance.SpawnGiftBox();
                var side = i % 2 == 0 ? -1f : 1f;
                boxTrans.position = new Vector3(side * (width + 0.5f), UnityEngine.Random.Range(0.5f, 3.5f));
                inGameEnemies.Add(boxTrans);
                boxTrans.GetComponent<GiftBox>().Init(new Vector3(-side, 0), data.Speed > 0 ? data.Speed : 2f,
                    itemIds.Count > 0 ? itemIds[i % itemIds.Count] : BulletLevelItem,
                    () => inGameEnemies.Remove(boxTrans));
                yield return wait;
            }
        }

        /// <summary>
        /// Rocks of the three sizes in random order, spread evenly over Duration. Each flies from
        /// StartPosition to EndPosition at Speed, shifted sideways by up to Range, and leaves play
        /// at the end.
        /// </summary>
        private IEnumerator LoadRocks(WaveData wave, WaveState state)
        {
            var rock = wave.Rock;
            var types = new List<EnemyPool.RockType>();
            for (var i = 0; i < rock.NumSmall; i++) types.Add(EnemyPool.RockType.Small);
            for (var i = 0; i < rock.NumNormal; i++) types.Add(EnemyPool.RockType.Normal);
            for (var i = 0; i < rock.NumBig; i++) types.Add(EnemyPool.RockType.Big);
            for (var i = types.Count - 1; i > 0; i--)
            {
                var pick = UnityEngine.Random.Range(0, i + 1);
                var swap = types[i];
                types[i] = types[pick];
                types[pick] = swap;
            }

            var direct = (rock.EndPosition - rock.StartPosition).normalized;
            var side = new Vector3(-direct.y, direct.x);
            var speed = rock.Speed > 0 ? rock.Speed : 3f;
            var wait = Yielders.Get(types.Count > 1 ? rock.Duration / types.Count : 0f);
            foreach (var type in types)
            {
                if (state.Token != _waveToken)
                {
                    yield break;
                }

                var rockTrans = Singleton<EnemyPool>.Instance.SpawnRandomRock(type);
                var enemy = rockTrans.GetComponent<EnemyBase>();
                enemy.InitHp(GetEnemyData(enemy.Index), _hpScale);
                enemy.NoDam = false;
                Register(enemy, null);

                var offset = side * UnityEngine.Random.Range(-rock.Range, rock.Range);
                rockTrans.position = rock.StartPosition + offset;
                rockTrans.DOMove(rock.EndPosition + offset, speed).SetSpeedBased().SetEase(Ease.Linear)
                    .OnComplete(() => enemy.Die(false));
                yield return wait;
            }
        }
        #endregion

        #region IDLE AND ATTACK
        /// <summary>
        /// Waits until every living path enemy has reached its cell, then starts their idle
        /// movement and the attack rounds.
        /// </summary>
        private IEnumerator IdleAndAttack(WaveData wave, WaveState state)
        {
            while (true)
            {
                if (state.Token != _waveToken)
                {
                    yield break;
                }
                state.Placed.RemoveAll(enemy => !inGameEnemies.Contains(enemy));
                if (state.Placed.TrueForAll(enemy => state.Arrived.Contains(enemy)))
                {
                    break;
                }
                yield return null;
            }

            if (state.Placed.Count == 0)
            {
                yield break;
            }
            var moveHandler = MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance;
            if (moveHandler)
            {
                moveHandler.SetMoveEnd(new List<Transform>(state.Placed), wave);
            }

            yield return AttackRounds(wave, state);
        }

        /// <summary>
        /// CombatDiff: every TimeFireRate seconds the round time factor drops by FireRateDecrease,
        /// every TimeEnemyAttack seconds the gap between attackers drops by EnemyAttackDecease, and
        /// with IsIncreaseNumberFire every TimeIncreaseNumberFire seconds one more enemy attacks.
        /// </summary>
        private IEnumerator AttackRounds(WaveData wave, WaveState state)
        {
            var diff = wave.CombatDiff;
            var startTime = Time.time;
            while (state.Token == _waveToken)
            {
                var elapsed = Time.time - startTime;
                var fireRate = wave.FireRate;
                var gap = wave.DistanceTimeAttack;
                var number = wave.NumEnemyAttack;
                if (diff.TimeFireRate > 0)
                {
                    fireRate -= Mathf.Floor(elapsed / diff.TimeFireRate) * diff.FireRateDecrease;
                }
                if (diff.TimeEnemyAttack > 0)
                {
                    gap -= Mathf.Floor(elapsed / diff.TimeEnemyAttack) * diff.EnemyAttackDecease;
                }
                if (diff.IsIncreaseNumberFire && diff.TimeIncreaseNumberFire > 0)
                {
                    number += Mathf.FloorToInt(elapsed / diff.TimeIncreaseNumberFire);
                }
                else if (number <= 0)
                {
                    yield break;
                }

                yield return Yielders.Get(Mathf.Max(0.1f, wave.LoopTimeAttack * Mathf.Max(0.1f, fireRate)));
                if (state.Token != _waveToken)
                {
                    yield break;
                }

                foreach (var attack in PickAttackers(state, number))
                {
                    if (attack && attack.gameObject.activeInHierarchy)
                    {
                        attack.Attack();
                    }
                    if (gap > 0)
                    {
                        yield return Yielders.Get(gap);
                    }
                }
            }
        }

        private List<EnemyAttack> PickAttackers(WaveState state, int number)
        {
            var attacks = new List<EnemyAttack>();
            foreach (var enemyTrans in state.Placed)
            {
                if (!inGameEnemies.Contains(enemyTrans) || !enemyTrans.GetComponent<EnemyBase>().CanAttack)
                {
                    continue;
                }
                var attack = enemyTrans.GetComponentInChildren<EnemyAttack>();
                if (attack)
                {
                    attacks.Add(attack);
                }
            }

            for (var i = 0; i < number && i < attacks.Count; i++)
            {
                var pick = UnityEngine.Random.Range(i, attacks.Count);
                var swap = attacks[i];
                attacks[i] = attacks[pick];
                attacks[pick] = swap;
            }
            if (attacks.Count > number)
            {
                attacks.RemoveRange(number, attacks.Count - number);
            }
            return attacks;
        }
        #endregion

        #region DATA
        /// <summary>
        /// The EnemiesData row; without it (no data loaded, or no row) the enemy keeps the
        /// EnemyData defaults and may attack.
        /// </summary>
        private static EnemyData GetEnemyData(int index)
        {
            var gameData = MonoService<GameData>.Instance;
            if (gameData && gameData.EnemiesData != null && gameData.EnemiesData.Datas != null &&
                index >= 0 && index < gameData.EnemiesData.Datas.Count)
            {
                return gameData.EnemiesData.Datas[index];
            }
            return new EnemyData { CanAttack = true };
        }

        private static BossDataBase GetBossData(Boss boss)
        {
            var gameData = MonoService<GameData>.Instance;
            if (!gameData || gameData.BossInfoData == null)
            {
                return null;
            }
            var data = gameData.BossInfoData;
            if (boss is Boss1) return data.Boss1Data;
            if (boss is Boss2) return data.Boss2Data;
            if (boss is Boss3) return data.Boss3Data;
            if (boss is Boss4) return data.Boss4Data;
            if (boss is Boss5) return data.Boss5Data;
            if (boss is Boss6) return data.Boss6Data;
            if (boss is Boss7) return data.Boss7Data;
            if (boss is Boss8) return data.Boss8Data;
            if (boss is Boss9) return data.Boss9Data;
            if (boss is Boss10) return data.Boss10Data;
            if (boss is Boss11) return data.Boss11Data;
            if (boss is Boss12) return data.Boss12Data;
            return null;
        }
        #endregion
    }
}
