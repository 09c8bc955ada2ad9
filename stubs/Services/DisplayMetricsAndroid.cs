// Stands in for DisplayMetricsAndroid, the outside helper that reads Android's DisplayMetrics
// (Camera2D.GetAndroidDeviceScreenSize). The device's screen size comes from the engine's Screen.
using UnityEngine;

public class DisplayMetricsAndroid
{
	public static int WidthPixels {
		get { return Screen.width; }
	}
	
	public static int HeightPixels {
		get { return Screen.height; }
	}
}
