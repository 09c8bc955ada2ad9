// The start: builds the game's scene, as the engine's Android player would load it, and plays it
// from the commands typed on standard input (see README). An optional argument seeds Random.
// PlayerPrefs are kept in the file named by GAME_PREFS (default: game.prefs here).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount;
		Scene.Load(seed, Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs");
		Commands.Wait(1f);
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
	}
}
