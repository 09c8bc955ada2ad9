/// <summary>
/// Values follow declaration order, so any stored choice depends on members staying in place.
/// </summary>
public enum DeviceScreenSimulation {
	/// <summary>
	/// Simulate iPhone 1024x768
	/// </summary>
	iPhone,
	
	/// <summary>
	///  Simulate iPad 2048x1536
	/// </summary>
	iPad,
	
	/// <summary>
	/// Simulate Droid 1280x720
	/// </summary>
	Droid_1280x720,
	
	/// <summary>
	/// Simulate Droid 480x800
	/// </summary>
	Droid_480x800,
	
	/// <summary>
	/// Simulate Droid 320x480
	/// </summary>
	Droid_320x480,
	
	/// <summary>
	/// Simulate Droid 1280x800
	/// </summary>
	Droid_1280x800,
	
	/// <summary>
	/// Simulate Droid 1024x600
	/// </summary>
	Droid_1024x600,
	
	/// <summary>
	/// Simulate Droid 480x854
	/// </summary>
	Droid_480_854
}
