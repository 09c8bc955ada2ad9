/// <summary>
/// Checked by GOAnimator once PlayCount is reached; Nothing leaves the object active.
/// </summary>
public enum AnimatorEndAct {
	/// <summary>
	/// Does nothing when motion comes to end
	/// </summary>
	Nothing,

	/// <summary>
	/// At the end of the motion, disables the owner gameobject
	/// </summary>
	DisableGameObject,
	
	/// <summary>
	/// At the end of the motion, disables the owner gameobject & all its children recursively
	/// </summary>
	DisableGOResc,
}
