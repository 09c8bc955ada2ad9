/*
 * Keeps the screen orientation in step with how the device is held, raises
 * OnDeviceOrientationChanged when it switches, and returns accelerometer readings corrected by a
 * saved calibration offset. Awake publishes the instance through a static reference read by main
 * and getSingleton, and loads the offset from PlayerPrefs. FixedUpdate runs RotateUnityScreen on
 * every physics step when UnityRotate is set, and always runs it once on the first step.
 * getAcceleration subtracts the offset and remaps the axes to the current Screen.orientation.
 * Calibrate changes the offset, and SaveCalibration writes it to the keys that Awake reads.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour
{
    /// <summary>
    /// Chooses which pair of orientations RotateUnityScreen and FlipScreen switch between: the
    /// landscape pair when this equals Landscape, and the portrait pair for any other value.
    /// </summary>
    public iPhoneOrientationGalvelio Orientation;
    public delegate void HandleDeviceOrientationChanged();
    public event HandleDeviceOrientationChanged OnDeviceOrientationChanged;

    public bool iOSRotate;
    public bool UnityRotate; // check this box to have Unity rotate for iPhoneOrientationGalvelio
    public bool Simulation;
	
	
    /// <summary>
    /// Set in Awake, so it is null until some DeviceManager has awoken, and the last one to awake
    /// replaces any earlier one.
    /// </summary>
    private static DeviceManager _refrence = null ;
	public static DeviceManager main { get { return _refrence; } }
	public static DeviceManager getSingleton()
	{
		return _refrence;
	}
	
	// accelrometer support
	private Vector3 calibrate = Vector3.zero;
	/// <summary>
	/// Holds the last result of getAcceleration; the simulation branch assigns all three
	/// components, so no earlier reading leaks into the result.
	/// </summary>
	private Vector3 acc = Vector3.zero; 
	
	private bool firstFrame = true;
	private bool iPad = false;
    public bool iPadDevice { get { return iPad; } }
	
	void Awake()
	{
        iPad = false;
		_refrence = this;
        
        firstFrame = true;
		
		// usually something to load from preferences etc.
		calibrate = Vector3.zero;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so without a saved calibration the
		// offset stays zero.
		calibrate.x = PlayerPrefs.GetFloat("CaL_X");
		calibrate.y = PlayerPrefs.GetFloat("CaL_Y");
		calibrate.z = PlayerPrefs.GetFloat("CaL_Z");
	}
    private void FixedUpdate()
    {
        // This runs before the firstFrame check, so on the first step RotateUnityScreen can run
        // twice; the second call changes nothing because Screen.orientation already matches.
        if (UnityRotate == true)
        {
            RotateUnityScreen();
        }
        
        if(firstFrame)
        {
            firstFrame = false;
            RotateUnityScreen();
            // Fires even when no rotation happened, so subscribers always get one initial
            // notification.
            if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
        }
    }
    private void RotateUnityScreen()
    {
        if(Orientation==iPhoneOrientationGalvelio.Landscape)
        {
            // Check for Left/Right Rotation
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }
            if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }
        }else{
            // Check for flip
            if (Input.deviceOrientation == DeviceOrientation.Portrait && Screen.orientation != ScreenOrientation.Portrait)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
            {
                Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }            
        }
    }
    /// <summary>
    /// Switches to the other orientation of the pair whatever the device reports, and always raises
    /// the event. Any screen orientation other than LandscapeRight goes to LandscapeRight, e.g.
    /// Portrait while Orientation is Landscape.
    /// </summary>
    public void FlipScreen()
    {
        if (Orientation == iPhoneOrientationGalvelio.Landscape)
        {
            // Check for flip
            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }else{
                Screen.orientation = ScreenOrientation.LandscapeRight;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }
        }else{
            // Check for flip
            if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }else{
                Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                if (OnDeviceOrientationChanged != null) OnDeviceOrientationChanged();
            }            
        }        
    }
	public Vector3 getAcceleration()
	{
		// The sensor branch runs on iPhone or Android, and also on any other platform when
		// Simulation is false; the input axes are used only when Simulation is true off those
		// platforms.
		if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform== RuntimePlatform.Android || this.Simulation == false)
		{
			// The offset is subtracted before the remap, so it is in the device's raw axes.
			acc = Input.acceleration - calibrate;
			
			// Portrait and any other orientation pass through unchanged. Example: a corrected
			// reading of (0.2, -0.5, 0) in LandscapeLeft becomes (0.5, 0.2, 0).
			switch( Screen.orientation )
			{
			case ScreenOrientation.LandscapeLeft:
				acc = new Vector3( -acc.y, acc.x, acc.z );
				break;
			case ScreenOrientation.LandscapeRight:
				acc = new Vector3( acc.y, -acc.x, acc.z );
				break;
			case ScreenOrientation.PortraitUpsideDown:
				acc = new Vector3( -acc.x, -acc.y, acc.z );
				break;
			}
		}
		else
		{
			acc.y = Input.GetAxis("Vertical");
			acc.x = Input.GetAxis("Horizontal");
			acc.z = 0;
		}
		return acc;
	}
	
	/// <summary>
	/// Takes the current raw reading as the new zero point; it is not persisted until
	/// SaveCalibration is called.
	/// </summary>
	public void Calibrate( )
	{
		calibrate = Input.acceleration;
	}
	public void Calibrate(Vector3 manual)
	{
		calibrate = manual;
	}

	public Vector3 getCalibration()
	{
		return calibrate;
	}
	public void SaveCalibration()
	{
		PlayerPrefs.SetFloat("CaL_X", calibrate.x);
		PlayerPrefs.SetFloat("CaL_Y", calibrate.y);
		PlayerPrefs.SetFloat("CaL_Z", calibrate.z);
	}	
}
