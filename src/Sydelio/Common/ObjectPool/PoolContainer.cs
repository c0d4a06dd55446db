using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
	/// <summary>
	/// The objects of one prefab: those spawned (active, in spawn order) and those waiting to be
	/// reused (inactive, under the pool's transform).
	/// </summary>
	public class PoolContainer
	{
		private readonly GameObject _prefab;
		private readonly Transform _poolTransform;
		private readonly List<PoolBehaviour> _spawned = new List<PoolBehaviour>();
		private readonly List<PoolBehaviour> _despawned = new List<PoolBehaviour>();

		internal PoolContainer(GameObject prefab, Transform poolTransform, Transform parent)
		{
			_prefab = prefab;
			_poolTransform = poolTransform;
			Parent = parent;
		}

		/// <summary>
		/// Where Spawn() puts its objects (null: the scene root).
		/// </summary>
		internal Transform Parent { get; private set; }

		/// <summary>
		/// Spawns under Parent at the prefab's own local position and rotation.
		/// </summary>
		public GameObject Spawn()
		{
			return Spawn(Parent);
		}

		internal GameObject Spawn(Transform parent)
		{
			PoolBehaviour item = TakeDespawned();
			if (item == null)
				return AddSpawned(Object.Instantiate(_prefab, parent));

			Transform itemTransform = item.transform;
			itemTransform.SetParent(parent, false);
			itemTransform.localPosition = _prefab.transform.localPosition;
			itemTransform.localRotation = _prefab.transform.localRotation;
			return Activate(item);
		}

		internal GameObject Spawn(Vector3 position, Quaternion rotation, Transform parent)
		{
			PoolBehaviour item = TakeDespawned();
			if (item == null)
				return AddSpawned(Object.Instantiate(_prefab, position, rotation, parent));

			Transform itemTransform = item.transform;
			itemTransform.SetParent(parent, false);
			itemTransform.position = position;
			itemTransform.rotation = rotation;
			return Activate(item);
		}

		/// <summary>
		/// The spawned objects. This is the container's own collection: despawning while walking it
		/// changes it, so callers that may despawn copy it first.
		/// </summary>
		public IEnumerable<PoolBehaviour> GetSpawnedEnumerable()
		{
			return _spawned;
		}

		/// <summary>
		/// Instantiates inactive objects until the container holds at least capacity objects.
		/// </summary>
		public void EnsureCapacity(int capacity)
		{
			while (_spawned.Count + _despawned.Count < capacity)
			{
				GameObject obj = Object.Instantiate(_prefab, _poolTransform);
				obj.SetActive(false);
				_despawned.Add(Attach(obj));
			}
		}

		/// <summary>
		/// Deactivates a spawned object and keeps it under the pool's transform for reuse.
		/// </summary>
		internal void Despawn(PoolBehaviour item)
		{
			if (!_spawned.Remove(item))
				return;
			item.gameObject.SetActive(false);
			item.transform.SetParent(_poolTransform, false);
			_despawned.Add(item);
		}

		internal void DespawnAll()
		{
			foreach (PoolBehaviour item in _spawned.ToArray())
			{
				Despawn(item);
			}
		}

		internal void Destroy()
		{
			List<PoolBehaviour> items = new List<PoolBehaviour>(_spawned);
			items.AddRange(_despawned);
			_spawned.Clear();
			_despawned.Clear();
			foreach (PoolBehaviour item in items)
			{
				if (item == null)
					continue;
				item.Container = null;
				Object.Destroy(item.gameObject);
			}
		}

		/// <summary>
		/// Drops an object destroyed by other means (e.g. with its parent or its scene).
		/// </summary>
		internal void Forget(PoolBehaviour item)
		{
			_spawned.Remove(item);
			_despawned.Remove(item);
		}

		private PoolBehaviour TakeDespawned()
		{
			while (_despawned.Count > 0)
			{
				PoolBehaviour item = _despawned[_despawned.Count - 1];
				_despawned.RemoveAt(_despawned.Count - 1);
				if (item != null)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Ties a newly instantiated object to this container.
		/// </summary>
		private PoolBehaviour Attach(GameObject obj)
		{
			PoolBehaviour item = obj.GetComponent<PoolBehaviour>();
			if (item == null)
				item = obj.AddComponent<PoolBehaviour>();
			item.Container = this;
			return item;
		}

		private GameObject AddSpawned(GameObject obj)
		{
			_spawned.Add(Attach(obj));
			return obj;
		}

		private GameObject Activate(PoolBehaviour item)
		{
			_spawned.Add(item);
			item.gameObject.SetActive(true);
			return item.gameObject;
		}
	}
}
