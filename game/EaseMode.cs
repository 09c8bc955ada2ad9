/// <summary>
/// Ease mode. Affects ActionSetting.ease_flow()
/// </summary>
public enum EaseMode {
	/// <summary>
	/// Easing follows line
	/// </summary>
	Linear,
	
	/// <summary>
	/// Cubic In ease
	/// </summary>
	CubicIn,
	
	/// <summary>
	/// Cubic Out ease
	/// </summary>
	CubicOut,
	
	/// <summary>
	/// Cubic In/Out ease
	/// </summary>
	CubicInOut,
}
