using UnityEngine;

/// <summary>
/// Singleton kept across scene loads. It counts runs, tracks trial state, handles pause and
/// forwards UI events.
/// </summary>
[RequireComponent(typeof(XcodeBridge))]
[RequireComponent(typeof(DeviceManager))]
[RequireComponent(typeof(FingerManager))]
[RequireComponent(typeof(SoundManager))]
public class GameManager : MonoBehaviour {

	public delegate void HandleGamePause();
	public delegate void HandleGameResume();
	public delegate void HandleUIEvent(UIEvent ev, UIEventEvent type);
	public delegate void HandleGameUnlocked();
		
	/// <summary>
	/// When the game is paused will call this event.
	/// </summary>
	public event HandleGamePause OnGamePause;

	/// <summary>
	/// When the game is resumed will call this event.
	/// </summary>
	public event HandleGameResume OnGameResume;

	/// <summary>
	/// When a UI element reports an event will call this event.
	/// </summary>
	public event HandleUIEvent OnUIEvent;
	
	/// <summary>
	/// will be called when the game is switched from trail mode to full version.
	/// </summary>
	public event HandleGameUnlocked OnGameUnlocked;
	
	private static GameManager _refrence;
	
	public bool TimeScalePause = false;
	
	public bool SaveCalibrationSetting = false;
	
	public bool isMarkedTrailVersion = false;
	
	public string AppName;
	public string LiteVersionStoreID;
	public string FullVersionStoreID;
	public string BundleVersion;
	public string FacebookPage;
	
	public string AndroidLiteID;
	public string AndroidFullID;
	
	public bool PauseOnFocuseLost = true;
	
	private bool _paused;
	private bool _waspaused;
	private bool _istrailnow;
	
	private float _time_scale;
	
	private int _run_count;
	
	/// <summary>
	/// The FullversionKey for the PlayerPrefs save file
	/// </summary>
	public static string PPUnlocked = "UnlockedGame";

	public static GameManager main { get { return _refrence; } }

	/// <summary>
	/// Returns the instance reference in the scene, shourtcut for GameManager.getSingleton()
	/// the main game manager is a singleton class, which ensures there is only one instance in the scene
	/// </summary>
	/// <returns>
	/// The main refrence of the singleton class GameManager.
	/// </returns>
	public static GameManager getSingleton() { return _refrence; }
	

	private Camera2D _2dcam;
	/// <summary>
	/// Throws if no GameManager has woken yet.
	/// </summary>
	public static Camera2D Main2DCamera { get { return main._2dcam; } }


	public static void RecieveUIEvent(UIEvent ev, UIEventEvent type) {
		// Static so any UI element can report without a reference. The event is dropped when no
		// manager exists or nobody listens.
		if(_refrence != null && _refrence.OnUIEvent != null) {
			_refrence.OnUIEvent(ev, type);
		}
	}

	/// <summary>
	/// Returns the current version of the game (Trail/Full/Unmarked) 
	/// In order to make distinguishments with trail/full, the game must be marked as trail version
	/// Unmarked games will always return false for trail version
	/// Note: trail version can be unlocked by calling MarkGameFullVersion() 
	/// </summary>
	/// <value>
	/// <c>true</c> if is trail version; otherwise, <c>false</c>.
	/// </value>
	public bool isTrailVersion { get { return _istrailnow; } }

	/// <summary>
	/// Gets the StoreID string for full version of the game, useful for sending the user to full-version purchase page on Exit scene.
	/// </summary>
	/// <value>
	/// The full version ID.
	/// </value>
	public string FullVersionID { get { return FullVersionStoreID; } }
	
