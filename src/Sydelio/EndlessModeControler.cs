/*
 * Endless mode plays batches of 15 waves without end. Each batch is drawn at random from a window
 * of six levels that moves up by six every 15 waves; it keeps at most one rock wave and ends with
 * one of those levels' boss waves. Every cleared wave adds a growing step to the current CP, which
 * sets the HP scale of the next wave. Each cleared wave also drops an item every fifth wave and
 * backs up score, round and round rewards. waveIndex from the base loader is the shared counter
 * that picks both the wave to play and the level window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class EndlessModeControler : BaseLoadWaveControler<EndlessModeControler>
    {
        private static int _baseCoin = 300;
        private static int _coinPerWave = 50;
        private static int _numberCoinPerTimeIncrease = 25;

        [Space(10)]
        [Header("FOR END LESS MODE")]
        [SerializeField] private int _baseCP = 1400;
        private int _currentCP;

        private static int _numberCPPerWave = 25;
        private static int _numberCPPerIncrease = 25;
        private static int _numberWavePerBoss = 15;
        private static int _levelPerItem = 5;
        private float _hpScale;
        private int _rewardPerTime;
        private int _cpPerTime;
        private static int _fuelEndless = 3;


        #region FOR JUST TEST ROUND


        public bool IsTestRound;

        #endregion

        public int CPEndless
        {
            get { return _currentCP; }
        }

        public int CurrentEndless
        {
            get { return waveIndex; }
        }

        public static int CoinPerWave
        {
            get
            {
                return _coinPerWave;
            }
        }

        public static int NumberWavePerBoss
        {
            get { return _numberWavePerBoss; }
        }

        public static int NumberCoinPerTimeIncrease
        {
            get
            {
                return _numberCoinPerTimeIncrease;
            }
        }

        /// <summary>
        /// One-based number of the selected level.
        /// </summary>
        public static int GetLevel
        {
            get { return Service<GamePlayState>.Instance.CurrentLevelSelect + 1; }
        }

        public static int FuelEndless
        {
            get { return _fuelEndless; }
        }

        /// <summary>
        /// Appends slots numberWasLoad to 14 of a batch. At waveIndex 0 the group is floor(1/15) =
        /// 0, so levels 0 to 5; at waveIndex 15 it is floor(16/15) = 1, so levels 6 to 11. Once
        /// group*6 reaches the level count the window is pinned to the last six levels, e.g. 20
        /// levels and group 4 give 14 to 19.
        /// </summary>
        private void LoadWaveForEndless(ref List<WaveData> currentWaves, bool hasMeteor = false, int numberWasLoad = 0)
        {
            var waveCanUse = new List<WaveData>();
            var listLevelData = new List<LevelData>();
            var listIndex = new List<int>();
            var listBoss = new List<WaveData>();
            bool haveMeteor = false;
            int group = Mathf.FloorToInt((waveIndex + 1) / (float)_numberWavePerBoss);
            int minGroup = group * 6 < GameConfig.Instance.NumLevelOfGame
                ? group * 6
                : GameConfig.Instance.NumLevelOfGame - 6;
            for (int i = minGroup, j = 0; i < GameConfig.Instance.NumLevelOfGame && j < 6; i++, j++)
            {
                listLevelData.Add(Service<LevelService>.Instance.GetById(i));
            }

            foreach (var level in listLevelData)
            {
                // Boss and gift box waves are never drawn at random; rock waves are left out too
                // when the caller says one was already used.
                waveCanUse.AddRange(level.Waves.FindAll(
                    wave =>
                        wave.WaveType != WaveType.Boss && wave.WaveType != WaveType.GiftBox &&
                        (!hasMeteor || !(wave.WaveType == WaveType.Rock))));
                WaveData boss = level.Waves.Find(wave => wave.WaveType == WaveType.Boss);
                if (boss != null)
                {
                    listBoss.Add(boss);
                }
            }

            for (int i = 0; i < waveCanUse.Count; i++)
            {
                listIndex.Add(i);
            }

            // Drawn indices stay in the pool, so ordinary waves can repeat within a batch; picking
            // a rock wave removes all rock indices, allowing one per batch.
            for (int j = numberWasLoad; j < _numberWavePerBoss; j++)
            {
                // When the pool is empty the method calls itself to rebuild it and continue from
                // slot j, excluding rock waves if one was already picked.
                if (listIndex.Count == 0)
                {
                    LoadWaveForEndless(ref currentWaves, haveMeteor, j);
                    break;
                }

                // Slot 14, the fifteenth, is a random boss from the window when one exists;
                // otherwise it is drawn like the rest.
                if (j == _numberWavePerBoss - 1 && listBoss.Count > 0)
                {
                    currentWaves.Add(listBoss[UnityEngine.Random.Range(0, listBoss.Count)]);
                }
                else
                {
                    int randomIndex = UnityEngine.Random.Range(0, listIndex.Count);

                    currentWaves.Add(waveCanUse[listIndex[randomIndex]]);
                    if (waveCanUse[listIndex[randomIndex]].WaveType == WaveType.Rock)
                    {
                        listIndex.RemoveAll((index) => waveCanUse[index].WaveType == WaveType.Rock);
                        haveMeteor = true;
                    }
                }
            }
        }

        /// <summary>
        /// Starting coin is 300 scaled by the coin bonus card and rounded up, so a bonus of 1.1
        /// gives 330. waves keeps growing and waveIndex is never reset in the loop, so each new
        /// batch of 15 is appended and played by its global index.
        /// </summary>
        IEnumerator LoadEndless()
        {
            Service<GamePlayState>.Instance.SetInGameScore(0);
            float coinBonusCard = MonoService<GameData>.Instance.GetPercentCard(CardType.CoinBonus);
            Service<GamePlayState>.Instance.InGameCoin = Mathf.CeilToInt(_baseCoin*coinBonusCard);
            _currentCP = _baseCP;
            waveIndex = 0;
            _cpPerTime = _numberCPPerWave;
            var waves = new List<WaveData>();
            for (;;)
            {
                LoadWaveForEndless(ref waves);
                while (waveIndex < waves.Count)
                {
                    yield return LoadEndlessWave(waves[waveIndex]);
                }

                // The CP step grows after each batch: 25 per wave in the first 15 waves, 50 in the
                // next 15, 75 after that.
                _cpPerTime += _numberCPPerIncrease;
            }
        }

        IEnumerator LoadEndlessWave(WaveData wave)
        {
            if (wave.UseWarning)
            {
                foreach (var warningPos in wave.WarningPositions)
                {
                    Singleton<EffectPool>.Instance.ShowWarningWave(warningPos);
                }
            }

            // The HP scale comes from the CP reached before this wave starts.
            _hpScale = MonoService<GameData>.Instance.CalculateHpScale(_currentCP);
            yield return Yielders.Get(0.8f);
            EventDispatcher.Dispatch(new GameEvent.OnStartWave(waveIndex, 0, CPEndless, ModePlay.Endless, wave.WaveType));

            yield return Yielders.Get(1.5f);
            yield return LoadWave(_hpScale, wave);
            // The wave counts as cleared only when no in-game enemy is left.
            yield return new WaitUntil(() => inGameEnemies.Count <= 0);
            EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);
            MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance.Stop();
            StopWaveCorountine();
            _currentCP += _cpPerTime;
            // Checked before waveIndex increases, so items drop after waves 0, 5, 10 and so on,
            // the first wave included.
            if (waveIndex % _levelPerItem == 0)
            {
                ItemBase item = Singleton<ItemPool>.Instance.SpawnItem();
                item.transform.position = new Vector3(UnityEngine.Random.Range(-2f, 2f),
                    GameConfig.Instance.BulletMoveRangY - 1);
                item.SetItem((int)ItemType.LevelUp);
            }

            ForTestRound();
            // Runs after the increment, so the round it checks is the next one: finishing the
            // first wave checks round 2.
            CheckRoundReward();
            yield return Yielders.Get(1.8f);
        }

        public void StartGame()
        {   
            
            var player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                // On player death the score and round are backed up and the endless popup is
                // shown; the listener is added before the wave loop starts.
                player.onPlayerHitBullet.AddListener(() =>
                {
                    MonoService<GameData>.Instance.BackupData.EndlessScore = Service<GamePlayState>.Instance.InGameScore;
                    MonoService<GameData>.Instance.BackupData.EndlessRound = waveIndex + 1;
                    UIManager.Instance.PopupPage.ShowEndlessPopup(true);
                });
            }
            StartCoroutine(LoadEndless());
        }

        /// <summary>
        /// Needs at least one reward entry. Before the last entry's round, a reward is granted only
        /// when the round equals some entry's InRound. From that round on, the last entry repeats
        /// every 15 rounds, e.g. with InRound 30 it pays at 30, 45 and 60.
        /// </summary>
        private void CheckRoundReward()
        {
            var rewards = MonoService<GameData>.Instance.EndlessData.RoundRewards;
            int currentRound = waveIndex + 1;
            int last = rewards.Count - 1;
            BackupData backupData = MonoService<GameData>.Instance.BackupData;
            int coinBefore = backupData.EndlessReward[0];
            backupData.EndlessScore = Service<GamePlayState>.Instance.InGameScore;
            backupData.EndlessRound = currentRound;
            if (currentRound >= rewards[last].InRound)
            {
                if ((currentRound - rewards[last].InRound) % 15 == 0)
                {
                    for (int j = 0; j < rewards[last].Infor.Count; j++)
                    {
                        backupData.GetEndlessReward((int)rewards[last].Infor[j].Type, rewards[last].Infor[j].Number);
                    }
                }
            }
            else
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    if (currentRound == rewards[i].InRound)
                    {
                        for (int j = 0; j < rewards[i].Infor.Count; j++)
                        {
                            backupData.GetEndlessReward((int)rewards[i].Infor[j].Type, rewards[i].Infor[j].Number);
                        }

                        break;
                    }
                }
            }
            // The coins this round added to the first reward slot are scaled by the coin bonus card
            // and rounded up, then everything is saved.
            backupData.EndlessReward[0] = coinBefore + Mathf.CeilToInt((backupData.EndlessReward[0] - coinBefore) *  MonoService<GameData>.Instance.GetPercentCard(CardType.CoinBonus));
            backupData.SaveData();
        }

        /// <summary>
        /// In test rounds the counter jumps to the boss slot of each batch: 0 goes to 14, then 29,
        /// 44 and so on; otherwise it steps by one.
        /// </summary>
        private void ForTestRound()
        {
            if (IsTestRound)
            {
                if (waveIndex == 0)
                {
                    waveIndex += 14;
                }
                else
                {
                    waveIndex += 15;
                }
            }
            else
            {
                waveIndex++;
            }
        }

        /// <summary>
        /// Test rounds can be switched on only in endless mode.
        /// </summary>
        public void SetTestRound()
        {
            if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Endless)
            {
                IsTestRound = true;
            }
        }
    }
}
