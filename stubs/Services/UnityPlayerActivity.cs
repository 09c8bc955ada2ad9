// Stands in for the Java classes com.unity3d.player.UnityPlayer and UnityPlayerActivity of the
// Android player. XcodeBridge reads UnityPlayer.currentActivity through
// AndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity") and hands it to
// galvelio.DroidBridge; the activity is a plain object here, nothing calls into it.

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static object currentActivity = new UnityPlayerActivity();
	}
	
	public class UnityPlayerActivity
	{
	}
}
