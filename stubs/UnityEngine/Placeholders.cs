// Stand-in for the scenes and prefabs that are not here: when a component is created, each serialized
// reference field that is still null gets what the missing scene would have held: a child named
// after the field (with the component when the field asks for one), the scene's existing instance of
// a game component, a blank asset, an empty list. Breadth-first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Placeholders
	{
		private static readonly Queue<Component> s_Queue = new Queue<Component>();
		private static bool s_Running;

		internal static void Fill(Component c)
		{
			s_Queue.Enqueue(c);
			if (s_Running)
				return;
			s_Running = true;
			EngineLoop.BeginDefer();
			try
			{
				while (s_Queue.Count > 0)
				{
					Component next = s_Queue.Dequeue();
					try
					{
						FillOne(next);
					}
					catch (Exception e)
					{
						EngineLoop.Report(e);
					}
				}
			}
			finally
			{
				s_Running = false;
				EngineLoop.EndDefer();
			}
		}

		private static void FillOne(Component c)
		{
			if (c.m_Destroyed)
				return;
			Type type = c.GetType();
			HashSet<object> used = new HashSet<object>(ReferenceEqualityComparer.Instance);
			FieldInfo[] fields = SerialRules.Fields(type);
			foreach (FieldInfo f in fields)
			{
				object v = f.GetValue(c);
				if (v is Component || v is GameObject)
					used.Add(v);
			}
			foreach (FieldInfo f in fields)
			{
				if (SerialRules.IsEngineType(f.DeclaringType))
					continue;
				object v = f.GetValue(c);
				Type ft = f.FieldType;
				if (v != null)
				{
					if (!(v is Object) && !ft.IsValueType && SerialRules.IsNestedData(v.GetType()))
						SerialRules.FillNullData(v, 1);
					continue;
				}
				object blank = MakeBlank(c, f.Name, ft, used);
				if (blank != null)
				{
					f.SetValue(c, blank);
					if (blank is Component || blank is GameObject)
						used.Add(blank);
				}
			}
		}

		private static object MakeBlank(Component owner, string name, Type ft, HashSet<object> used)
		{
			if (ft == typeof(GameObject))
				return CreateChild(owner, name);
			if (typeof(Transform).IsAssignableFrom(ft))
				return CreateChild(owner, name).transform;
			if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
				return null;
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (SerialRules.IsGameComponent(ft))
				{
					Component existing = FindExisting(owner, ft, used);
					if (existing != null)
						return existing;
				}
				if (ft.IsAbstract)
					return null;
				GameObject child = CreateChild(owner, name);
				Component blank = EngineLoop.AddComponent(child, ft, true);
				// A blank button is Unity's default one: an Image beside it and a "Text" label below.
				if (blank is UI.Button)
				{
					EngineLoop.AddComponent(child, typeof(UI.Image), true);
					EngineLoop.AddComponent(CreateChild(blank, "Text"), typeof(UI.Text), true);
				}
				return blank;
			}
			if (typeof(Object).IsAssignableFrom(ft))
				return SerialRules.BlankAsset(ft, name);
			if (ft.IsArray)
				return Array.CreateInstance(ft.GetElementType(), 0);
			if (SerialRules.IsList(ft))
				return Activator.CreateInstance(ft);
			if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract)
				return Activator.CreateInstance(ft, true);
			if (SerialRules.IsNestedData(ft) && !ft.IsValueType)
			{
				object nested = SerialRules.NewInstance(ft);
				SerialRules.FillNullData(nested, 1);
				return nested;
			}
			return null;
		}

		private static GameObject CreateChild(Component owner, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			return child;
		}

		// The scene's instance of that game type (for a prefab, the one inside the same prefab), not one
		// that another field of the same component already holds.
		private static Component FindExisting(Component owner, Type ft, HashSet<object> used)
		{
			if (owner.gameObject.IsAsset)
			{
				foreach (Component c in owner.transform.root.gameObject.GetComponentsInChildren<Component>(true))
					if (ft.IsInstanceOfType(c) && !used.Contains(c))
						return c;
				return null;
			}
			foreach (GameObject go in EngineLoop.SceneObjects())
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && ft.IsInstanceOfType(c) && !used.Contains(c))
						return c;
			return null;
		}
	}
}
