// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are builders registered by the host
// (stand-in only). LoadScene destroys what is not kept with DontDestroyOnLoad, then runs the builder;
// Awake/OnEnable of what it creates wait until it returns and then run in creation order. A load asked
// for during a frame happens at the end of that frame, as in Unity; between frames, at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		private static readonly List<string> s_Pending = new List<string>();

		// Stand-in only: the code that creates a scene's root objects.
		public static void RegisterBuilder(string name, Action builder)
		{
			s_Builders[name] = builder;
		}

		public static void LoadScene(string sceneName)
		{
			if (EngineLoop.InStep)
				s_Pending.Add(sceneName);
			else
				Load(sceneName);
		}

		// After each frame: the loads asked for during it.
		internal static void ProcessPending()
		{
			while (s_Pending.Count > 0)
			{
				string next = s_Pending[0];
				s_Pending.RemoveAt(0);
				Load(next);
			}
		}

		private static void Load(string sceneName)
		{
			Action builder;
			if (sceneName == null || !s_Builders.TryGetValue(sceneName, out builder))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has no builder (SceneManager.RegisterBuilder)");
				return;
			}
			EngineLoop.DestroyScene();
			EngineLoop.BeginDefer();
			try
			{
				builder();
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
			}
			finally
			{
				EngineLoop.EndDefer();
			}
		}

		internal static void ResetAll()
		{
			s_Pending.Clear();
		}
	}
}
