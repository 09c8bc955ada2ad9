using UnityEngine;

/// <summary>
/// The game's leaderboards; each value is the board's id on the leaderboard service.
/// </summary>
public enum LeaderboardIDMap {
	ClassicScore = 1,
	ClassicBridges,
	ClassicEnemy,
	FantasyScore,
	FantasyBridges,
	FantasyEnemy
};
