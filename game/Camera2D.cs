using UnityEngine;




///This abstracts Orthographic camera stuff for 2d games in Unity
[ExecuteInEditMode, RequireComponent(typeof(Camera)), AddComponentMenu("Galvelio 2D/Camera 2D")]
public class Camera2D : MonoBehaviour
{
	
	public static Vector2 iPadScreen
	{
		get
		{ return new Vector2(1024,768); }
	}
	
	public static Vector2 iPhonScreen
	{
		get
		{ return new Vector2(960,640); }
	}
	
	public Camera OrthoCam;
	
	public Camera2DMode 		Mode;
	public DeviceScreenSimulation	Simulation;
	
	public float	Width
	{
		get
		{ return size.x; } 
	}
	
	public float	Height
	{
		get
		{ return size.y; } 
	}
	
	public float	Depth = 100f;
	
	public bool	Landscape = true;
	
	public Vector2		ManualSize = new Vector2(960,640);
	
	public Color		BorderColor = Color.yellow;
	
	Vector3	size = Vector3.zero;
	Vector2 black = Vector2.zero;

	/// <summary>
	/// Returns the highest vertical coordinate in World Units that projects onto the near clipping plane;
	/// </summary>
	public	float		Top
	{ get { return size.y/2; } }
	/// <summary>
	/// Returns the lowest vertical coordinate in World Units that projects onto the near clipping plane;
	/// </summary>	
	public	float		Bottom
	{ get { return  -size.y/2; } }
	/// <summary>
	/// Returns the lowest horizontal coordinate in World Units that projects onto the near clipping plane;
	/// </summary>	
	public	float		Left
	{ get { return  -size.x/2; } }
	/// <summary>
	/// Returns the highest horizontal coordinate in World Units that projects onto the near clipping plane;
	/// </summary>	
	public	float		Right
	{ get { return size.x/2; } }
	/// <summary>
	/// Returns the width of the black bar in the X axis
	/// </summary>	
	public	float		BlackWidth
	{ get { return black.x; } }
	/// <summary>
	/// Returns the height of the black bar in the Y axis
	/// </summary>	
	public	float		BlackHeight
	{ get { return black.y; } }
	
	
	void Awake()
	{
		ResetCamera();
	}
	
	void OnDrawGizmos()
	{
		
		if(Application.isPlaying)
			return;
		
		if(OrthoCam == null)
			return;
		
		Vector3 pos = OrthoCam.transform.position;
		
		// Centres the gizmo box halfway between near and far planes along z.
		Vector3 newpos = new Vector3(pos.x, pos.y, pos.z + ((OrthoCam.farClipPlane-OrthoCam.nearClipPlane)/2f + OrthoCam.nearClipPlane));
		Vector3 size = new Vector3(this.size.x, this.size.y, OrthoCam.farClipPlane-OrthoCam.nearClipPlane);
		
		
		Gizmos.color = Color.gray;
		Gizmos.DrawWireCube(newpos, new Vector3(size.x,size.y,0.1f));
		
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(size.x,size.y,0.1f));
		
		
		
		Gizmos.color = BorderColor;
		Gizmos.DrawWireCube(newpos, size);
		
		Gizmos.color = Color.red;
		
		Vector3 backsize = GetCurrentDeviceScreenSize();
		
