/*
 * Loads boss animation prefabs by key through ResourceLogger and caches each result, so each key's
 * prefab is loaded once per cache.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    /// <summary>
    /// The boss pictures of the boss battle lists, by 1-based boss key: key 1 is
    /// "Prefabs/BossAnimations/Boss1".
    /// </summary>
    public class BossAnimationLoader : Service<BossAnimationLoader>
    {
        private const string ResourcePath = "Prefabs/BossAnimations/Boss";

        private Dictionary<int, GameObject> _animations;

        private BossAnimationLoader()
        {
        }

        public override void OnAwake()
        {
            // The cache is created here, so LoadAnimationBossByKey needs OnAwake to have run
            // first.
            _animations = new Dictionary<int, GameObject>();
        }

        public GameObject LoadAnimationBossByKey(int key)
        {
            GameObject animation;
            if (!_animations.TryGetValue(key, out animation))
            {
                // Key 3 gives "Prefabs/BossAnimations/Boss3"; whatever comes back, null included,
                // is cached and not loaded again.
                animation = ResourceLogger.Load<GameObject>(ResourcePath + key);
                _animations[key] = animation;
            }
            return animation;
        }
    }
}
