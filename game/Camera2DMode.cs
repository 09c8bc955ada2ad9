/// <summary>
/// 2D camera mode, defines how Camera2D should look at the scene when the game is loaded. Affects Camera2D.dimension and Camera2D.position.x,y
/// </summary>
public enum Camera2DMode {
	/// <summary>
	/// Automatically fits the screen on all allowed devices. This provides that no stretching is happening while the game stage is
	/// fitted in the display (overflow always cut out). in this mode, Camera2D.Dimensions always want to be same as the current resultion
	/// there is not need to modify screen. In this mode you are always able to use Camera2D.LowerRight and Camera2D.UpperLeft to place
	/// your objects. All objects will be in the bounds automatically, As a result, everything is automatic an no modification will be
	/// required in other devices. 
	/// </summary>
	/// <remarks>
	/// On Android, this mode is same as Fixed1280x720 since we are dealing with a indefenite amount of various display resultions
	/// </remarks>
	Automatic,
	
	/// <summary>
	/// Base resultion device, everything will calculated for this device
	/// </summary>
	iPhone,
	
	/// <summary>
	/// In this mode, screen will be stretched from 1024x768 to 2048x1536 (Since everything is referd to 1024x1536 by default for iPhone support)
	/// </summary>
	iPad,
	
	Droid_1280x720,
	
	Droid_480x800,
	
	Droid_320x480,

	/// <summary>
	/// These values come from declaration order. Unity stores enum fields by number, so a mode
	/// inserted above shifts SmartFill and any saved choice.
	/// </summary>
	Droid_1280x800,

	/// <summary>
	/// Scaling camera dimensions to screen resolution, you might see the sharpness loss of the graphics
	/// </summary>
	SmartFill

}
