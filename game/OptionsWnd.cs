/*
 * Runs the options panel, which slides between three horizontal positions: out of view, closed and
 * opened. It also holds the control mode and the on/off settings. Start turns the inspector
 * offsets into screen-relative positions and loads saved choices from PlayerPrefs. Each toggle
 * then goes through updateOptionsState, which refreshes the sprites and writes every setting back.
 * The View methods animate the panel and its arrow with UIMenu's page-change time.
 */
using UnityEngine;

public class OptionsWnd : MonoBehaviour {
	static OptionsWnd refrence;
	public bool LeftHanded = true;
	public bool AutoSubmitScores = true;
	public bool AutoCalibrateOnStart = true;
	public int ClosedX = -480;
	public int OpenedX = 0;
	public int OutViewX = -500;
	public int RootZ = 0;
	public ControlMode Mode;
	public Vector3 MutePos;
	public Vector3 UnMutePos;
	public Vector3 MuteFXPos;
	public Vector3 UnMutFXPos;
	public GOAnimator RootAnimator;
	public NSpriteBase MuteObj;
	public NSpriteBase SFXObj;
	public NSpriteBase ArrowObj;
	
	public GameObject RootRetro;
	public GameObject RootTilt;
	public GameObject RootArrow;
	
	public FSprite AutoAsk;
	public FSprite OnOff;
	public FSprite RightLeft;
	
	public NSpriteBase FullVersionBtn;
	
	static string PPCalibrateOnStart = "COnStart";
	static string PPAutoSubmit = "AutoSubmit";
	static string PPControlMode = "Control";
	static string PPControlHand = "Hand";
	
	private bool _isOpened = false;
	private bool _isOut = false;
	
	public static OptionsWnd main
	{
		get{
			return refrence;
		}
	}
	
	void Awake()
	{
		refrence = this;
	}
	
	void Start () {
		// Replaces the inspector offsets with absolute positions, so this must run only once. With
		// a camera width of 800 and ClosedX of -480: (960-800)/2 = 80, and 80 + 480 = 560. An
		// OutViewX of -500 then becomes 60.
		ClosedX = ( 960 - (int)GameManager.Main2DCamera.Width) / 2 - ClosedX;
		OpenedX = ClosedX + OpenedX;
		OutViewX = ClosedX + OutViewX;
		this.RootAnimator.transform.localPosition = new Vector3(OutViewX , 0 , RootZ);
		_isOpened = false;
		
		// The mute sprites start at the position that matches the saved volumes, with zero meaning
		// muted.
		MuteObj.transform.localPosition = SoundManager.main.MusicVolume == 0 ? MutePos : UnMutePos;
		SFXObj.transform.localPosition = SoundManager.main.SFXVolume == 0 ? MuteFXPos : UnMutFXPos;
		
		// Missing keys fall back to Tilt and to all flags on.
		Mode = (ControlMode)PlayerPrefs.GetInt(PPControlMode,(int)ControlMode.Tilt);
		AutoCalibrateOnStart = PlayerPrefs.GetInt(PPCalibrateOnStart , 1) == 1;
		AutoSubmitScores = PlayerPrefs.GetInt(PPAutoSubmit , 1) == 1;
		LeftHanded = PlayerPrefs.GetInt(PPControlHand , 1) == 1;
		
		this.updateOptionsState();
	}
	
