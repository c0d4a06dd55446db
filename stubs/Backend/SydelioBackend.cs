// Stand-in for the in-house backend client (SydelioBackend over the game server): no network.
// Login is by this device's id, and objects are saved and read back per key in the local file
// Backend.json, kept in the same folder as PlayerPrefs (GAME_DATA_DIR, else the current folder).
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Sydelio.Common
{
	public enum ReadPermission
	{
		PublicRead = 2,
	}

	public enum WritePermession
	{
		OwnerWrite = 1,
	}

	public class SydelioBackend
	{
		private const string FileName = "Backend.json";
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };
		private static SydelioBackend _instance;

		private bool _isConnected;
		private string _userId;

		public static SydelioBackend getInstance()
		{
			if (_instance == null)
			{
				_instance = new SydelioBackend();
			}
			return _instance;
		}

		public void Connect()
		{
			_isConnected = true;
			Debug.Log("[Backend] connected to " + FilePath);
		}

		public Task LoginWithDeviceUID()
		{
			if (!_isConnected)
			{
				return Task.FromException(new InvalidOperationException("Backend: not connected"));
			}

			_userId = Environment.MachineName;
			var users = UsersOf(ReadFile());
			Debug.Log("[Backend] login with device " + _userId + (users[_userId] == null ? " (new account)" : string.Empty));
			return Task.CompletedTask;
		}

		public Task SetPrefObject<T>(string key, T value, ReadPermission read, WritePermession write)
		{
			var root = ReadFile();
			var users = UsersOf(root);
			var objects = users[_userId] as JsonObject;
			if (objects == null)
			{
				objects = new JsonObject();
				users[_userId] = objects;
			}

			var stored = new JsonObject();
			stored["read"] = read.ToString();
			stored["write"] = write.ToString();
			stored["value"] = JsonSerializer.SerializeToNode(value, JsonOptions);
			objects[key] = stored;

			File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
			Debug.Log("[Backend] saved " + key);
			return Task.CompletedTask;
		}

		public Task<T> GetPrefObject<T>(string key)
		{
			var objects = UsersOf(ReadFile())[_userId] as JsonObject;
			var stored = objects == null ? null : objects[key] as JsonObject;
			if (stored == null)
			{
				Debug.Log("[Backend] nothing saved under " + key);
				return Task.FromResult(default(T));
			}

			Debug.Log("[Backend] loaded " + key);
			return Task.FromResult(stored["value"].Deserialize<T>(JsonOptions));
		}

		private static string FilePath
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(folder))
				{
					folder = Directory.GetCurrentDirectory();
				}
				return Path.Combine(folder, FileName);
			}
		}

		private static JsonObject ReadFile()
		{
			string path = FilePath;
			if (!File.Exists(path))
			{
				return new JsonObject();
			}
			return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject();
		}

		private static JsonObject UsersOf(JsonObject root)
		{
			var users = root["users"] as JsonObject;
			if (users == null)
			{
				users = new JsonObject();
				root["users"] = users;
			}
			return users;
		}
	}
}
