using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>Starts the game as `dotnet run --project host` does and types commands into it.</summary>
public static class Play
{
	public static string Prefs;

	/// <summary>Boots the start's scene; a new PlayerPrefs file unless keepPrefs (a second run).</summary>
	public static void Start(bool keepPrefs = false, int seed = 1)
	{
		if (!keepPrefs || Prefs == null) Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		Program.Boot(seed, Prefs);
	}

	/// <summary>Runs the commands (one a line) and returns what was printed meanwhile.</summary>
	public static List<string> Do(string commands)
	{
		int from = UnityPlayer.Printed.Count;
		foreach (string line in commands.Split('\n')) Commands.Run(line);
		return UnityPlayer.Printed.GetRange(from, UnityPlayer.Printed.Count - from);
	}

	/// <summary>A saved classic game, as an earlier run leaves it (Load, 141, continues it).</summary>
	public static void Saved(int level, int score, int life)
	{
		PlayerPrefs.SetInt(Plain.PPLevel, level);
		PlayerPrefs.SetInt(Plain.PPScore, score);
		PlayerPrefs.SetInt(Plain.PPLife, life);
	}

	/// <summary>The printed line that contains part, or null.</summary>
	public static string Line(List<string> printed, string part)
	{
		return printed.Find(l => l.Contains(part));
	}
}
