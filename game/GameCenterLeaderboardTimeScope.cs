/// <summary>
/// Game center leaderboard time scope.
/// </summary>
public enum GameCenterLeaderboardTimeScope {
	/// <summary>
	/// Todays high scores
	/// </summary>
	Today,
	
	/// <summary>
	/// This week's high scores
	/// </summary>
	Week,
	
	/// <summary>
	/// All time high scores
	/// </summary>
	AllTime	
}
