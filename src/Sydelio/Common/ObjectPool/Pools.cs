using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// An object pool with one PoolContainer per prefab. Spawned objects are reused: a despawned
	/// object is deactivated and kept under the pool's transform until a Spawn of the same prefab
	/// takes it again; only when none is waiting is a new one instantiated.
	/// </summary>
	public class Pools
	{
		private readonly Transform _transform;
		private readonly Dictionary<GameObject, PoolContainer> _containers = new Dictionary<GameObject, PoolContainer>();

		public Pools(Transform transform)
		{
			_transform = transform;
		}

		/// <summary>
		/// The containers by prefab.
		/// </summary>
		public Dictionary<GameObject, PoolContainer> GetContainer()
		{
			return _containers;
		}

		/// <summary>
		/// The container of prefab; a new one spawns under the pool's transform.
		/// </summary>
		public PoolContainer GetPoolContainer(GameObject prefab)
		{
			return GetPoolContainer(prefab, _transform);
		}

		/// <summary>
		/// The container of prefab; a new one spawns under parent (null: the scene root). An existing
		/// container keeps the parent it was made with.
		/// </summary>
		public PoolContainer GetPoolContainer(GameObject prefab, Transform parent)
		{
			PoolContainer container;
			if (!_containers.TryGetValue(prefab, out container))
			{
				container = new PoolContainer(prefab, _transform, parent);
				_containers.Add(prefab, container);
			}
			return container;
		}

		/// <summary>
		/// Spawns at the prefab's own position, under the container's parent.
		/// </summary>
		public GameObject Spawn(GameObject prefab)
		{
			return GetPoolContainer(prefab).Spawn();
		}

		public GameObject Spawn(Transform prefab)
		{
			return Spawn(prefab.gameObject);
		}

		/// <summary>
		/// Spawns under parent (null: the scene root) at the prefab's own local position.
		/// </summary>
		public GameObject Spawn(GameObject prefab, Transform parent)
		{
			return GetPoolContainer(prefab, parent).Spawn(parent);
		}

		public GameObject Spawn(Transform prefab, Transform parent)
		{
			return Spawn(prefab.gameObject, parent);
		}

		/// <summary>
		/// Spawns at a world position, with the prefab's rotation, under the container's parent.
		/// </summary>
		public GameObject Spawn(GameObject prefab, Vector3 position)
		{
			PoolContainer container = GetPoolContainer(prefab);
			return container.Spawn(position, prefab.transform.rotation, container.Parent);
		}

		public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			PoolContainer container = GetPoolContainer(prefab);
			return container.Spawn(position, rotation, container.Parent);
		}

		public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
		{
			return GetPoolContainer(prefab, parent).Spawn(position, rotation, parent);
		}

		/// <summary>
		/// Returns a spawned object to its container. An object that no pool spawned is destroyed.
		/// Despawning an object that is already despawned does nothing.
		/// </summary>
		public void Despawn(GameObject obj)
		{
			PoolBehaviour item = obj.GetComponent<PoolBehaviour>();
			if (item != null && item.Container != null)
				item.Container.Despawn(item);
			else
				Object.Destroy(obj);
		}

		public void Despawn(Transform obj)
		{
			Despawn(obj.gameObject);
		}

		public void DespawnAll()
		{
			foreach (PoolContainer container in _containers.Values)
			{
				container.DespawnAll();
			}
		}

		/// <summary>
		/// Destroys every object of every container, spawned or not, and forgets the containers.
		/// </summary>
		public void Destroy()
		{
			foreach (PoolContainer container in _containers.Values)
			{
				container.Destroy();
			}
			_containers.Clear();
		}
	}
}

// Files that work with pools import this namespace as well; the pool types themselves are in
// Sydelio.Common.
namespace Sydelio.Common.ObjectPool
{
}
