// Stand-in for UnityEngine.Debug (to standard output), Application (a desktop player, offline),
// RuntimePlatform, NetworkReachability, Screen, Input (set by the host), KeyCode and Camera (an
// orthographic camera; the scene gets one tagged MainCamera when it asks for Camera.main).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		// Offline, so the game shows its own prices.
		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.NotReachable; }
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int targetFrameRate { get; set; } = -1;

		// Stand-in only: Quit was called.
		public static bool IsQuitting
		{
			get { return EngineLoop.QuitRequested; }
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public static class Screen
	{
		// A 9:16 portrait phone screen.
		public static int width
		{
			get { return 1080; }
		}

		public static int height
		{
			get { return 1920; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	// Fed by the host (stand-in only setters): mouse position, buttons held, keys pressed.
	public static class Input
	{
		private static readonly HashSet<int> s_Buttons = new HashSet<int>();
		private static readonly Dictionary<int, int> s_ButtonDownFrame = new Dictionary<int, int>();
		private static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();

		// Settable: stand-in only.
		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button)
		{
			return s_Buttons.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			int f;
			return s_ButtonDownFrame.TryGetValue(button, out f) && f == CurrentOrNextFrame();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int f;
			return s_KeyDownFrame.TryGetValue(key, out f) && f == CurrentOrNextFrame();
		}

		// Stand-in only: press or release a mouse button; GetMouseButtonDown answers true during the
		// frame that follows a press.
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed == s_Buttons.Contains(button))
				return;
			if (pressed)
			{
				s_Buttons.Add(button);
				s_ButtonDownFrame[button] = CurrentOrNextFrame() + (EngineLoop.InStep ? 1 : 0);
			}
			else
				s_Buttons.Remove(button);
		}

		// Stand-in only: a key press; GetKeyDown answers true during the frame that follows.
		public static void PressKey(KeyCode key)
		{
			s_KeyDownFrame[key] = CurrentOrNextFrame() + (EngineLoop.InStep ? 1 : 0);
		}

		// Inside a frame, that frame; between frames, the frame about to run.
		private static int CurrentOrNextFrame()
		{
			return EngineLoop.InStep ? Time.frameCount : Time.frameCount + 1;
		}

		internal static void ResetAll()
		{
			mousePosition = new Vector3(0f, 0f, 0f);
			s_Buttons.Clear();
			s_ButtonDownFrame.Clear();
			s_KeyDownFrame.Clear();
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// Orthographic: the screen spans 2 × orthographicSize world units in height around the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 center = transform.position;
			return new Vector3(center.x + (position.x - Screen.width / 2f) * unit,
				center.y + (position.y - Screen.height / 2f) * unit, center.z + position.z);
		}

		// The enabled camera tagged MainCamera (else any camera); a scene without one gets one.
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Object o in EngineLoop.FindObjects(typeof(Camera), true))
				{
					Camera cam = (Camera)o;
					if (cam.CompareTag("MainCamera"))
						return cam;
					if (any == null)
						any = cam;
				}
				if (any != null)
					return any;
				GameObject go = new GameObject("Main Camera");
				go.tag = "MainCamera";
				go.transform.position = new Vector3(0f, 0f, -10f);
				return go.AddComponent<Camera>();
			}
		}
	}
}
