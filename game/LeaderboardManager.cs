using UnityEngine;

/// <summary>
/// Sends a value to the platform's leaderboard service: Game Center on iPhone, Swarm on Android,
/// as the leaderboard button of the main menu chooses between them.
/// </summary>
public class LeaderboardManager : MonoBehaviour {
	
	private static LeaderboardManager refrence = null;
	
	public static LeaderboardManager main
	{
		get{return refrence;}
	}
	
	void Awake()
	{
		refrence = this;
	}
	
	public void ReportElement(LeaderboardIDMap id, long value)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(GameCenterBinding.isPlayerAuthenticated())
			{
				GameCenterBinding.reportScore(value, id.ToString());
			}
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			if(Swarm.main.isLoggedIn())
			{
				Swarm.main.SubmitScore((int)id, value);
			}
		}
	}
}
