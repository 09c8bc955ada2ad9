using UnityEngine;

[AddComponentMenu("Galvelio 2D/Framed NSprite")]
// Frame Base animation.
// You should create a texture sequnce and animation it. It is simple yet convinient.
public class FClassDef
{
	// !! For Internal use
	private int CurrentFrame;
	private bool AutoResize; 
	
	// !! For Internal use
	public void makeSame(FSprite f)
	{
		CurrentFrame = f.CurrentFrame;
	}
	
	// !! For Internal use
	public bool isSame(FSprite f)
	{
		if(this.CurrentFrame != f.CurrentFrame)
			return false;
		
		return true;
	}
}
public class FSprite : NSprite
{
	// Sequencial textures
	public Texture2D[] Frames;
	
	// Coord rects of textures. This array will created automatically
	[HideInInspector]
	public Rect[] FrameRects;
	
	// Prev data	
	private FClassDef _def;
	
	[SerializeField]
	private int _CurrentFrame = -1;
	
	// Current frame index
	public int CurrentFrame
	{
		get
		{
			return _CurrentFrame;
		}
		
		set
		{
			SetFrame(value);
		}
	}
	
	[SerializeField]
	private bool _AutoResize = true;
	
	// Auto resize each time frame changes
	public bool AutoResize
	{
		get
		{
			return _AutoResize;
		}
		
		set
		{
			_AutoResize = value;
			
			SetFrameSize();
		}
	}
	
	void Start()
	{
		UseManualCoord = true;
	}
	
	/// <summary>
	/// An index outside Frames clears the frame to -1 and shows the static texture instead.
	/// </summary>
	void SetFrame(int index)
	{
		if(index >= 0 && index < Frames.Length)
		{
			_CurrentFrame = index;
			
			ManualCoord = FrameRects[index];
		}
		else
		{
			// Display Static Texture			
			_CurrentFrame = -1;
			DisplayStaticTexture();
		}
		
		// Resizing runs after the coordinate changes, because the size is read from _ManualCoord.
		if(_AutoResize)
			SetFrameSize();
	}
	
	[ContextMenu("Current Frame Size")]
	void SetFrameSize()
	{
		// Size in pixels is the UV extent times the texture size. Example: width 0.25 on a 512
		// texture gives 128.
		Size = new Vector2(_ManualCoord.width * TextureSize.x, _ManualCoord.height * TextureSize.y);
	}
	
	protected override void OnDrawGizmos ()
	{
		// Coordinate-Frame sync
		if(!Application.isPlaying)
		{
			base.OnDrawGizmos();
			
			// The first draw only records the frame, and later draws reapply it when the recorded
			// frame differs.
			if(_def == null)
			{
				_def = new FClassDef();
				_def.makeSame(this);
			}
			else if(!_def.isSame(this))
			{
				SetFrame(_CurrentFrame);
				_def.makeSame(this);
			}
		}
		
	}
	
	protected override void _implUseManualCoord ()
	{
		// Sets the flag directly so the base class always resolves to the manual coordinate.
		_UseManualCoord = true;
		base._implUseManualCoord ();
	}
}
