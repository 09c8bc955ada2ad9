/// <summary>
/// Mobclix ad banner size for Device/type
/// </summary>
public enum MobclixAdBannerSize {
	/// <summary>
	/// Values are explicit and not in declaration order; the numbers alone identify each size.
	/// </summary>
	iPad_728x90 = 1,
	iPad_468x60 = 2,
	iPad_120x600 = 4,
	iPad_300x250 = 3,
	
	iPhone_320x50 = 6,
	iPhone_300x250 = 5,
	
	Droid_320x50 = 7,
	Droid_120x600 = 8,
	Droid_300x250 = 9
}
