/*
 * Animates a sprite by moving its texture coordinates over a grid of equal cells cut from one
 * texture, one grid per clip. PrepareForSet builds the frame rectangles for the chosen clip into
 * _frames. The base class's Update then calls SetFlowFrame and DoEndAction, which read that same
 * _clip and _frames.
 */
using UnityEngine;

[AddComponentMenu("Galvelio 2D/Cliped NSprite")]
// Animation class that uses clipes instead of single texture. 
// Faster in run time and more efficient in storage. It is good for huge image sequence like explosions.
public class CSprite : AnimBase
{
	// Clip animations		
	public AnimClip[] Clips;
	
	private AnimClip _clip;
	private Rect[] _frames;
	
	// !! For internal use
	protected override bool PrepareForSet(int index)
	{
		if (index < 0 
			|| Clips.Length == 0 
			|| index >= Clips.Length)
			return false;
		
		_clip = Clips[index];
		_current_set = index;
		_current = _clip;
		// The inverse of the clip length in seconds: 12 frames at 24 FPS last 0.5 s, so flow
		// advances by 2 each second.
		_time_scale = 1f / (_clip.Frames / _clip.FPS);
		_frames = new Rect[_clip.Frames];
		
		int f_index = 0;
		// Rows run from Rows-1 down to 0 and columns run left to right, so with 2 rows and 3
		// columns, frame 0 is row 1, column 0 and frame 3 is row 0, column 0.
		for(int i = _clip.Rows - 1; i >= 0 ; i-- )
		{
			for(int j = 0; j < _clip.Columns ; j++)
			{
				_frames[f_index].x = (_clip.x + j * _clip.CellWidth) / TextureSize.x;
				_frames[f_index].y = (_clip.y + i * _clip.CellHeight) / TextureSize.y;
				_frames[f_index].width = _clip.CellWidth / TextureSize.x;
				_frames[f_index].height = _clip.CellHeight / TextureSize.y;
				
				_frames[f_index].x += _static_coord.x;
				_frames[f_index].y += _static_coord.y;
				
				f_index++;
			}
		}
		
		SetFrame(_clip.DefaultFrame);
		return true;
	}
	
	// !! For internal use
	protected override void DoEndAction()
	{
		switch(_clip.EndAction)
		{
		case AnimationEndAct.DefaultFrame:
			SetFrame(_clip.DefaultFrame);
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
			SetFrame(_clip.Frames - 1);
			break;
		case AnimationEndAct.StaticTexture:
			if(!_clip.DoCoord1)
				ManualCoord = _static_coord;
			else
				Coord1 = _static_coord;
			break;
		}
	}
	
	// !! For internal use
	protected override void SetFlowFrame()
	{
		// The eased flow is scaled to the last frame index and rounded by adding .5 before
		// truncation, then offset by DefaultFrame and wrapped; e.g. 10 frames, DefaultFrame 3 and
		// eased flow 0.5 give (int)5.0 + 3 = 8.
		SetFrame(
			((int)(AnimHelper.getEaseFlow(_flow, _clip.PlayEase) 
			* (_clip.Frames - 1) + .5f) 
			+ _clip.DefaultFrame)
			% _clip.Frames
		);
	}
	
	
	// !! For internal use
	protected override void SetFrame(int index)
	{
		if(!_clip.DoCoord1)
			ManualCoord = _frames[index];
		else
			Coord1 = _frames[index];
	}
}
