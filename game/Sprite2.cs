/*
 * NSpriteBase holds a sprite's serialized settings and sends each property change to an
 * overridable _impl hook. Subclasses implement these hooks to rebuild vertices, coordinates, color
 * or visibility. GizmoSprite is a snapshot of those settings. In the editor, OnDrawGizmos compares
 * the snapshot with the current fields, and when any field differs it runs the update hooks and
 * takes a new snapshot. This applies inspector edits, which write the serialized fields without
 * going through the setters.
 */
using UnityEngine;

public class GizmoSprite
{
	private bool Visible, UseManual, Clockwise;
	private AnchorPoint Anchor;
	private Rect ManualCoord;
	private Rect Coord1;
	private Vector2 Size;
	private Color VertexColor;
	
	/// <summary>
	/// Returns false at the first field that differs from the sprite's current value, and true only
	/// when all eight match.
	/// </summary>
	public bool isSame(NSpriteBase b)
	{
		if( b.UseManualCoord != UseManual )
		{
			return false;
		}
		
		if( b.Visible != Visible )
		{
			return false;
		}
		
		if( b.Clockwise != Clockwise )
		{
			return false;
		}
		
		if( b.Anchor != Anchor )
		{
			return false;
		}
		
		if( b.Size != Size )
		{
			return false;
		}
		
		if( b.VertexColor != VertexColor )
		{
			return false;
		}
		
		if( b.Coord1 != Coord1 )
		{
			return false;
		}
		
		if( b.ManualCoord != ManualCoord )
		{
			return false;
		}
		
		return true;
	}
	
	public void makeSame(NSpriteBase b)
	{
		UseManual = b.UseManualCoord;
		Visible = b.Visible;
		Clockwise = b.Clockwise;
		Anchor = b.Anchor;
		Size = b.Size;
		Coord1 = b.Coord1;
		ManualCoord = b.ManualCoord;
		VertexColor = b.VertexColor;
	}
}

public class NSpriteBase : MonoBehaviour
{   
    [SerializeField]protected bool _visible = true;
	[SerializeField]protected bool _UseManualCoord = false;
    [SerializeField]protected bool _Clockwise = true;
    [SerializeField]protected AnchorPoint _anchor = AnchorPoint.MiddleCenter;
    /// <summary>
    /// New sprites default to 60 by 60.
    /// </summary>
    [SerializeField]protected Vector2 _size = new Vector2(60,60);
    [SerializeField]protected Rect _ManualCoord = new Rect();
    [SerializeField]protected Rect _coord1 = new Rect();
    [SerializeField]protected Color _color = Color.white;
    
	// replacement for material
	public Texture2D StaticTexture = null;
    /// <summary>
    /// Left null until the animator property first creates it.
    /// </summary>
    [SerializeField, HideInInspector]protected Animator _animator = null;

	// used for static meshes etc.
	[SerializeField,HideInInspector]public Rect _static_coord;
	[HideInInspector]public Vector2 TextureSize;

	protected Rect _final_coord;
	/// <summary>
	/// Private and not serialized, so after a script reload the first OnDrawGizmos takes a snapshot
	/// without running the hooks.
	/// </summary>
	private GizmoSprite _gizmosprite = null;
    
	public bool Visible
	{
		get { return this._visible; }
		set { this._visible = value; _implUpdateVisibility(); }
	}

	/// <summary>
	/// This setter calls _implUpdateCoord; _implUseManualCoord is called only from OnDrawGizmos.
	/// </summary>
	public bool UseManualCoord {
		get { return this._UseManualCoord; }
		set { 
			this._UseManualCoord = value;
            _implUpdateCoord();
		}
	}
    public bool Clockwise {
        get { return this._Clockwise; }
        set {
            this._Clockwise = value;
            _implUpdateVertices();
        }
    }
    public AnchorPoint Anchor
    {
        get { return this._anchor; }
        set
        {
            this._anchor = value;
            _implUpdateAnchor();
        }
    }
    public Vector2 Size
    {
        get { return this._size; }
        set
        {
            this._size = value;
            _implUpdateVertices();
        }
    }
    public Rect ManualCoord
    {
        get { return this._ManualCoord; }
        set
        {
            this._ManualCoord = value;
            _implUpdateCoord();
        }
    }
    public Rect Coord1
    {
        get { return this._coord1; }
        set
        {
            this._coord1 = value;
            _implUpdateCoord1();
        }
    }
    public Color VertexColor
    {
        get { return this._color; }
        set
        {
            this._color = value;
            _implUpdateVertexColor();
        }
    }
	
	/// <summary>
	/// StaticCoord is not part of the GizmoSprite snapshot, so OnDrawGizmos does not reapply
	/// inspector edits to it.
	/// </summary>
	public Rect StaticCoord {get {return this._static_coord;} set { this._static_coord = value; _implUpdateStaticCoord(); }}
	
    /// <summary>
    /// The first read adds an Animator component and points its TargetSprite at this sprite; later
    /// reads return that same component.
    /// </summary>
    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = this.gameObject.AddComponent(typeof(Animator)) as Animator;
                _animator.TargetSprite = this;
            }
            return _animator;

        }
    }

    /// <summary>
    /// Width and Height each change one component of _size and run the same hook as Size.
    /// </summary>
    public float Width
    {
        get
        {
            return this._size.x;
        }
        set
        {
            this._size.x = value;
            _implUpdateVertices();
        }
    }
    public float Height
    {
        get
        {
            return this._size.y;
        }
        set
        {
            this._size.y = value;
            _implUpdateVertices();
        }
    }
    protected virtual void _implUpdateCoord() {}
	protected virtual void _implUpdateVisibility() {}
    protected virtual void _implUpdateCoord1() { }
	protected virtual void _implUpdateVertices() { }
	protected virtual void _implUpdateVertexColor() { }
	protected virtual void _implUpdateAnchor() { }
	protected virtual void _implUseManualCoord() { }
	protected virtual void _implUpdateStaticCoord() {}
    
	protected virtual void OnDrawGizmos() 
	{		
		// Returns early outside the editor, so play mode in a build does no snapshot work.
		if(!Application.isEditor)
		{
			return;
		}

		if( _gizmosprite == null )
		{
			_gizmosprite = new GizmoSprite();
			_gizmosprite.makeSame(this);
		}

		// When anything differs, every hook runs in this fixed order, whichever field changed.
		if( !_gizmosprite.isSame(this) )
		{
            _implUpdateVertices();
			_implUpdateCoord1();
			_implUpdateCoord();
			_implUpdateVertexColor();
			_implUpdateVisibility();
			_implUpdateAnchor();
			_implUseManualCoord();
			
			_gizmosprite.makeSame(this);
		}
	}


	// quick note method for updating alpha/color
	public void SetAlpha(float a)
	{
		// Changes only alpha and keeps the RGB channels.
		this._color.a = a;
		_implUpdateVertexColor();
	}
	public void SetColor(Color c)
	{
		// Copies all four channels into _color and then runs the color hook once, the same result
		// as setting VertexColor.
		this._color.r = c.r;
        this._color.g = c.g;
        this._color.b = c.b;
        this._color.a = c.a;
		_implUpdateVertexColor();
	}
}
