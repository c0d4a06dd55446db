// Runs the start (the program itself, as README starts it) with typed lines, as a player would, with its
// own folder of saved data, so that a second run is the same player coming back.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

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

	/// <summary>The value that the last `show WHAT` printed.</summary>
	public static string Value(string output, string what)
	{
		var line = output.Split('\n').Last(l => l.StartsWith(what + " = "));
		return line.Substring(what.Length + 3).TrimEnd('\r');
	}
}
