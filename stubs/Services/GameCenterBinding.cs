// Stands in for GameCenterBinding, the outside iOS Game Center plug-in. Game Center does not exist
// on this Android player: it is never available and no player is ever authenticated, and nothing
// shows on the device. Each call is only recorded in Asked, so tests can see what was asked.
using System.Collections.Generic;
using System.Globalization;

public class GameCenterBinding
{
	/// <summary>
	/// Every call in the order made, as "name(arguments)".
	/// </summary>
	public static List<string> Asked = new List<string>();
	
	public static bool isGameCenterAvailable()
	{
		Asked.Add("isGameCenterAvailable()");
		return false;
	}
	
	public static bool isPlayerAuthenticated()
	{
		Asked.Add("isPlayerAuthenticated()");
		return false;
	}
	
	public static void authenticateLocalPlayer()
	{
		Asked.Add("authenticateLocalPlayer()");
	}
	
	public static void reportAchievement(string achievementId, float percentComplete)
	{
		Asked.Add("reportAchievement(" + achievementId + ", " + percentComplete.ToString(CultureInfo.InvariantCulture) + ")");
	}
	
	public static void reportScore(long score, string leaderboardId)
	{
		Asked.Add("reportScore(" + score + ", " + leaderboardId + ")");
	}
	
	public static void resetAchievements()
	{
		Asked.Add("resetAchievements()");
	}
	
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Asked.Add("showLeaderboardWithTimeScope(" + timeScope + ")");
	}
	
	public static void showAchievements()
	{
		Asked.Add("showAchievements()");
	}
}
