// Stands in for Swarm, the outside Android plug-in of the Swarm game service (dashboard,
// leaderboards, sign-in). Nothing in the scene makes it: main is made, on an object of its own,
// the first time it is asked for. It prints what it is asked to show and answers through
// OnSwarmEvent. initSwarm turns Swarm on and signs the device's player in as a guest (LoggedIn); a
// score sent then (LeaderboardManager asks isLoggedIn first) is taken (SubmitSuccess). Nothing
// leaves this machine.
using UnityEngine;

public class Swarm : MonoBehaviour
{
	public delegate void HandleSwarmEvent(SwarmEvent ev, string data);
	
	public event HandleSwarmEvent OnSwarmEvent;
	
	static Swarm refrence;
	
	bool swarmEnabled;
	bool loggedIn;
	
	public static Swarm main {
		get {
			// Kept on an object of its own, as the plug-in does, so a new scene gets a new one.
			if(refrence == null)
				refrence = new GameObject("Swarm").AddComponent(typeof(Swarm)) as Swarm;
			return refrence;
		}
	}
	
	public void initSwarm()
	{
		swarmEnabled = true;
		loggedIn = true;
		UnityPlayer.Print("Swarm: signed in as guest");
		if(OnSwarmEvent != null)
			OnSwarmEvent(SwarmEvent.LoggedIn, "guest");
	}
	
	public bool isEnabled()
	{
		return swarmEnabled;
	}
	
	public bool isLoggedIn()
	{
		return loggedIn;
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
	/// Sends a score to the Swarm leaderboard with this id: OnSwarmEvent gets SubmitSuccess, with
	/// "leaderboard:score" as data.
	/// </summary>
	public void SubmitScore(int leaderboardId, long value)
	{
		UnityPlayer.Print("Swarm: score " + value + " for leaderboard " + leaderboardId + " sent");
		if(OnSwarmEvent != null)
			OnSwarmEvent(SwarmEvent.SubmitSuccess, leaderboardId + ":" + value);
	}
}
