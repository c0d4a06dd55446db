/*
 * Loads enemy prefabs on demand and caches them by id + 1, which is also the number in the prefab
 * file name. For example, id 4 loads "Prefabs/Enemies/Enemy5" and stores it under key 5. Later
 * calls with the same id return the cached object without loading again.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class EnemyResouceLoader : Service<EnemyResouceLoader>
    {
        public Dictionary<int, GameObject> id2GameObjects;

        private const string ResourcePath = "Prefabs/Enemies";
        public const string FullPath = "Assets/SpaceShooter/Resources/" + ResourcePath;

        private EnemyResouceLoader()
        {
        }

        public override void OnAwake()
        {
            id2GameObjects = new Dictionary<int, GameObject>();
        }

        public GameObject GetById(int id)
        {
            GameObject enemy;
            // If a load returns null, that null is cached, and later calls return it without
            // trying to load again.
            if (!id2GameObjects.TryGetValue(id + 1, out enemy))
            {
                enemy = ResourceLogger.Load<GameObject>("Prefabs/Enemies/Enemy" + (id + 1));
                id2GameObjects[(id + 1)] = enemy;
            }

            return enemy;
        }
    }
}