	public void ViewOpened()
	{
		_isOpened = true;
		_isOut = false;
		this.RootAnimator.MoveTo(new Vector3(OpenedX , 0 , RootZ) , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicInOut));
		this.ArrowObj.animator.RotateZTo(180 , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicInOut));
	}
	
	public void ViewClosed()
	{
		_isOpened = false;
		_isOut = false;
		RootAnimator.gameObject.SetActiveRecursively(true);
		// The full-version button is hidden here unless the game is the trial build.
		if(!GameManager.main.isTrailVersion)FullVersionBtn.gameObject.SetActiveRecursively(false);
		// Re-applies the settings so the panel matches them before it slides back in.
		this.updateOptionsState();
		this.RootAnimator.MoveTo(new Vector3(ClosedX , 0 , RootZ) , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicInOut));
		this.ArrowObj.animator.RotateZTo(0 , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicInOut));
	}
	
	public void ViewOut()
	{
		_isOpened = false;
		_isOut = true;
		// DisableGameObject at the end of the move hides the panel once it is out of view. ViewClosed
		// reactivates it.
		this.RootAnimator.MoveTo(new Vector3(OutViewX , 0 , RootZ) , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicInOut,AnimatorEndAct.DisableGameObject));
		this.ArrowObj.animator.RotateZTo(0 , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicOut));
	}
	
	/// <summary>
	/// Shows only the control group for the current Mode. Frame 0 means on or left-handed, and
	/// frame 1 means off or right-handed. Every setting is also written to PlayerPrefs, so each
	/// toggle is saved at once.
	/// </summary>
	private void updateOptionsState()
	{
		RootArrow.SetActiveRecursively(Mode == ControlMode.Arrow);
		RootTilt.SetActiveRecursively(Mode == ControlMode.Tilt);
		RootRetro.SetActiveRecursively(Mode == ControlMode.Retro);
		RightLeft.CurrentFrame = LeftHanded?0:1;
		OnOff.CurrentFrame = AutoSubmitScores?0:1;
		AutoAsk.CurrentFrame = AutoCalibrateOnStart?0:1;
		
		PlayerPrefs.SetInt(PPControlMode , (int)Mode);
		PlayerPrefs.SetInt(PPAutoSubmit , (AutoSubmitScores?1:0));
		PlayerPrefs.SetInt(PPCalibrateOnStart , (AutoCalibrateOnStart?1:0));
		PlayerPrefs.SetInt(PPCalibrateOnStart , (AutoCalibrateOnStart?1:0));
		PlayerPrefs.SetInt(PPControlHand , (LeftHanded?1:0));
	}
	
	public bool isOpened
	{
		get{
			return _isOpened;
		}
	}
	public bool isOutView
	{
		get{
			return this._isOut;
		}
	}
	
	public void ChangeMusicState()
	{
		// Turning music on also restores the master volume to 1 and starts track 0. Both branches
		// clear Mute, and the settings are saved afterwards.
		if(SoundManager.main.MusicVolume == 0)
		{
			SoundManager.main.Mute = false;
			SoundManager.main.MasterVolume = 1;
			SoundManager.main.MusicVolume = 1;
			SoundManager.main.PlayMusic(0);
			MuteObj.animator.MoveTo(UnMutePos , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicOut));
		}else{
			SoundManager.main.Mute = false;
			SoundManager.main.MusicVolume = 0;
			SoundManager.main.StopMusic(0);
			MuteObj.animator.MoveTo(MutePos , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicOut));
		}
		SoundManager.main.SaveSoundSettings();
	}
	
	public void ChangeSFXState()
	{
		// Works like ChangeMusicState, but for sound effects, and starts no track.
		if(SoundManager.main.SFXVolume == 0)
		{
			SoundManager.main.Mute = false;
			SoundManager.main.MasterVolume = 1;
			SoundManager.main.SFXVolume = 1;
			SFXObj.animator.MoveTo(UnMutFXPos , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicOut));
		}else{
			SoundManager.main.Mute = false;
			SoundManager.main.SFXVolume = 0;
			SFXObj.animator.MoveTo(MuteFXPos , ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime , 1 , false , EaseMode.CubicOut));
		}
		SoundManager.main.SaveSoundSettings();
	}
	
	public void SwitchControl()
	{
		// Cycles Arrow → Retro → Tilt → Arrow. Any other mode stays as it is.
		if(Mode == ControlMode.Arrow)Mode = ControlMode.Retro;
		else if(Mode == ControlMode.Retro)Mode = ControlMode.Tilt;
		else if(Mode == ControlMode.Tilt)Mode = ControlMode.Arrow;
		this.updateOptionsState();
	}
	
	public void SwitchCalibrateOnStart()
	{
		AutoCalibrateOnStart = !AutoCalibrateOnStart;
		this.updateOptionsState();
	}
	
	public void SwitchScoreSubmission()
	{
		AutoSubmitScores = !AutoSubmitScores;
		this.updateOptionsState();
	}
	
	public void SwitchHand()
	{
		LeftHanded = !LeftHanded;
		this.updateOptionsState();
	}
}
