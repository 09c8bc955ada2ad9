/// <summary>
/// Mobclix banner view events.
/// </summary>
public enum MobclixBannerEvent {
	/// <summary>
	/// Mobclix event on loaded
	/// </summary>
	MobclixEventAdLoaded = 1,

	/// <summary>
	/// Mobclix event on failed loading
	/// </summary>
	MobclixEventAdLoadFailed = 2,
	
	/// <summary>
	/// Mobclix event initiate touch
	/// </summary>
	MobclixEventAdTouched = 3,
	
	/// <summary>
	/// Mobclix event end touch
	/// </summary>
	MobclixEventAdTouchEnd = 4,
	
	/// <summary>
	/// Full screen ad loaded
	/// </summary>
	MobclixEventFullScreenAdFinishLoading = 5,	

	/// <summary>
	/// Full screen ad being shown
	/// </summary>
	MobclixEventFullScreenAdWillPresent = 6,
	
	/// <summary>
	/// Full screen ad dismissed
	/// </summary>
	MobclixEventFullScreenAdDidDismiss = 7
}
