/// <summary>
/// Animator event.
/// Events which are triggered by ActionSetting, and will be caught by GOAnimator and NAnimator
/// </summary>
public enum AnimatorEvent {
	/// <summary>
	/// When animation starts (specially when the animation is called to start)
	/// </summary>
	StartPlay,

	/// <summary>
	/// When the animation plays for the last time and stops, if set to stop the animator
	/// If ActionSetting.PlayCount != 0, this event will be called multiple times (if not Looping)
	/// </summary>
	EndPlay,
	
	/// <summary>
	/// In case the animation is looping
	/// </summary>
	EndLoop
}
