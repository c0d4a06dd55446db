// Stand-in for Unity's Instantiate: clones the whole hierarchy with its components; serialized fields are
// copied (engine components copy all their state), lists, arrays and nested data get their own copies,
// and references to objects inside the cloned hierarchy point at their clones. The clone then gets
// Awake/OnEnable in creation order if it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null)
				srcGo = srcComp.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> created = new List<Component>();
			EngineLoop.BeginDefer();
			try
			{
				GameObject root = CloneTree(srcGo, null, map, created);
				root.name = srcGo.name + "(Clone)";
				Transform rt = root.transform;
				if (parent == null)
				{
					rt.localPosition = srcGo.transform.position;
					rt.localRotation = srcGo.transform.rotation;
					rt.localScale = srcGo.transform.lossyScale;
				}
				else
					rt.SetParent(parent, false);
				if (position.HasValue)
					rt.position = position.Value;
				if (rotation.HasValue)
					rt.rotation = rotation.Value;
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					Component from = pair.Key as Component;
					if (from != null && !(from is Transform))
						CopyFields(from, (Component)pair.Value, map, 0);
				}
				foreach (Component c in created)
					EngineLoop.ActivateNew(c);
				return (Object)map[original];
			}
			finally
			{
				EngineLoop.EndDefer();
			}
		}

		private static GameObject CloneTree(GameObject src, GameObject parentClone, Dictionary<object, object> map, List<Component> created)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.transform.CopyLocalFrom(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			if (parentClone != null)
			{
				go.transform.m_Parent = parentClone.transform;
				parentClone.transform.m_Children.Add(go.transform);
			}
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)nc).m_Enabled = b.m_Enabled;
				EngineLoop.AttachComponent(go, nc);
				map[c] = nc;
				created.Add(nc);
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
				CloneTree(child.gameObject, go, map, created);
			return go;
		}

		// Serialized fields of game types; every field of engine types (their state is private).
		internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && !SerialRules.IsEngineBase(t); t = t.BaseType)
			{
				bool engine = SerialRules.IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsLiteral)
						continue;
					if (engine)
					{
						if (typeof(Delegate).IsAssignableFrom(f.FieldType))
							continue;
					}
					else if (!SerialRules.IsSerialized(f))
						continue;
					object v = f.GetValue(from);
					// UnityEvent fields are not copied, so the clone keeps whatever its own
					// constructor put there; Unity's Instantiate copies a UnityEvent's serialized
					// persistent listeners to the clone.
					if (v is UnityEventBase)
						continue;
					f.SetValue(to, CloneValue(v, map, depth));
				}
			}
		}

		private static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
				return v;
			if (depth > 8)
				return v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (SerialRules.IsList(t))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
					copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			if (SerialRules.IsNestedData(t))
			{
				object copy = SerialRules.NewInstance(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
