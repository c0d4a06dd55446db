// Runs the start (the program itself, as README starts it) with typed lines, as a player would, with its
// own folder of saved data, so that a second run is the same player coming back.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public sealed class GameRun
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

	public GameRun()
	{
		Directory.CreateDirectory(DataDir);
	}

	/// <summary>Starts the game, types the lines, then quits; gives back all it printed.</summary>
	public string Play(params string[] lines)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Program.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = DataDir,
		};
		start.Environment["GAME_DATA_DIR"] = DataDir;
		using (var process = Process.Start(start))
		{
			var error = process.StandardError.ReadToEndAsync();
			foreach (var line in lines.Concat(new[] { "quit" }))
				process.StandardInput.WriteLine(line);
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEnd();
			process.WaitForExit(120000);
			return output + error.Result;
		}
	}

	/// <summary>A saved object (the game saves PlayerInfo, Inventory and the like as JSON strings).</summary>
	public JsonObject Saved(string key)
	{
		return JsonNode.Parse((string)Prefs()["strings"][key] ?? "{}").AsObject();
	}

	/// <summary>Sets fields of a saved object between two sessions, as a player who got that far has them.</summary>
	public GameRun Seed(string key, string json)
	{
		var saved = Saved(key);
		foreach (var field in JsonNode.Parse(json.Replace('\'', '"')).AsObject().ToList())
			saved[field.Key] = field.Value.DeepClone();
		return SeedString(key, saved.ToJsonString());
	}

	/// <summary>Sets a saved string between two sessions.</summary>
	public GameRun SeedString(string key, string value)
	{
		var prefs = Prefs();
		prefs["strings"][key] = value;
		File.WriteAllText(PrefsFile, prefs.ToJsonString());
		return this;
	}

	string PrefsFile
	{
		get { return Path.Combine(DataDir, "PlayerPrefs.json"); }
	}

	JsonNode Prefs()
	{
		return File.Exists(PrefsFile) ? JsonNode.Parse(File.ReadAllText(PrefsFile)) : new JsonObject { ["strings"] = new JsonObject() };
	}

	/// <summary>The value that the last `show WHAT` printed.</summary>
	public static string Value(string output, string what)
	{
		var line = output.Split('\n').Last(l => l.StartsWith(what + " = "));
		return line.Substring(what.Length + 3).TrimEnd('\r');
	}
}
