using UnityEngine;

[AddComponentMenu("Galvelio 2D/Animated NSprite")]
// This class manage x,y coordinates of texture. Changing texture x,y coordinates
// result sprites changing its Frames. It is faster than FSprite, although more
// time consuming to create animations.
public class ASprite : AnimBase
{
        public int TargetFrame;

	// Sprite animations. Multiple animations stored in this variable 
	public AnimFrame[] Animations;
	
	private AnimFrame _frame;
	
	// !! For internal use
	protected override bool PrepareForSet(int index)
	{
		// Returns false for an index outside Animations, leaving the current set unchanged.
		if (index < 0 
			|| Animations.Length == 0
			|| index >= Animations.Length)
			return false;
		
		_frame = Animations[index];
		_current_set = index;
		_current = _frame;
		// Frames play in Frames.Length / FPS seconds, so _flow advances by this rate each second.
		// Example: 12 frames at 24 FPS gives 0.5 s and a scale of 2.
		_time_scale = 1f / (_frame.Frames.Length / _frame.FPS);
		SetFrame(_frame.DefaultFrame);
		
		return true;
	}
	
	// !! For internal use
	protected override void DoEndAction()
	{
		switch(_frame.EndAction)
		{
		case AnimationEndAct.DefaultFrame:
			SetFrame(_frame.DefaultFrame);
			break;
		case AnimationEndAct.Destroy:
			Destroy(this.gameObject);
			break;
		case AnimationEndAct.Disable:
			this.gameObject.active = false;
			break;
        case AnimationEndAct.DisableResc:
            this.gameObject.SetActiveRecursively(false);
            break;
        case AnimationEndAct.FirstFrame:
			SetFrame(0);
			break;
		case AnimationEndAct.LastFrame:
			SetFrame(_frame.Frames.Length - 1);
			break;
		case AnimationEndAct.StaticTexture:
			if(!_frame.DoCoord1)
				ManualCoord = _static_coord;
			else
				Coord1 = _static_coord;
			break;
		}
	}
	
	// !! For internal use
	protected override void SetFlowFrame()
	{
		// Eased flow is rounded to the nearest frame, then shifted by DefaultFrame and wrapped.
		// Example: 5 frames, DefaultFrame 3, flow 0.5 gives (2 + 3) % 5 = 0.
		SetFrame(
			((int)(AnimHelper.getEaseFlow(_flow, _frame.PlayEase) 
			* (_frame.Frames.Length - 1) + .5f) 
			+ _frame.DefaultFrame)
			% _frame.Frames.Length
		);
	}
	
	// !! For internal 
	protected override void SetFrame(int index)
	{
		_current_frame = index;
		// DoCoord1 decides whether the frame goes to the second UV set or to the main manual
		// coordinate.
		if(!_frame.DoCoord1)
			ManualCoord = _frame.FrameRect[index];
		else
			Coord1 = _frame.FrameRect[index];
	}
	
	[ContextMenu("Reset Frame")]
	void ResetFrame()
	{
		ManualCoord = Animations[0].FrameRect[TargetFrame];
	}
}
