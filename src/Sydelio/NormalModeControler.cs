/*
 * Runs a normal-mode level. StartGame hooks player hits to the game-over check, loads the selected
 * level and starts LoadNormal. LoadNormal sets the coin reward, then plays each wave in order with
 * warnings and fixed delays, waiting until every enemy is gone. After the last wave it declares
 * the win and either records progress and shows the win popup or, in try mode, returns to the
 * equipment page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Sydelio.Common;
using System.Linq;
using Sydelio.Ad;
namespace Sydelio
{

    public class NormalModeControler : BaseLoadWaveControler<NormalModeControler>
    {

        private LevelData CurLevelData;

        public void StartGame()
        {
            var player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                player.onPlayerHitBullet.AddListener(UIManager.Instance.PopupPage.CheckShowOver);
            }
            SetCurrentLevel(Service<GamePlayState>.Instance.CurrentLevelSelect);
            StartCoroutine(LoadNormal());
        }

        private void SetCurrentLevel(int id) => CurLevelData = Service<LevelService>.Instance.GetById(id);


        private IEnumerator LoadNormal()
        {
            Service<GamePlayState>.Instance.SetInGameScore(0);

            var currentLevelIndex = Service<GamePlayState>.Instance.CurrentLevelSelect;
            var curentLevelData = Service<LevelService>.Instance.GetById(currentLevelIndex);
            // Replaying an older level pays ReFightCoinReward, while the player's current level
            // pays CoinReward.
            Service<GamePlayState>.Instance.InGameCoin = currentLevelIndex == MonoService<GameData>.Instance.PlayerInfo.CurrentLevel ? curentLevelData.CoinReward : curentLevelData.ReFightCoinReward;
            // Scales by the coin-bonus card and rounds up. 100 × 1.151 = 115.1 gives 116.
            Service<GamePlayState>.Instance.InGameCoin = Mathf.CeilToInt(Service<GamePlayState>.Instance.InGameCoin * GameData.Instance.GetPercentCard(CardType.CoinBonus));
            waveIndex = 0;
            while (waveIndex < CurLevelData.Waves.Count)
            {
                var hpScale = Sydelio.Common.MonoService<GameData>.Instance.CalculateHpScale(CurLevelData.CombatPower);
                if (CurLevelData.Waves[waveIndex].UseWarning)
                {
                    foreach (var pos in CurLevelData.Waves[waveIndex].WarningPositions)
                    {
                        Singleton<EffectPool>.Instance.ShowWarningWave(pos);
                    }
                }
                // Warnings show first, then 0.8 s until the start-wave event, then 1.5 s more
                // before enemies spawn.
                yield return Yielders.Get(0.8f);
                EventDispatcher.Dispatch(new GameEvent.OnStartWave(waveIndex, CurLevelData.Waves.Count, CurLevelData.CombatPower, ModePlay.Normal, CurLevelData.Waves[waveIndex].WaveType));
                yield return Yielders.Get(1.5f);

                yield return LoadWave(hpScale, CurLevelData.Waves[waveIndex]);
                // The next wave cannot begin until every spawned enemy has been removed.
                yield return new WaitUntil(() => inGameEnemies.Count <= 0);
                EventDispatcher.Dispatch<GameEvent.OnEndWave>();
                MonoServiceDestroyOnLoad<EnemyMoveHandler>.Instance.Stop();

                StopWaveCorountine();
                // Enemy bullets are cleared only after the final wave.
                if (waveIndex >= CurLevelData.Waves.Count - 1)
                    Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();

                yield return Yielders.Get(1.8f);
                waveIndex++;
            }

            yield return Yielders.Get(2f);
            PlayerController.Instance.SetPlayerWin();
            yield return Yielders.Get(1.5f);

            if (!Service<GamePlayState>.Instance.IsTry)
            {
                // Read before CurrentLevel is incremented below, so it reflects whether this was
                // the new frontier level.
                bool isCurrentLevel = currentLevelIndex == MonoService<GameData>.Instance.PlayerInfo.CurrentLevel;
                QuestController.Instance.Progress(TypeQuest.PlayGame);
                if (isCurrentLevel)
                {
                    QuestController.Instance.Progress(TypeQuest.CompleteNewLevel);
                    GameData.Instance.PlayerInfo.CurrentLevel += 1;
                    // Writes the new level as an absolute value rather than adding to the counter.
                    QuestController.Instance.AddAvatarProgress(AvatarMissionType.DefeatBoss, GameData.Instance.PlayerInfo.CurrentLevel, false);
                    // Every level number divisible by 6 counts as a zone clear, for example when
                    // CurrentLevel becomes 12.
                    if (GameData.Instance.PlayerInfo.CurrentLevel % 6 == 0)
                    {
                        QuestController.Instance.Progress(TypeQuest.ClearZone);
                    }
                }

                GameData.Instance.CurrentAircraftData.FinishGame(true);
                QuestController.Instance.SaveData();
                GameData.Instance.SavePlayerInfo();
                UIManager.Instance.PopupPage.ShowGameWinPopup();

            }
            else
            {
                // Try runs record no progress. They set the action to run after loading, then load
                // the UI scene.
                UIManager.ActionLoadPage = () =>
                {
                    UIManager.Instance.ShowEquipmentPage();
                };
                Service<LoadingController>.Instance.LoadUIScene();
            }
        }

    }

}
