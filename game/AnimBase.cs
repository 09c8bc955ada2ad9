using UnityEngine;

/// <summary>
/// Playback advances _flow from 0 to 1 and maps it to frames through the subclass. Subclasses
/// supply the frame mapping and the end action.
/// </summary>
[ExecuteInEditMode]
public abstract class AnimBase : NSprite
{
	/// <summary>
	/// Will animation set to the AutoPlaySet start play automatically at runtime after Start() method
	/// </summary>
	public bool PlayOnStart;

	/// <summary>
	/// Animation Set index whitch should auto play by this object
	/// </summary>
	public int AutoPlaySet;
	
	// !! For internal use
	protected AnimDef _current;
	
	// !! For internal use
	protected int _play_count;
	
	// !! For internal use
	protected int _play_dir;
	
	// !! For internal use
	protected int _current_frame;
	
	/// <summary>
	/// Normalised play position in the range 0 to 1 within the current pass.
	/// </summary>
	protected float _flow;
	
	// !! For internal use
	protected float _time_scale;
	
	// !! For internal use
	protected float _step;
	
	//!! For internal use
	protected int _current_set = -1;
	
	// !! For internal use
	protected bool _playing;
	
	// Current Animation Set index being played
	public int CurrentSet
	{
		get
		{
			return _current_set;
		}
		
		set
		{
			// An invalid index is ignored, because the result of PrepareForSet is discarded here.
			PrepareForSet(value);
		}
	}	

	/// <summary>
	/// Current frame of animation
	/// </summary>
	public int CurrentFrame
	{
		get
		{
			return _current_frame;
		}
			
		set
		{
			// The value is stored even when the subclass cannot display it.
			_current_frame = value;
			SetFrame(value);
		}
	}
		
	void Start()
	{
		// To play animation via Start Method
		UseManualCoord = true;
		
		if(PlayOnStart && Application.isPlaying)
			PlayAnim(AutoPlaySet);
	}
	
	void Update()
	{
		if(_playing)
		{
			// _play_dir is 1 forward or -1 backward, so ping-pong passes run the flow back down to
			// 0.
			_flow += Time.deltaTime * _time_scale * _play_dir;
			
			// Detect End Of Animation 
			if(_flow >= 1 || (_flow <= 0 && _play_dir == -1))
			{
				// Clamps to the end reached, so the last frame of the pass is shown exactly.
				_flow = _play_dir == 1 ? 1 : 0;
				SetFlowFrame();
				_play_count++;
				// Equality is checked after the increment, so a PlayCount of 0 or less never
				// matches and the animation loops forever.
				if(_play_count == _current.PlayCount)
				{
					// The end action runs before the ended event, so handlers see the final frame
					// or the disabled object.
					DoEndAction();
					_playing = false;
					notifyAnimationEnded();
				}
				else
				{
					if(_current.PingPong)
						_play_dir *= -1;
					else
						_flow = 0; // Quick Reset
					
					notifyAnimationLooped();
				}
			}
			else
			{
				// Animation
				SetFlowFrame();
			}
		}
	}
	
	// !! for internal use
	protected abstract void SetFlowFrame();
	
	// !! for internal use
	protected abstract void SetFrame(int index);
	
	// !! for internal use
	protected abstract bool PrepareForSet(int index);
	
	// !! for internal use
	protected abstract void DoEndAction();	
		
	#region Events
	
	public delegate void HandlerAnimationEnded(AnimBase anim);
	public delegate void HandlerAnimationLooped(AnimBase anim);
	public delegate void HandlerAnimationStarted(AnimBase anim);
	
	public event HandlerAnimationEnded OnAnimationEnded;
	public event HandlerAnimationLooped OnAnimationLooped; 
	public event HandlerAnimationStarted OnAnimationStarted;
	
	#endregion
	
	#region EventNotifiers
	
	// !! For internal use
	protected void notifyAnimationEnded()
	{
		if(OnAnimationEnded != null)
			OnAnimationEnded(this);
	}
	
	// !! For internal use
	protected void notifyAnimationStarted()
	{
		if(OnAnimationStarted != null)
			OnAnimationStarted(this);
	}
	
	// !! For internal use
	protected void notifyAnimationLooped()
	{
		if(OnAnimationLooped != null)
			OnAnimationLooped(this);
	}
	
	#endregion
	
	/// <summary>
	/// Plays an animaiton via it's Animation Set index
	/// </summary>
	/// <param name='index'>
	/// Animation Set index
	/// </param>
	public void PlayAnim(int index)
	{
		// Replaying the current set skips preparation, so frame rects are not rebuilt.
		if(index != _current_set)
		{
			if(!PrepareForSet(index))
				return;
		}
		_playing = true;
		_flow = 0;
		_play_count = 0;
		_play_dir = 1;
		
		notifyAnimationStarted();
	}
	
	/// <summary>
	/// Querys if object is playing an animation currently
	/// </summary>
	/// <returns>
	/// True if an animation is playing, false otherwise
	/// </returns>
	public bool isAnimPlaying()
	{
		return _playing;
	}
	
	/// <summary>
	/// Stops current animation
	/// </summary>
	public void StopAnim()
	{
		_playing = false;
	}
	
	/// <summary>
	/// Resumes current animation
	/// </summary>
	public void ResumeAnim()
	{
		_playing = true;
	}
	
	protected override void _implUseManualCoord ()
	{
		_UseManualCoord = true;
		base._implUseManualCoord ();
	}
	
	protected override void _implUpdateStaticCoord ()
	{
		// A new static region is copied into ManualCoord, since animated sprites always draw the
		// manual coordinate.
		ManualCoord = _static_coord;
		base._implUpdateStaticCoord ();
	}
}
