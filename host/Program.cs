// The start: builds the game's scene, as the engine's Android player would load it, and plays it
// from the commands typed on standard input (see README). An optional argument seeds Random.
// PlayerPrefs are kept in the file named by GAME_PREFS (default: game.prefs here).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Boot(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount, Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs");
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
	}

	/// <summary>Loads the scene and lets the device run its first second.</summary>
	public static void Boot(int seed, string prefsFile)
	{
		Commands.Reset();
		Scene.Load(seed, prefsFile);
		Commands.Wait(1f);
	}
}
