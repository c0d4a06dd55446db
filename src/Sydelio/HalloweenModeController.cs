/*
 * Runs Halloween mode. StartGame hooks the player's bullet-hit event to the Halloween popup and
 * starts LoadHalloween, which plays the waves of each EndlessLevelService level in turn and wraps
 * back to the first level without end. Each wave shows its warnings and is scaled by the
 * HalloweenData power entry for reloadTime. The base class loads the wave, which ends once no
 * enemies remain. Boss hit points grow with bossCount, and drops and boss kills spawn Halloween
 * items from the item pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sydelio.Common;
using UnityEngine.Events;

namespace Sydelio
{
    public class HalloweenModeController : BaseLoadWaveControler<HalloweenModeController>
    {
        [HideInInspector] public int waves;
        [HideInInspector] public int reloadTime;
        [HideInInspector] public int bossCount;

        [SerializeField] private PlayerController _playerController;

        [HideInInspector] public List<int> halloweenItems = new List<int>(new int[5]);

        public void StartGame()
        {
            _playerController = PlayerController.Instance;
            if (_playerController != null)
            {
                // A new listener is added on every StartGame call, so repeated calls open the
                // popup once per listener.
                _playerController.onPlayerHitBullet.AddListener(() =>
                {
                    UIManager.Instance.PopupPage.ShowHalloweenPopup();
                });
            }
            
            StartCoroutine(LoadHalloween());
        }

        protected override void OnDropItem(int dropItemId, EnemyBase enemyBase)
        {
            // The Halloween id draws from the Halloween spawner and any other id from the normal
            // one; only items carrying HalloweenItem get DropDirect.
            var itemBase = dropItemId == (int)ItemType.Halloween
                ? Singleton<ItemPool>.Instance.SpawnHalloweenItem()
                : Singleton<ItemPool>.Instance.SpawnItem();

            itemBase.transform.position = enemyBase.ViewObj.transform.position;
            itemBase.SetItem(dropItemId);
            if (itemBase.GetComponent<HalloweenItem>())
            {
                itemBase.GetComponent<HalloweenItem>().DropDirect();
            }
        }

        void SpawnHalloweenItem(int number, EnemyBase enemyBase)
        {
            for (int i = 0; i < number; i++)
            {
                ItemBase item = Singleton<ItemPool>.Instance.SpawnHalloweenItem();
                item.transform.position = enemyBase.ViewObj.transform.position;
                item.SetItem((int)ItemType.Halloween);
                item.GetComponent<HalloweenItem>().DropDirect();   
            }
        }

        public void KilledBoss(EnemyBase boss)
        {
            // waveIndex counts within the current level, so the 1-based waves 10, 20 and 30 drop
            // 5, 7 and 10 items; boss kills on any other wave drop nothing.
            switch (waveIndex + 1)
            {
                case (10):
                {
                    SpawnHalloweenItem(5, boss);
                    break;
                }
                case (20):
                {
                    SpawnHalloweenItem(7, boss);
                    break;
                }
                case (30):
                {
                    SpawnHalloweenItem(10, boss);
                    break;
                }
            }
        }

        private IEnumerator LoadHalloween()
        {
            // The run always starts from level 0 and wave 0, with score reset to 0.
            var halloweenLvlData = Service<EndlessLevelService>.Instance.Levels[0];
            int levelIndex = 0;
            
            Service<GamePlayState>.Instance.SetInGameScore(0);
            waveIndex = 0;
            while (waveIndex < halloweenLvlData.Waves.Count)
            {
                var hpScale = 1f;
                

                if (halloweenLvlData.Waves[waveIndex].UseWarning)
                {
                    foreach (var warningPosition in halloweenLvlData.Waves[waveIndex].WarningPositions)
                    {
                        Singleton<EffectPool>.Instance.ShowWarningWave(warningPosition);
                    }
                }

                yield return Yielders.Get(0.8f);
                // waves counts every wave across levels and wraps; only ResetAll clears it, and
                // OnStartWave receives it.
                waves++;

                // GrowPow changes the level's wave data in place, so a replayed wave is reduced
                // again on top of earlier reductions.
                GrowPow(ref hpScale, halloweenLvlData, waveIndex);
                
                EventDispatcher.Dispatch(new GameEvent.OnStartWave(waves, 0, 0,
                    ModePlay.Halloween, halloweenLvlData.Waves[waveIndex].WaveType));
                yield return Yielders.Get(1.5f);
                
                yield return LoadWave(hpScale, halloweenLvlData.Waves[waveIndex]);

                // The wave ends only when inGameEnemies is empty; its move sequences and wave
                // coroutines are then stopped.
                yield return new WaitUntil(() => inGameEnemies.Count <= 0);
                EventDispatcher.Dispatch(new GameEvent.OnEndWave());
                MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance.Stop();
                StopWaveCorountine();
                
                // After the last wave, waveIndex is set to -1 so the increment below gives 0; with
                // three waves, index 2 leads to 0 of the next level.
                if (waveIndex >= halloweenLvlData.Waves.Count - 1)
                {
                    waveIndex = -1;
                    levelIndex++;
                    
                    // Past the last level, play wraps to level 0 and reloadTime rises, capped at
                    // 4, so enemyPow entries 0 to 4 are used.
                    if (levelIndex > Service<EndlessLevelService>.Instance.Levels.Count - 1)
                    {
                        levelIndex = 0;
                        
                        if (reloadTime < 4)
                        {
                            reloadTime++;
                        }
                    }
                    
                    halloweenLvlData = Service<EndlessLevelService>.Instance.Levels[levelIndex];
                }
                
                yield return Yielders.Get(1.8f);
                waveIndex++;
            }
        }

        public void ResetAll()
        {
            // bossCount is not reset here.
            waves = 0;
            reloadTime = 0;
        }

        private void GrowPow(ref float hpScale, LevelData lvlData, int waveIndex)
        {
            var pow = MonoService<GameData>.Instance.HalloweenData.enemyPow[reloadTime];
            hpScale *= pow.HpScale.enemy;
            lvlData.Waves[waveIndex].FireRate -= pow.fireRate.enemy;
            lvlData.Waves[waveIndex].DistanceTimeAttack -= pow.atkTime.enemy;
        }

        protected override void SetBoss(Transform boss, WaveData wave)
        {
            base.SetBoss(boss, wave);
            var hpScale = 1f;
            
            // bossCount stops at 11, giving scales of 1, 1.5, 3 and up to 15 from the eleventh
            // boss on.
            if (bossCount < 11)
            {
                bossCount++;
            }
            
            if (bossCount > 1)
            {
                hpScale = (bossCount - 1) * 1.5f;
            }

            var pow = MonoService<GameData>.Instance.HalloweenData.enemyPow[reloadTime];
            boss.GetComponent<Boss>().EnemyBase.InitHp(MonoService<GameData>.Instance.EnemiesData.Datas
                    [boss.GetComponent<Boss>().EnemyBase.Index]
                , hpScale);
            // The boss needs Boss and Boss12 components; timePerAttack drops by the same amount
            // each time SetBoss runs on that object.
            boss.GetComponent<Boss12>().timePerAttack -= pow.fireRate.boss;
        }
    }
}
