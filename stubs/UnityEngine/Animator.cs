// Stand-in for UnityEngine.Animator: the clips are data. Resources/AnimatorStates.json lists, for a
// controller (a MonoBehaviour type or base type on the animator's object, else on a parent), each
// state's length and the methods its clip calls at the end. Play runs the state on the frame clock
// (unscaled, so UI animations finish while the game is paused; while the object is switched off the
// state waits, as a page's animator plays when the page is shown), then calls those methods by name on
// the components of the object that has the controller's type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private sealed class StateInfo
		{
			public string Controller;
			public string State;
			public float Length;
			public List<string> Calls = new List<string>();
		}

		private static List<StateInfo> s_States;
		private static readonly List<Animator> s_Playing = new List<Animator>();

		private StateInfo m_Current;
		private GameObject m_Target;
		private float m_Elapsed;
		private bool m_Running;

		public float speed { get; set; } = 1f;

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			GameObject target;
			StateInfo info = FindState(stateName, out target);
			if (info == null)
			{
				Debug.LogWarning("Animator.Play: no state '" + stateName + "' for " + name + " in AnimatorStates.json");
				return;
			}
			m_Current = info;
			m_Target = target;
			m_Elapsed = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime * info.Length;
			m_Running = true;
			if (!s_Playing.Contains(this))
				s_Playing.Add(this);
		}

		private StateInfo FindState(string stateName, out GameObject target)
		{
			target = null;
			List<StateInfo> states = States();
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (Component c in t.gameObject.m_Components)
				{
					if (!(c is MonoBehaviour) || c.m_Destroyed)
						continue;
					for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
						foreach (StateInfo s in states)
							if (s.State == stateName && (s.Controller == type.Name || s.Controller == type.FullName))
							{
								target = t.gameObject;
								return s;
							}
				}
			}
			return null;
		}

		// Once per frame, after Update.
		internal static void TickAll()
		{
			if (s_Playing.Count == 0)
				return;
			foreach (Animator a in s_Playing.ToArray())
			{
				if (!a.m_Running)
					continue;
				if (a.m_Destroyed)
				{
					a.m_Running = false;
					continue;
				}
				if (!a.isActiveAndEnabled)
					continue;
				a.m_Elapsed += Time.unscaledDeltaTime * a.speed;
				if (a.m_Elapsed + 1e-5f < a.m_Current.Length)
					continue;
				a.m_Running = false;
				GameObject target = a.m_Target;
				if (target == null)
					continue;
				foreach (string call in a.m_Current.Calls)
					Message.SendToObject(target, call, null);
			}
			s_Playing.RemoveAll(a => !a.m_Running);
		}

		internal static void ResetAll()
		{
			s_Playing.Clear();
			s_States = null;
		}

		private static List<StateInfo> States()
		{
			if (s_States != null)
				return s_States;
			s_States = new List<StateInfo>();
			string file = Path.Combine(Resources.Root, "AnimatorStates.json");
			if (!File.Exists(file))
			{
				Debug.LogWarning("Animator: no Resources/AnimatorStates.json");
				return s_States;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				JsonElement list;
				if (!doc.RootElement.TryGetProperty("states", out list) || list.ValueKind != JsonValueKind.Array)
					return s_States;
				foreach (JsonElement e in list.EnumerateArray())
				{
					StateInfo s = new StateInfo();
					JsonElement v;
					if (e.TryGetProperty("controller", out v))
						s.Controller = v.GetString();
					if (e.TryGetProperty("state", out v))
						s.State = v.GetString();
					if (e.TryGetProperty("length", out v) && v.ValueKind == JsonValueKind.Number)
						s.Length = v.GetSingle();
					if (e.TryGetProperty("calls", out v) && v.ValueKind == JsonValueKind.Array)
						foreach (JsonElement c in v.EnumerateArray())
							s.Calls.Add(c.GetString());
					s_States.Add(s);
				}
			}
			return s_States;
		}
	}
}