		Gizmos.DrawWireCube(newpos, new Vector3(backsize.x, backsize.y,0.1f));
		
	}
	
	//Helpers
	void Reset()
	{
		ResetCamera();
	}
	
	#region Reset
	
	[ContextMenu("Update Projection Matrix")]
	void ResetCamera()
	{
		
		//If no instance of camera, get one from gameObject
		if(OrthoCam == null)
			OrthoCam = gameObject.GetComponent(typeof(Camera)) as Camera;
		
		//Get mode
		switch (Mode) {
			
		case Camera2DMode.Automatic:
			
			size = GetCurrentDeviceScreenSize();
			break;
		case Camera2DMode.SmartFill:
			
			// SmartFill keeps a 960x640 design area and widens one axis to fill the screen; the
			// black bar is worked out before orientation is applied.
			size = GetBestFitSizeWithDelta();
			black = GetSmallestBlackArea(size);
			if(Landscape)
				size = GetLandscapeScreenSize(size);
			else
				size = GetPortraitScreenSize(size);
			break;
		case Camera2DMode.iPhone:
			
			size = GetVectorSizeForScreenMode(DeviceScreenSimulation.iPhone);
			break;
		case Camera2DMode.iPad:
			
			size = GetVectorSizeForScreenMode(DeviceScreenSimulation.iPad);
			break;
		case Camera2DMode.Droid_1280x720:
			
			size = GetVectorSizeForScreenMode(DeviceScreenSimulation.Droid_1280x720);
			break;
		case Camera2DMode.Droid_480x800:
			
			size = GetVectorSizeForScreenMode(DeviceScreenSimulation.Droid_480x800);
			break;
		case Camera2DMode.Droid_320x480:
			
			size = GetVectorSizeForScreenMode(DeviceScreenSimulation.Droid_320x480);
			break;
		case Camera2DMode.Droid_1280x800:
			
			size = GetVectorSizeForScreenMode(DeviceScreenSimulation.Droid_1280x800);
			break;
			
		}
		
		// Guards against a zero size, which would break Ortho and the aspect division below.
		if(size.x == 0 || size.y == 0)
			size = new Vector3(100,100, Depth);
		
		//Projection Matrix math... look it up
		Matrix4x4 Matrix = Matrix4x4.Ortho(-size.x/2, size.x/2, -size.y/2, size.y/2, 1, 1+Depth);
		
		//Set Camera
		OrthoCam.orthographic = true;
		// Set to the aspect ratio, but the explicit projectionMatrix below is what sets the view.
		OrthoCam.orthographicSize = size.x/size.y;
		OrthoCam.nearClipPlane = 1;
		OrthoCam.farClipPlane = Depth+1;
		OrthoCam.projectionMatrix = Matrix;
		
	}
	
	#region INSANE RESIZE MATH
	
	/// <summary>
	/// Any width beyond 1024 or height beyond 768 becomes the bar size; width is checked first, so
	/// only one axis is returned.
	/// </summary>
	Vector2 GetSmallestBlackArea(Vector3 size)
	{
		//Landscape
		
		if(size.x > 1024)
		{
			
			//Problem
			return new Vector2(size.x-1024, 0);
		}

		if(size.y > 768)
		{
			
			//Problem
			return new Vector2(0, size.y-768);
		}
		
		//If its our perfect size or not good enough left here hmpf
		return Vector2.zero;
		
	}
	
	
	/// <summary>
	/// Fits 960x640 into the landscape screen and grows the short axis. Example: 1280x720 screen,
	/// ratio 1.78 &gt; 1.5, scale 720/640 = 1.125, fitted width 1080, delta 200, result 960 +
	/// 200/1.125 = 1137.8 by 640.
	/// </summary>
	Vector3 GetBestFitSizeWithDelta()
	{
					
		Vector2 delta = Vector2.zero;
		
		// Forced to landscape so the ratio compares against the landscape 960x640 design size.
		Vector3 screen 		= GetLandscapeScreenSize(GetCurrentDeviceScreenSize()); 
		Vector3 designSize	= new Vector3(960,640, Depth); 
		
		float screenAspect	= screen.x / screen.y;
		float designAspect	= designSize.x / designSize.y;
		
		
		float scale = 0;
		if(screenAspect > designAspect)
		{
			
			//Fit height
			scale			= screen.y/designSize.y;
			float x			= scale * designSize.x;
			delta			= new Vector2(screen.x-x, 0);
			
		}else
		{
			
			//Fit width
			scale			= screen.x/designSize.x;
			float y			= scale * designSize.y;
			delta			= new Vector2(0, screen.y-y);
			
		}
		
		
		return new Vector3(designSize.x+delta.x/scale, designSize.y+delta.y/scale,Depth);
			
	}

	Vector3 GetLandscapeScreenSize(Vector3 screen)
	{
		return new Vector3(Mathf.Max(screen.x, screen.y), Mathf.Min(screen.x, screen.y), screen.z);
	}
	

	Vector3 GetPortraitScreenSize(Vector3 screen)
	{
		return new Vector3(Mathf.Min(screen.x, screen.y),Mathf.Max(screen.x, screen.y), screen.z);
	}
	
	Vector3 GetCurrentDeviceScreenSize()
	{
		
		if(Application.isEditor) {
			return GetVectorSizeForScreenMode(Simulation);
		}else if(Application.platform == RuntimePlatform.Android) {
						
			return GetAndroidDeviceScreenSize();
			
		}else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			// iPhone and iPod model names both get the iPhone size; any other iOS model falls back
			// to iPad.
			if(SystemInfo.deviceModel.StartsWith("iPh") || SystemInfo.deviceModel.StartsWith("iPo")) {
				
				return GetVectorSizeForScreenMode(DeviceScreenSimulation.iPhone);
				
			}
			else if(SystemInfo.deviceModel.StartsWith("iPa")) {
				
				return GetVectorSizeForScreenMode(DeviceScreenSimulation.iPad);
				
			}else {
				
				return GetVectorSizeForScreenMode(DeviceScreenSimulation.iPad);
				
			}
			
		}
			
		
		
		// Platforms other than editor, Android and iOS get a 100x100 placeholder.
		return new Vector3(100,100, Depth);
	}
	
	Vector3 GetAndroidDeviceScreenSize()
	{
		return new Vector3((float)DisplayMetricsAndroid.WidthPixels, (float)DisplayMetricsAndroid.HeightPixels,Depth);
	}
	
	Vector3 GetVectorSizeForScreenMode(DeviceScreenSimulation simulaton)
	{
		
		switch (simulaton) {
		case DeviceScreenSimulation.iPad:
			
			if(Landscape)
				return new Vector3(1024, 768, Depth);
			else
				return new Vector3(768, 1024, Depth);
			
		case DeviceScreenSimulation.iPhone:

			if(Landscape)
				return new Vector3(960, 640, Depth);
			else
				return new Vector3(640, 960, Depth);
			
		case DeviceScreenSimulation.Droid_1280x720:

			if(!Landscape)
				return new Vector3(720, 1280, Depth);
			else
				return new Vector3(1280, 720, Depth);
			
		case DeviceScreenSimulation.Droid_1280x800:

			if(!Landscape)
				return new Vector3(800, 1280, Depth);
			else
				return new Vector3(1280, 800, Depth);
			
		case DeviceScreenSimulation.Droid_320x480:
			
			if(!Landscape)
				return new Vector3(320, 480, Depth);
			else
				return new Vector3(480, 320, Depth);
			
		case DeviceScreenSimulation.Droid_480x800:
			
			if(!Landscape)
				return new Vector3(480, 800, Depth);
			else
				return new Vector3(800, 480, Depth);
			
		case DeviceScreenSimulation.Droid_1024x600:

			if(!Landscape)
				return new Vector3(600, 1024, Depth);
			else
				return new Vector3(1024, 600, Depth);
			
		case DeviceScreenSimulation.Droid_480_854:

			if(!Landscape)
				return new Vector3(480, 854, Depth);
			else
				return new Vector3(854, 480, Depth);
			

		default:
			break;
		}
		

		
		return new Vector3(100,100, Depth);
		
	}

	#endregion
	#endregion
		
}
