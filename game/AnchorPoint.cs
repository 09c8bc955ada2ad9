/// <summary>
/// Anchor point for the positioning of the object based on the current screen
/// </summary>
public enum AnchorPoint {
	/// <summary>
	/// Every value is set explicitly, so moving members keeps their numbers.
	/// </summary>
	TopLeft = 12,
	TopCenter = 13,
	TopRight = 14,
	
	MiddleLeft = 21,
	MiddleCenter = 22,
	ModdleRight = 23,
	
	BottomLeft = 33,
	BottomCenter = 34,
	BottomRight = 35
}
