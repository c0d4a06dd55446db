// Stand-in for UnityEngine.GameObject: a node of the scene tree with its components, tag, layer and
// active state (activeInHierarchy honours the parents). Every object here carries a RectTransform,
// which is a Transform, so UI code and world code both find what they ask for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		private readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAssetRoot;
		internal bool m_DontDestroyOnLoad;
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		// asset: a prefab object outside the scene (no messages until it is instantiated).
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAssetRoot = asset;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineLoop.RegisterObject(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value ?? "Untagged"; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		// Prefab assets are outside the scene: never active in the hierarchy.
		public bool activeInHierarchy
		{
			get { return IsActiveChain && !IsAsset; }
		}

		internal bool IsActiveChain
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		internal bool IsAsset
		{
			get { return m_Transform.root.m_GameObject.m_IsAssetRoot; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			EngineLoop.RefreshHierarchy(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineLoop.AddComponent(this, componentType, true);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)FindInChildren(typeof(T), includeInactive);
		}

		internal Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !IsActiveChain)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in m_Transform.m_Children)
			{
				c = child.m_GameObject.FindInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		private void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !IsActiveChain)
				return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T)
					list.Add((T)(object)c);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				Component c = t.m_GameObject.GetComponent(typeof(T));
				if (c != null)
					return (T)(object)c;
			}
			return default(T);
		}

		// ---- finding ----

		// An active object of that name in the scene, or one reached by a "A/B/C" path.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (name.IndexOf('/') >= 0)
			{
				GameObject byPath = FindByPath(name.TrimStart('/'));
				return byPath != null && byPath.activeInHierarchy ? byPath : null;
			}
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		// Stand-in only: the scene object at "Root/Child/..." from the scene's roots, inactive ones
		// included (for the host and the tests). A child "NAME#N" is the N-th child of that name,
		// counting from 0.
		public static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string[] names = path.Split('/');
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.transform.m_Parent != null || go.name != names[0])
					continue;
				Transform found = go.transform;
				for (int i = 1; i < names.Length && found != null; i++)
					if (names[i].Length > 0)
						found = NthChild(found, names[i]);
				if (found != null)
					return found.gameObject;
			}
			return null;
		}

		private static Transform NthChild(Transform parent, string name)
		{
			int n = 0;
			int hash = name.LastIndexOf('#');
			if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out n))
				name = name.Substring(0, hash);
			foreach (Transform child in parent.m_Children)
				if (child.m_GameObject.name == name && n-- == 0)
					return child;
			return null;
		}

	}
}
