// Stand-in for UnityEngine.PlayerPrefs: typed keys kept in PlayerPrefs.json in the folder named by the
// environment variable GAME_DATA_DIR (default: the working folder); read again when that variable
// changes, written on each Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();
		private static readonly Dictionary<string, float> s_Floats = new Dictionary<string, float>();
		private static readonly Dictionary<string, string> s_Strings = new Dictionary<string, string>();
		private static string s_LoadedDir;

		internal static string DataDir()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			return string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir;
		}

		private static string FilePath(string dir)
		{
			return Path.Combine(dir, "PlayerPrefs.json");
		}

		private static void Ensure()
		{
			string dir = DataDir();
			if (s_LoadedDir == dir)
				return;
			s_LoadedDir = dir;
			s_Ints.Clear();
			s_Floats.Clear();
			s_Strings.Clear();
			string file = FilePath(dir);
			if (!File.Exists(file))
				return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				{
					JsonElement root = doc.RootElement;
					JsonElement part;
					if (root.TryGetProperty("ints", out part))
						foreach (JsonProperty p in part.EnumerateObject())
							s_Ints[p.Name] = p.Value.GetInt32();
					if (root.TryGetProperty("floats", out part))
						foreach (JsonProperty p in part.EnumerateObject())
							s_Floats[p.Name] = p.Value.GetSingle();
					if (root.TryGetProperty("strings", out part))
						foreach (JsonProperty p in part.EnumerateObject())
							s_Strings[p.Name] = p.Value.GetString();
				}
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: cannot read " + file + ": " + e.Message);
			}
		}

		private static void Write()
		{
			string dir = s_LoadedDir;
			try
			{
				Directory.CreateDirectory(dir);
				JsonWriterOptions options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (MemoryStream ms = new MemoryStream())
				{
					using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
					{
						w.WriteStartObject();
						w.WriteStartObject("ints");
						foreach (KeyValuePair<string, int> kv in s_Ints)
							w.WriteNumber(kv.Key, kv.Value);
						w.WriteEndObject();
						w.WriteStartObject("floats");
						foreach (KeyValuePair<string, float> kv in s_Floats)
							w.WriteNumber(kv.Key, kv.Value);
						w.WriteEndObject();
						w.WriteStartObject("strings");
						foreach (KeyValuePair<string, string> kv in s_Strings)
							w.WriteString(kv.Key, kv.Value);
						w.WriteEndObject();
						w.WriteEndObject();
					}
					string file = FilePath(dir);
					string tmp = file + ".tmp";
					File.WriteAllBytes(tmp, ms.ToArray());
					File.Move(tmp, file, true);
				}
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: cannot write " + FilePath(dir) + ": " + e.Message);
			}
		}

		// Drops what was read, so the next call reads the file again (EngineLoop.Reset).
		internal static void Reload()
		{
			s_LoadedDir = null;
		}

		private static void Remove(string key)
		{
			s_Ints.Remove(key);
			s_Floats.Remove(key);
			s_Strings.Remove(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			Ensure();
			int v;
			return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Ensure();
			Remove(key);
			s_Ints[key] = value;
			// Each Set writes the whole file at once, whereas Unity keeps changes in memory until
			// Save is called or the application quits.
			Write();
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			Ensure();
			float v;
			return s_Floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Ensure();
			Remove(key);
			s_Floats[key] = value;
			Write();
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			Ensure();
			string v;
			return s_Strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Ensure();
			Remove(key);
			s_Strings[key] = value ?? "";
			Write();
		}

		public static void Save()
		{
			Ensure();
			Write();
		}
	}
}
