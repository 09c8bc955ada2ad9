/// <summary>
/// Two screen orientations, with Landscape first and so the zero default.
/// </summary>
public enum iPhoneOrientationGalvelio{
	Landscape,
	Portrait
}
