// Stand-in for UnityEngine.Resources: assets are JSON files under <output>/Resources/<path>.json.
// A ScriptableObject file is read with JsonUtility's rules (its type may be named by "$type"); a prefab
// file ({"name","tag","layer","active","components":[{"type","fields"}],"children":[...]}) becomes a
// GameObject outside the scene ("$ref": "Child/Path" points inside it); a Sprite, AudioClip and the like
// is a blank. Loaded assets are kept, so the same path gives the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = LoadAsset(path, systemTypeInstance, true);
			if (asset == null)
				return null;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return go.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		// Every file of that folder, in ordinal order of the file names.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, path.Replace('\\', '/'));
			if (!Directory.Exists(dir))
			{
				Object single = Load(path, systemTypeInstance);
				if (single != null)
					list.Add(single);
				return list.ToArray();
			}
			List<string> names = new List<string>();
			foreach (string file in Directory.GetFiles(dir, "*.json"))
				names.Add(Path.GetFileNameWithoutExtension(file));
			names.Sort(StringComparer.Ordinal);
			foreach (string n in names)
			{
				Object o = LoadAsset(path.TrimEnd('/') + "/" + n, systemTypeInstance, false);
				if (o == null)
					continue;
				GameObject go = o as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
					o = go.GetComponent(systemTypeInstance);
				if (o != null && systemTypeInstance.IsInstanceOfType(o))
					list.Add(o);
			}
			return list.ToArray();
		}

		internal static void ClearCache()
		{
			s_Cache.Clear();
		}

		// A path in a data file's field: the asset it names (a blank for art and sound).
		internal static Object LoadForField(string path, Type fieldType)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			return Load(path, fieldType);
		}

		private static bool IsBlankType(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject)
				&& !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
		}

		private static Object LoadAsset(string path, Type type, bool warn)
		{
			if (path == null)
				return null;
			path = path.Replace('\\', '/').Trim('/');
			Object cached;
			if (IsBlankType(type))
			{
				string blankKey = "blank:" + type.FullName + ":" + path;
				if (!s_Cache.TryGetValue(blankKey, out cached) || !cached)
				{
					int slash = path.LastIndexOf('/');
					cached = SerialRules.BlankAsset(type, slash < 0 ? path : path.Substring(slash + 1));
					s_Cache[blankKey] = cached;
				}
				return cached;
			}
			if (s_Cache.TryGetValue(path, out cached) && cached)
				return cached;
			string file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file))
			{
				if (warn)
					Debug.LogWarning("Resources.Load: no asset at Resources/" + path + ".json");
				return null;
			}
			Object asset;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				JsonElement root = doc.RootElement;
				if (root.ValueKind != JsonValueKind.Object)
					return null;
				bool prefab = root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _)
					|| type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
				int slash = path.LastIndexOf('/');
				string fileName = slash < 0 ? path : path.Substring(slash + 1);
				if (prefab)
					asset = PrefabReader.Read(root, fileName);
				else
					asset = ReadScriptable(root, type, fileName);
			}
			if (asset != null)
				s_Cache[path] = asset;
			return asset;
		}

		private static Object ReadScriptable(JsonElement root, Type type, string name)
		{
			Type actual = type;
			JsonElement typeName;
			if (root.TryGetProperty("$type", out typeName) && typeName.ValueKind == JsonValueKind.String)
			{
				Type named = SerialRules.FindType(typeName.GetString());
				if (named != null && (type.IsAssignableFrom(named) || type == typeof(Object)))
					actual = named;
			}
			ScriptableObject so = ScriptableObject.CreateBare(actual);
			if (so == null)
			{
				Debug.LogWarning("Resources.Load: " + name + " names no ScriptableObject type (" + actual.Name + ")");
				return null;
			}
			JsonIO.ReadInto(so, root, null);
			so.name = name;
			so.SendCreated();
			return so;
		}
	}

	// Builds a prefab asset from its file: objects and components first, then the fields (so "$ref"
	// finds any object of the prefab), then placeholders for what the file left unset.
	internal sealed class PrefabReader : JsonIO.IRefContext
	{
		private GameObject m_Root;
		private readonly List<KeyValuePair<Component, JsonElement>> m_Fields = new List<KeyValuePair<Component, JsonElement>>();
		private readonly List<Component> m_Created = new List<Component>();

		internal static GameObject Read(JsonElement root, string fileName)
		{
			PrefabReader reader = new PrefabReader();
			GameObject go = new GameObject(fileName, true);
			reader.m_Root = go;
			reader.Build(go, root);
			foreach (KeyValuePair<Component, JsonElement> entry in reader.m_Fields)
			{
				foreach (JsonProperty p in entry.Value.EnumerateObject())
					if (!JsonIO.SetMember(entry.Key, p.Name, p.Value, reader))
						Debug.LogWarning("Prefab " + fileName + ": " + entry.Key.GetType().Name + " has no field " + p.Name);
			}
			foreach (Component c in reader.m_Created)
				Placeholders.Fill(c);
			return go;
		}

		private void Build(GameObject go, JsonElement e)
		{
			JsonElement v;
			if (e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String)
				go.name = v.GetString();
			if (e.TryGetProperty("tag", out v) && v.ValueKind == JsonValueKind.String)
				go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v) && v.ValueKind == JsonValueKind.Number)
				go.layer = v.GetInt32();
			if (e.TryGetProperty("active", out v) && v.ValueKind == JsonValueKind.False)
				go.m_ActiveSelf = false;
			if (e.TryGetProperty("components", out v) && v.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					JsonElement tn;
					if (!ce.TryGetProperty("type", out tn) || tn.ValueKind != JsonValueKind.String)
						continue;
					Type t = SerialRules.FindType(tn.GetString());
					if (t == null || !typeof(Component).IsAssignableFrom(t))
					{
						Debug.LogWarning("Prefab " + m_Root.name + ": unknown component type " + tn.GetString());
						continue;
					}
					Component c;
					if (typeof(Transform).IsAssignableFrom(t))
						c = go.transform;
					else
					{
						c = EngineLoop.AddComponent(go, t, false);
						if (c == null)
							continue;
						m_Created.Add(c);
					}
					JsonElement enabled;
					if (ce.TryGetProperty("enabled", out enabled) && enabled.ValueKind == JsonValueKind.False && c is Behaviour)
						((Behaviour)c).m_Enabled = false;
					JsonElement fields;
					if (ce.TryGetProperty("fields", out fields) && fields.ValueKind == JsonValueKind.Object)
						m_Fields.Add(new KeyValuePair<Component, JsonElement>(c, fields));
				}
			}
			if (e.TryGetProperty("children", out v) && v.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement child in v.EnumerateArray())
				{
					GameObject cgo = new GameObject("GameObject");
					cgo.transform.SetParent(go.transform, false);
					Build(cgo, child);
				}
			}
		}

		public Object Resolve(string path, Type type)
		{
			Transform t = string.IsNullOrEmpty(path) || path == "." ? m_Root.transform : m_Root.transform.Find(path);
			if (t == null)
			{
				Debug.LogWarning("Prefab " + m_Root.name + ": no object at $ref " + path);
				return null;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
				return t.gameObject;
			if (typeof(Component).IsAssignableFrom(type))
				return t.gameObject.GetComponent(type);
			return null;
		}
	}
}
