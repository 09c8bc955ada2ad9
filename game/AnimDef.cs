using UnityEngine;

[System.Serializable]
public class AnimDef
{
	/// <summary>
	/// Animation frame rate
	/// </summary>
	public float FPS;
	
	/// <summary>
	/// How many times should current Animation looping
	/// </summary>
	public int PlayCount;
		
	/// <summary>
	/// Determine wheter current Animation should play with PingPong style or not
	/// </summary>
	public bool PingPong;
	
	/// <summary>
	/// Determine wheter current Animation should modify Coord1 property or manualCoord
	/// </summary>
	public bool DoCoord1;
	
	/// <summary>
	/// Easing of current Animation for Flow value
	/// </summary>
	public EaseMode PlayEase;
	
	/// <summary>
	/// Determine animation action after ends
	/// </summary>
	public AnimationEndAct EndAction;
	
	/// <summary>
	/// Which frame should be displayed when animation set is playing
	/// </summary>
	public int DefaultFrame;
}
