/*
 * Preloads the enemy prefabs that the selected level actually uses. It walks every wave, every
 * path and every cell, reads that cell's enemy id from the wave's grid, skips empty slots marked
 * -1, and loads each distinct enemy once. GetEnemyById then finds a loaded prefab by its
 * Enemy.Index. That lookup relies on each prefab's Index matching the EnemyId it was loaded for.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class EnemiesPreloader : Service<EnemiesPreloader>
    {
        public List<GameObject> Enemies;
        public List<GameObject> Bosses;
        private LevelData _currentLevel;

        private EnemiesPreloader()
        {
        }

        public override void OnAwake()
        {
            Enemies = new List<GameObject>();
            Bosses = new List<GameObject>();
        }

        public void GetAllEnemies()
        {
            Enemies.Clear();
            _currentLevel = LevelService.Instance.GetById(GamePlayState.Instance.CurrentLevelSelect);
            for (int i = 0; i < _currentLevel.Waves.Count; i++)
            {
                for (int m = 0; m < _currentLevel.Waves[i].Paths.Count; m++)
                    foreach (Cell cell in _currentLevel.Waves[i].Paths[m].Cells)
                    {
                        // Each cell's Row and Coll pick the enemy from the wave's grid of rows, so
                        // a cell outside the grid throws an exception.
                        EnemyWaveData enemyData = _currentLevel.Waves[i].Enemies[cell.Row].Rows[cell.Coll];
                        if (enemyData.EnemyId == -1)
                        {
                            continue;
                        }

                        // The duplicate check compares each prefab's Enemy.Index with EnemyId. The
                        // prefab is found by the 1-based file name, so EnemyId 0 loads "Enemy1".
                        if (!Enemies.Exists(x => x.GetComponent<Enemy>().Index == enemyData.EnemyId))
                        {
                            string path = "Prefabs/Enemies/Enemy" + (enemyData.EnemyId + 1);
                            Enemies.Add(ResourceLogger.Load<GameObject>(path));
                        }
                    }
            }
        }

        /// <summary>
        /// Returns null when no loaded prefab has this Index, because List.Find returns the default
        /// value.
        /// </summary>
        public GameObject GetEnemyById(int id)
        {
            return Enemies.Find(x => x.GetComponent<Enemy>().Index == id);
        }
    }
}
