// Stand-in for the Unity engine (not the engine itself): the device and platform side. Application,
// Screen, Input, Time, SystemInfo, Handheld, Debug and the on-screen keyboard hold plain state that
// the start (host) sets from the user's input; what the device would show goes through
// UnityPlayer.Print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WiiPlayer = 6, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9,
		XBOX360 = 10, Android = 11
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Application
	{
		static Application() { Reset(); }

		/// <summary>Android unless the start sets it: the code's Android paths are the ones this build takes.</summary>
		public static RuntimePlatform platform { get; set; }
		public static bool isEditor { get; set; }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate { get; set; }

		/// <summary>The device would open the address; here it is printed ("OpenURL: address").</summary>
		public static void OpenURL(string url) { UnityPlayer.Print("OpenURL: " + url); }

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			isEditor = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
		}
	}

	/// <summary>The screen: 960x640 landscape unless the start sets it.</summary>
	public static class Screen
	{
		static Screen() { Reset(); }
		public static int width { get; set; }
		public static int height { get; set; }
		public static ScreenOrientation orientation { get; set; }
		internal static void Reset() { width = 960; height = 640; orientation = ScreenOrientation.LandscapeLeft; }
	}

	public static class SystemInfo
	{
		static SystemInfo() { Reset(); }
		public static string deviceModel { get; set; }
		internal static void Reset() { deviceModel = "Android Phone"; }
	}

	public static class Handheld
	{
		/// <summary>Prints "Vibrate".</summary>
		public static void Vibrate() { UnityPlayer.Print("Vibrate"); }
	}

	/// <summary>The log text is printed as it is, as the device's log shows it.</summary>
	public static class Debug
	{
		public static void Log(object message) { UnityPlayer.Print(Text(message)); }
		public static void LogWarning(object message) { UnityPlayer.Print(Text(message)); }
		public static void LogError(object message) { UnityPlayer.Print(Text(message)); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Time
	{
		static Time() { Reset(); }
		static float s_timeScale = 1f;

		/// <summary>Scaled seconds since Reset.</summary>
		public static float time { get; internal set; }
		/// <summary>The frame's scaled seconds.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		/// <summary>Unscaled seconds since Reset (audio runs on it).</summary>
		internal static float realtime;

		/// <summary>0 stops scaled time (and with it FixedUpdate, the trigger pass and WaitForSeconds).</summary>
		public static float timeScale
		{
			get { return s_timeScale; }
			set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_timeScale = value; }
		}

		internal static void Reset() { time = deltaTime = timeSinceLevelLoad = realtime = 0; s_timeScale = 1f; }

		internal static void Advance(float dt)
		{
			if (dt < 0) dt = 0;
			realtime += dt;
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	/// <summary>One finger on the screen; the start sets every field.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Device input, set by the start (host) from what the user does.</summary>
	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static readonly bool[] s_buttonSet = new bool[3], s_buttonNow = new bool[3], s_buttonDown = new bool[3], s_buttonUp = new bool[3];
		static Input() { Reset(); }

		/// <summary>The accelerometer reading (the start sets it; (0, 0, -1) lies flat).</summary>
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }
		public static Vector3 mousePosition { get; set; }

		/// <summary>The fingers on the screen this frame.</summary>
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } set { s_touches = value == null ? new Touch[0] : (Touch[])value.Clone(); } }

		/// <summary>Driver API: presses or releases a mouse button; GetMouseButtonDown/Up are true in the next frame only.</summary>
		public static void SetMouseButton(int button, bool down) { s_buttonSet[button] = down; }
		public static bool GetMouseButton(int button) { return s_buttonNow[button]; }
		public static bool GetMouseButtonDown(int button) { return s_buttonDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_buttonUp[button]; }

		/// <summary>No keyboard or joystick axis moves here: 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }

		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++)
			{
				s_buttonDown[i] = s_buttonSet[i] && !s_buttonNow[i];
				s_buttonUp[i] = !s_buttonSet[i] && s_buttonNow[i];
				s_buttonNow[i] = s_buttonSet[i];
			}
		}

		internal static void Reset()
		{
			s_touches = new Touch[0];
			for (int i = 0; i < 3; i++) s_buttonSet[i] = s_buttonNow[i] = s_buttonDown[i] = s_buttonUp[i] = false;
			acceleration = new Vector3(0, 0, -1);
			deviceOrientation = DeviceOrientation.LandscapeLeft;
			mousePosition = Vector3.zero;
		}
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	/// <summary>
	/// The on-screen keyboard. Open returns a keyboard (also in the static `current`) whose text and
	/// done the start sets from what the user types; done also makes it inactive.
	/// </summary>
	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		/// <summary>Driver API: the keyboard opened last (null before any).</summary>
		public static TouchScreenKeyboard current { get; private set; }

		string m_text;
		bool m_done;

		public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
		public bool active { get; set; }
		public bool done { get { return m_done; } set { m_done = value; if (value) active = false; } }

		TouchScreenKeyboard() { }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text;
			k.active = true;
			current = k;
			return k;
		}

		internal static void Reset() { current = null; hideInput = false; }
	}
}
