// Stands in for FacebookAgent, the outside plug-in that posts to the player's Facebook wall.
// Nothing in the scene makes it: main is made the first time it is asked for. Publish prints the
// post and answers PublishSuccess through the caller's handler; a test that sets PublishFails makes
// it answer PublishFailed instead, with LastError saying why.
using UnityEngine;

public class FacebookAgent : MonoBehaviour
{
	public delegate void HandleFacebookEvent(FacebookAgentEvent ev);
	
	/// <summary>
	/// Set by a test to make every post fail. The start never sets it.
	/// </summary>
	public static bool PublishFails = false;
	
	static FacebookAgent refrence;
	
	string lastError = string.Empty;
	
	public static FacebookAgent main {
		get {
			// Kept on an object of its own, as the plug-in does, so a new scene gets a new one.
			if(refrence == null)
				refrence = new GameObject("FacebookAgent").AddComponent(typeof(FacebookAgent)) as FacebookAgent;
			return refrence;
		}
	}
	
	public string LastError {
		get { return lastError; }
	}
	
	public void Publish(string name, string link, string caption, string description, string picture, string source, string actionName, string actionLink, string message, HandleFacebookEvent handler)
	{
		UnityPlayer.Print("Facebook post: " + name + " (" + link + ")");
		UnityPlayer.Print("  " + caption);
		foreach(string line in description.TrimEnd('\n').Split('\n'))
			UnityPlayer.Print("  " + line);
		UnityPlayer.Print("  picture " + picture + ", source " + source + ", action \"" + actionName + "\" " + actionLink + (string.IsNullOrEmpty(message) ? "" : ", message " + message));
		
		if(PublishFails) {
			lastError = "The post could not be published.";
			UnityPlayer.Print("Facebook post failed: " + lastError);
			if(handler != null)
				handler(FacebookAgentEvent.PublishFailed);
			return;
		}
		
		UnityPlayer.Print("Facebook post published");
		if(handler != null)
			handler(FacebookAgentEvent.PublishSuccess);
	}
}
