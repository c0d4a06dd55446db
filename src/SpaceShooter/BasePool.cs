using UnityEngine;

namespace SpaceShooter
{
    using Sydelio.Common;

    /// <summary>
    /// The generic base class for singleton object pool.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class BasePool<T> : Singleton<T> where T : Component
    {
        /// <summary>
        /// Underlying pool object to do the real works.
        /// </summary>
        public Pools Pool;

        /// <summary>
        /// Pool is null until this runs, so overrides must call base first, as ItemPool and
        /// ScoreJumpPool do.
        /// </summary>
        public override void OnAwake()
        {
            Pool = new Pools(transform);
        }

        private void OnDestroy()
        {
            Pool.Destroy();//free up resources
        }

        /// <summary>
        /// Despawn transform
        /// </summary>
        public void Despawn(Transform transform)
        {
            // Both overloads forward to Pool; despawning through either returns the object to this
            // pool, not to another pool.
            Pool.Despawn(transform);
        }
        /// <summary>
        /// Despawn gameobject.
        /// </summary>
        /// <param name="gameObject"></param>
        public void Despawn(GameObject gameObject)
        {
            Pool.Despawn(gameObject);
        }

        public void DespawnAll()
        {
            Pool.DespawnAll();
        }
    }
}
