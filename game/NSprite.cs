/*
 * Builds and updates a sprite's mesh through the SpriteMesh held in _meshref, passing size,
 * texture coordinates, vertex color and anchor to it whenever the base class calls one of the
 * _impl hooks. _calcFinalCoord chooses the shown coordinate: the manual coord or the
 * static-texture coord. In the editor, OnDisable drops the mesh reference and OnEnable builds or
 * recreates the mesh. Awake builds it if none exists yet.
 */
using UnityEngine;

[AddComponentMenu("Galvelio 2D/NSprite")]
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class NSprite : NSpriteBase
{
	// !! For internal use
	protected SpriteMesh _meshref;
	
	// !! For internal use
	protected MeshFilter _meshfilter;
	
	/// <summary>
	/// SetBodyParams reads _final_coord, so _calcFinalCoord has to run first.
	/// </summary>
	protected virtual void Awake()
	{
		if(_meshref == null)
		{	
			_meshfilter = GetComponent(typeof(MeshFilter)) as MeshFilter;
			_meshref = new SpriteMesh(true);
			_calcFinalCoord();
				
			_meshref.SetMeshfilter(_meshfilter);
			_meshref.SetBodyParams(this._size, _Clockwise, this._final_coord, this._coord1, this._color ,_anchor);
		}
	}
	void OnEnable()
	{
		// Only in edit mode; in play mode the mesh made in Awake is kept across a disable and the
		// next enable.
		if(!Application.isPlaying)
		{
			if(_meshref == null)
			{
				_meshref = new SpriteMesh(true);
				_meshref.SetMeshfilter(_meshfilter);
				_calcFinalCoord();
				
				_meshref.SetBodyParams(this._size, _Clockwise, this._final_coord, this._coord1, this._color ,_anchor);
			}
			else if(_meshref.NeedRecreation())
			{
				_meshref.RecreateMesh();
				
				_meshref.SetMeshfilter(_meshfilter);
			}
		}
	}
	void OnDisable()
	{
		if(!Application.isPlaying)
		{
			// To make sure that this class doesn't hold a reference to the mesh anymore.
			// So that next time OnEnable() is called a new mesh will be created.
			_meshref = null;
		}
	}
	
	
	void _calcFinalCoord()
	{
		// Select Coordinate.
		if(_UseManualCoord)
			_final_coord = _ManualCoord;
		else
			_final_coord = _static_coord;
	}
	
	[ContextMenu("Size Static Tex")]
	public void SetSizeAsStaticTexture()
	{
		if(StaticTexture != null)
			Size = new Vector2(StaticTexture.width, StaticTexture.height);
	}
	
	[ContextMenu("Add Sprtie Animator")]
	void addAnimator()
	{
		// Adds an Animator only once and points it back at this sprite as its target.
		if(_animator == null)
		{
			_animator = this.gameObject.AddComponent(typeof(Animator)) as Animator;
			_animator.TargetSprite = this;
		}
	}
	
	[ContextMenu("Size Manual UV")]
	public void SetSizeAsManualUV()
	{
		Size = new Vector2(ManualCoord.width * TextureSize.x,ManualCoord.height * TextureSize.y);
	} 	
	
	[ContextMenu("Static Tex Coord")]
	public void SetManualCoordAsStaticTexture()
	{
		ManualCoord = _static_coord;
	}
	
	[ContextMenu("Static Tex Coord1")]
	public void SetCoord1AsStaticTexture()
	{
		Coord1 = _static_coord;
	}
	
	/// <summary>
	/// With manual coords off, _implUpdateCoord recomputes _final_coord from _static_coord and then
	/// sends it to the mesh.
	/// </summary>
	public void DisplayStaticTexture()
	{
		if(UseManualCoord)
			SetManualCoordAsStaticTexture();
		else
		{
			_final_coord = _static_coord;
			_implUpdateCoord();
		}
	}
	
	/// <summary>
	/// Each hook skips the mesh while _meshref is null, e.g. between an editor OnDisable and the
	/// next OnEnable.
	/// </summary>
	protected override void _implUpdateVertices ()
	{
		if(_meshref != null)
		{
			_meshref.SetVertices(_size, _Clockwise);
		}
	}
	
	protected override void _implUpdateVisibility ()
	{
		renderer.enabled = _visible;
	}
	
	protected override void _implUpdateCoord1 ()
	{
		if(_meshref != null)
		{
			_meshref.SetCoord1(_coord1);
		}
	}
	
	protected override void _implUpdateCoord ()
	{
		_calcFinalCoord();
		
		if(_meshref != null)
		{
			_meshref.SetCoord(_final_coord);
		}
	}
	
	protected override void _implUpdateVertexColor()
	{
		if(_meshref != null)
		{
			_meshref.SetVertexColor(_color);
		}
	}
	
	protected override void _implUpdateAnchor()
	{
		if(_meshref != null)
		{
			_meshref.SetAnchor((int)_anchor, _size, _Clockwise);
		}
	}
	
	protected override void _implUseManualCoord ()
	{
		_calcFinalCoord();
		
		if(_meshref != null)
		{
			_meshref.SetCoord(_final_coord);
		}
	}
	
	protected override void _implUpdateStaticCoord ()
	{
		_calcFinalCoord();
		
		if(_meshref != null)
		{
			_meshref.SetCoord(_final_coord);
		}
	}
	
}
