/*
 * Loads every GameObject under Resources/Prefabs/Bosses through ResourceLogger when the service
 * awakes, or again when Reload is called. The prefabs are then looked up by list index: GetById
 * takes a 0-based id and GetByIdBossBattle takes a 1-based id.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class BossResouceLoader : Service<BossResouceLoader>
    {
        private const string ResourcePath = "Prefabs/Bosses";
        public const string FullPath = "Assets/SpaceShooter/Resources/" + ResourcePath;

        public List<GameObject> BossPrefabs;

        private BossResouceLoader()
        {
        }

        public List<GameObject> Reload()
        {
            BossPrefabs = new List<GameObject>(ResourceLogger.LoadAll<GameObject>(ResourcePath));
            return BossPrefabs;
        }

        public override void OnAwake()
        {
            Reload();
        }

        public GameObject GetById(int id)
        {
            return BossPrefabs[id];
        }

        public GameObject GetByIdBossBattle(int id)
        {
            // The boss-battle ids start at 1, so id 1 returns the first loaded prefab.
            return BossPrefabs[id - 1];
        }
    }
}