	/// <summary>
	/// Gets the current store ID, the app store ID which is refering to this game.
	/// </summary>
	/// <value>
	/// The app store I.
	/// </value>
	public string AppStoreID { get { 
			// Trial-marked builds point at the full version, others at the lite ID. Every platform
			// other than iPhone, the editor included, uses the Android IDs.
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				return (isMarkedTrailVersion)? FullVersionStoreID : LiteVersionStoreID;
			}
			else {
				return (isMarkedTrailVersion)? AndroidFullID : AndroidLiteID;
			}
		} 
	}
	
	/// <summary>
	/// Gets the app store ID for full version of the game
	/// </summary>
	/// <value>
	/// The app store full.
	/// </value>
	public string AppStoreFull { get { 
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				return FullVersionStoreID; 
			}
			else {
				return AndroidFullID;
			}
		} 
	}



	void Awake () { 
		// A later instance is logged and destroyed, before the RunCount step.
		if(_refrence == null) {
			_refrence = this; 
			DontDestroyOnLoad(this);
		}
		else {
			Debug.LogError("Multiply refrences for singleton class GameManager not allowed!");
			Destroy(this);
			return;
		}
		
		// _run_count holds the launches before this one, so the first launch reads 0 and stores 1.
		_run_count = PlayerPrefs.GetInt("RunCount",0);
		
		PlayerPrefs.SetInt("RunCount", _run_count + 1);
		
		// Needs a camera tagged MainCamera at Awake; otherwise Camera.main is null and this line
		// throws.
		_2dcam = (Camera.main.GetComponent(typeof(Camera2D))) as Camera2D;
		
		
		// Only trial-marked builds read the unlock key, and they count as trial while it is 0 or
		// absent. Unmarked builds never report trial.
		if(isMarkedTrailVersion) {
			_istrailnow = (PlayerPrefs.GetInt(PPUnlocked, 0) == 0);
		}
		if(!Application.isEditor) {
			Application.targetFrameRate = 60;
		}
		else {
			Application.targetFrameRate = -1;  // Keep it unlimited in editor
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}

	void OnApplicationPause(bool state) {
		// _waspaused makes a resume follow only a pause seen here, so an unpaired false never
		// calls SetPause(false).
		if(state) { 
			_waspaused = true;
			SaveInternalSettings();
			if(PauseOnFocuseLost) {
				SetPause(true);
			}
		}
		else if(_waspaused) {
			_waspaused = false;
			if(PauseOnFocuseLost) {
				SetPause(false);
			}
		}
	}

	#region general interface
	
	public bool HasPlayerRatedForThisVersion() {
		return XcodeBridge.main.RatedForThisVersion();
	}
	
	public void PopupRateApplication() {
		XcodeBridge.main.ShowRateMessage(AppName, false);
	}

	/// <summary>
	/// True only when no earlier launch was recorded.
	/// </summary>
	public bool isFirstRun() {
		return _run_count == 0;
	}

	public int getAppRunCount() {
		return _run_count;
	}

	public bool isGamePaused() { return _paused; }
	
	/// <summary>
	/// Writes the unlock key before notifying, so the next Awake also reads the game as full.
	/// </summary>
	public void MarkGameFullVersion() {
		_istrailnow = false;
		PlayerPrefs.SetInt(PPUnlocked, 1);
		if(OnGameUnlocked != null) {
			OnGameUnlocked();
		}
	}

	public void SetPause(bool state) {
		// Only the first of repeated pauses saves the scale, so a resume restores the one from
		// before the pause. Events fire whether or not TimeScalePause is set.
		if(state) { 
			if(TimeScalePause) {
				if(!_paused) { _time_scale = Time.timeScale; }
				Time.timeScale = 0; 
			}
			_paused = true;
			if(OnGamePause != null) {
				OnGamePause();
			}
		}
		else {
			_paused = false; 
			if(TimeScalePause) {
				Time.timeScale = _time_scale; 
			}
			if(OnGameResume != null) {
				OnGameResume();
			}
		}
	}

	public void SaveInternalSettings() {
		SoundManager.main.SaveSoundSettings();
		// Sound settings are always saved; calibration only when enabled and a DeviceManager
		// exists.
		if(SaveCalibrationSetting && DeviceManager.main != null) {
			DeviceManager.main.SaveCalibration();
		}
	}
	
	public void OpenFacebookPage() {
		Application.OpenURL("http://m.facebook.com/" + FacebookPage);
	}
	
	public void OpenAppRatePage() {
		// Platforms other than iPhone and Android open nothing here.
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + AppStoreID);	
		}
		else if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id=" + AppStoreID);
		}
	}

	public void OpenAppRatePage(string appid) {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appid);
		}
		else {
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + appid);
		}
	}
	
	/// <summary>
	/// Returns the link instead of opening it.
	/// </summary>
	public string GetAppStoreURL() {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			return "http://itunes.apple.com/app/id" + AppStoreID;
		}
		else {
			return "https://play.google.com/store/apps/details?id=" + AppStoreID;
		}
	}
	
	public void OpenAppStorePage(string id) {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("http://itunes.apple.com/app/id" + id);
		}
		else if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + id);
		}
	}

	public void OpenAppStorePage() {
		OpenAppStorePage(AppStoreID);
	}
	
	/// <summary>
	/// Always uses the full-version ID, whatever the trial marking.
	/// </summary>
	public void OpenFullVersionAppStorePage() {
		OpenAppStorePage(AppStoreFull);
	}

	#endregion	
}
