/// <summary>
/// Values come from declaration order, and Unity stores enum fields by number, so add new members
/// only at the end.
/// </summary>
public enum AnimationEndAct {
	/// <summary>
	/// Does nothing at termination time
	/// </summary>
	Nothing,

	/// <summary>
	/// Loads the default texture of the animation (i.e uvtable[0]), also stops the animation
	/// </summary>
	DefaultFrame,

	/// <summary>
	/// Loads the source texture of the animation (i.e texture specified at NSpriteBase.SourceTexture).
	/// </summary>
	StaticTexture,

	/// <summary>
	/// Keeps the last frame on the screen (i.e UV at index NAnimation.UVTable[Ubercount-1])
	/// </summary>
	LastFrame,
	
	/// <summary>
	/// Keeps the first frame on the screen (i.e UV at index NAnimation.UVTable[0])
	/// </summary>
	FirstFrame,	
	
	/// <summary>
	/// Destroy the owner gameobject.
	/// </summary>
	Destroy,
	
	/// <summary>
	/// Disables the owner gameobject.
	/// </summary>
	Disable,
	
	/// <summary>
	/// Disables the owner gameobject & its children.
	/// </summary>
	DisableResc
}
