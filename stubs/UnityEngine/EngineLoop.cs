// Stand-in for Unity's player loop (stand-in only API): the frame loop, the registry of objects, the
// lifecycle messages found by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationPause) and deferred destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 60f;

		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		private static readonly List<Component> s_Deferred = new List<Component>();
		private static readonly List<Object> s_DestroyQueue = new List<Object>();
		private static readonly MainThreadContext s_Context = new MainThreadContext();
		private static int s_DeferDepth;
		private static bool s_InStep;
		private static bool s_ObjectsDirty;

		// DOTween and Spine advance here each frame, after coroutines.
		public static event Action OnFrame;

		// Exceptions thrown by game code inside messages and coroutines: logged and kept, as Unity goes on.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		internal static bool InStep
		{
			get { return s_InStep; }
		}

		// ---- frame ----

		public static void Step()
		{
			s_InStep = true;
			s_Context.Install();
			try
			{
				Time.BeginFrame();
				RunStarts();
				MonoBehaviour[] list = s_Behaviours.ToArray();
				foreach (MonoBehaviour mb in list)
					if (mb.m_OnEnableCalled && mb.m_Started && mb.m_Enabled && !mb.m_Destroyed)
					{
						ResolveCalls(mb);
						if (mb.m_UpdateCall != null)
							Guard(mb.m_UpdateCall);
					}
				Animator.TickAll();
				foreach (MonoBehaviour mb in list)
					if (mb.m_OnEnableCalled && mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && mb.m_LateUpdateCall != null)
						Guard(mb.m_LateUpdateCall);
				Coroutines.Tick();
				s_Context.RunPosted();
				if (OnFrame != null)
				{
					try
					{
						OnFrame();
					}
					catch (Exception e)
					{
						Report(e);
					}
				}
				// Here the trigger messages come near the end of the frame, after LateUpdate and
				// coroutines. In Unity the physics step and its trigger messages run before
				// Update.
				Physics2D.CheckTriggers();
				Coroutines.EndOfFrame();
				ProcessDestroyQueue();
			}
			finally
			{
				s_InStep = false;
			}
			SceneManagement.SceneManager.ProcessPending();
			CompactObjects();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
				Step();
		}

		// Destroys every object (kept ones too), drops coroutines and loaded assets, and resets Time.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null)
					DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Deferred.Clear();
			s_DestroyQueue.Clear();
			s_DeferDepth = 0;
			Coroutines.Clear();
			s_Context.Clear();
			Animator.ResetAll();
			Physics2D.ResetAll();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			SceneManagement.SceneManager.ResetAll();
			Time.ResetAll();
			Input.ResetAll();
			Exceptions.Clear();
			QuitRequested = false;
		}

		// Sends OnApplicationPause(paused) to every active behaviour, as the player does when the app
		// goes to the background and back.
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Message.Send(mb, "OnApplicationPause", new object[] { paused });
		}

		private static void RunStarts()
		{
			if (s_StartQueue.Count == 0)
				return;
			MonoBehaviour[] queue = s_StartQueue.ToArray();
			s_StartQueue.Clear();
			foreach (MonoBehaviour mb in queue)
			{
				mb.m_StartQueued = false;
				if (mb.m_Destroyed || mb.m_Started || !mb.m_OnEnableCalled)
					continue;
				mb.m_Started = true;
				object result = Message.Send(mb, "Start", null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !mb.m_Destroyed)
					StartCoroutine(mb, routine);
			}
		}

		internal static void Guard(Action call)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		private static void ResolveCalls(MonoBehaviour mb)
		{
			if (mb.m_CallsResolved)
				return;
			mb.m_CallsResolved = true;
			mb.m_UpdateCall = Message.MakeCall(mb, "Update");
			mb.m_LateUpdateCall = Message.MakeCall(mb, "LateUpdate");
		}

		// ---- registry ----

		internal static void RegisterObject(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.IsAsset)
					yield return go;
		}

		// Scene objects (not prefab assets) of that type; activeOnly: on active objects, and enabled.
		internal static IEnumerable<Object> FindObjects(Type type, bool activeOnly)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || go.IsAsset || (activeOnly && !go.activeInHierarchy))
					continue;
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || !type.IsInstanceOfType(c))
						continue;
					Behaviour b = c as Behaviour;
					if (activeOnly && b != null && !b.m_Enabled)
						continue;
					yield return c;
				}
			}
		}

		internal static int RootIndex(GameObject go)
		{
			int i = 0;
			foreach (GameObject o in s_Objects)
			{
				if (o == go)
					return i;
				if (!o.m_Destroyed && o.transform.m_Parent == null && !o.IsAsset)
					i++;
			}
			return 0;
		}

		private static void CompactObjects()
		{
			if (!s_ObjectsDirty)
				return;
			s_ObjectsDirty = false;
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// ---- components ----

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			// A destroyed GameObject makes this stub throw NullReferenceException. Unity throws
			// MissingReferenceException in that case.
			if (go == null || go.m_Destroyed)
				throw new NullReferenceException("AddComponent on a destroyed GameObject");
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + (type == null ? "null" : type.FullName) + " is not a component that can be added");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
				return go.transform;
			foreach (object attr in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type required = ((RequireComponent)attr).m_Type0;
				if (required != null && go.GetComponent(required) == null)
					AddComponent(go, required, fill);
			}
			s_DeferDepth++;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
				c.m_GameObject = go;
				go.m_Components.Add(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					s_Behaviours.Add(mb);
				Activate(c);
				if (fill)
					Placeholders.Fill(c);
			}
			finally
			{
				s_DeferDepth--;
			}
			FlushDeferred();
			return c;
		}

		// A component made by the cloner or the prefab reader: attached now, woken by ActivateNew.
		internal static void AttachComponent(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				s_Behaviours.Add(mb);
		}

		internal static void ActivateNew(Component c)
		{
			Activate(c);
			FlushDeferred();
		}

		// ---- activation ----

		// Awake and OnEnable wait while a scene builds, a prefab is cloned or placeholders are made,
		// then run in creation order.
		internal static void BeginDefer()
		{
			s_DeferDepth++;
		}

		internal static void EndDefer()
		{
			s_DeferDepth--;
			FlushDeferred();
		}

		private static void FlushDeferred()
		{
			if (s_DeferDepth > 0 || s_Deferred.Count == 0)
				return;
			Component[] list = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (Component c in list)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					Refresh(mb);
			}
		}

		private static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (s_DeferDepth > 0)
				s_Deferred.Add(c);
			else
				Refresh(mb);
		}

		// Brings a behaviour's messages in line with its state: Awake at first activation, OnEnable /
		// OnDisable as it becomes active and enabled or not; coroutines stop when its object goes inactive.
		internal static void Refresh(MonoBehaviour mb)
		{
			bool active = !mb.m_Destroyed && !mb.m_Dying && mb.m_GameObject.activeInHierarchy;
			if (!active)
				Coroutines.StopAll(mb);
			if (active && !mb.m_Awoken)
			{
				if (s_DeferDepth > 0)
				{
					if (!s_Deferred.Contains(mb))
						s_Deferred.Add(mb);
					return;
				}
				mb.m_Awoken = true;
				Message.Send(mb, "Awake", null);
				active = !mb.m_Destroyed && !mb.m_Dying && mb.m_GameObject.activeInHierarchy;
			}
			bool want = active && mb.m_Awoken && mb.m_Enabled;
			if (want && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				if (!mb.m_Started && !mb.m_StartQueued)
				{
					mb.m_StartQueued = true;
					s_StartQueue.Add(mb);
				}
				Message.Send(mb, "OnEnable", null);
			}
			else if (!want && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Message.Send(mb, "OnDisable", null);
			}
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go, list);
			foreach (MonoBehaviour mb in list)
				if (!mb.m_Destroyed)
					Refresh(mb);
		}

		private static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					list.Add(mb);
			}
			foreach (Transform child in go.transform.m_Children)
				CollectBehaviours(child.m_GameObject, list);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj)
		{
			if (obj.m_DestroyPending)
				return;
			obj.m_DestroyPending = true;
			s_DestroyQueue.Add(obj);
		}

		private static void ProcessDestroyQueue()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] due = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in due)
					if (!o.m_Destroyed)
						DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the Transform of a GameObject is not allowed; destroy the GameObject instead.");
					return;
				}
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
				s_ObjectsDirty = true;
				return;
			}
			// Any other object, a ScriptableObject included, is only marked destroyed here. No
			// OnDisable or OnDestroy is sent to it, whereas Unity sends both to a ScriptableObject
			// that is destroyed.
			obj.m_Destroyed = true;
		}

		private static void DestroyGameObject(GameObject go)
		{
			if (go.m_Dying)
				return;
			go.m_Dying = true;
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			CollectBehaviours(go, all);
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in all)
				if (!mb.m_Dying)
				{
					mb.m_Dying = true;
					list.Add(mb);
				}
			foreach (MonoBehaviour mb in list)
			{
				Coroutines.StopAll(mb);
				if (mb.m_OnEnableCalled)
				{
					mb.m_OnEnableCalled = false;
					Message.Send(mb, "OnDisable", null);
				}
			}
			foreach (MonoBehaviour mb in list)
				if (mb.m_Awoken)
					Message.Send(mb, "OnDestroy", null);
			Transform parent = go.transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove(go.transform);
			go.transform.m_Parent = null;
			MarkDestroyed(go);
			s_ObjectsDirty = true;
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
				c.m_Destroyed = true;
			foreach (Transform child in go.transform.m_Children)
				MarkDestroyed(child.m_GameObject);
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_Dying)
				return;
			c.m_Dying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.StopAll(mb);
				if (mb.m_OnEnableCalled)
				{
					mb.m_OnEnableCalled = false;
					Message.Send(mb, "OnDisable", null);
				}
				if (mb.m_Awoken)
					Message.Send(mb, "OnDestroy", null);
			}
			c.m_Destroyed = true;
		}

		// Scene change: every root that is not kept goes now.
		internal static void DestroyScene()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.IsAsset && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			s_DestroyQueue.RemoveAll(o => o.m_Destroyed);
			CompactObjects();
		}

		// ---- coroutines (owned by the behaviour that starts them) ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(owner, routine);
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			Coroutines.Stop(owner, co, routine);
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			Coroutines.StopAll(owner);
		}
	}

	// Unity's messages: methods found by name on the component's type, private ones included, the most
	// derived declaration, called once.
	internal static class Message
	{
		private static readonly Dictionary<string, MethodInfo> s_Cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + argCount;
			MethodInfo found;
			if (s_Cache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			s_Cache[key] = found;
			return found;
		}

		internal static Action MakeCall(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null)
				return null;
			if (m.ReturnType == typeof(void))
				return (Action)m.CreateDelegate(typeof(Action), mb);
			// A non-void Update or LateUpdate is invoked here and its result is dropped. For an
			// IEnumerator method this means its body never runs, and nothing is logged. Unity
			// instead reports that Update cannot be a coroutine.
			return () => m.Invoke(mb, null);
		}

		// Calls the message if the component has it; exceptions are reported and swallowed as Unity does.
		internal static object Send(object c, string name, object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args == null ? 0 : args.Length);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
				return null;
			}
		}

		// Sends the message to every MonoBehaviour on the object.
		internal static void SendToObject(GameObject go, string name, object[] args)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed)
					Send(c, name, args);
		}
	}
}
