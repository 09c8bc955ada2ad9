// Stands in for Swarm, the outside Android plug-in of the Swarm game service (dashboard,
// leaderboards, sign-in). Nothing in the scene makes it: main is made the first time it is asked
// for. It prints what it is asked to show and answers through OnSwarmEvent. No Swarm account can
// sign in here, so initSwarm turns Swarm on and shows its sign-in screen, and no one is ever
// logged in: a score sent then is not taken (SubmitFailed).
using UnityEngine;

public class Swarm
{
	public delegate void HandleSwarmEvent(SwarmEvent ev, string data);
	
	public event HandleSwarmEvent OnSwarmEvent;
	
	static Swarm refrence;
	
	bool enabled;
	
	public static Swarm main {
		get {
			if(refrence == null)
				refrence = new Swarm();
			return refrence;
		}
	}
	
	public void initSwarm()
	{
		enabled = true;
		UnityPlayer.Print("Swarm: sign-in screen shown");
	}
	
	public bool isEnabled()
	{
		return enabled;
	}
	
	public bool isLoggedIn()
	{
		return false;
	}
	
	public void ShowDashboard()
	{
		UnityPlayer.Print("Swarm: dashboard shown");
	}
	
	public void ShowLeaderboards()
	{
		UnityPlayer.Print("Swarm: leaderboards shown");
	}
	
	/// <summary>
	/// Sends a score to the Swarm leaderboard with this id. With no one logged in it is not taken:
	/// OnSwarmEvent gets SubmitFailed, with "leaderboard:score" as data.
	/// </summary>
	public void SubmitScore(int leaderboardId, long value)
	{
		UnityPlayer.Print("Swarm: score " + value + " for leaderboard " + leaderboardId + " not sent (not logged in)");
		if(OnSwarmEvent != null)
			OnSwarmEvent(SwarmEvent.SubmitFailed, leaderboardId + ":" + value);
	}
}
