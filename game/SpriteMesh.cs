using UnityEngine;

/// <summary>
/// The quad mesh behind NSprite: four vertices placed from the size and the anchor point, uv from the
/// coordinate rect, uv2 from Coord1, and one colour for all four vertices. With Clockwise off the quad
/// is mirrored in x.
/// </summary>
public class SpriteMesh {
	
	private Mesh _mesh;
	private MeshFilter _meshfilter;
	
	private Vector2 _size;
	private bool _clockwise = true;
	private Rect _coord;
	private Rect _coord1;
	private Color _color = Color.white;
	private int _anchor = (int)AnchorPoint.MiddleCenter;
	
	public SpriteMesh(bool create) {
		if(create) {
			_mesh = new Mesh();
		}
	}
	
	public void SetMeshfilter(MeshFilter mf) {
		_meshfilter = mf;
		if(_meshfilter != null) {
			_meshfilter.mesh = _mesh;
		}
	}
	
	public void SetBodyParams(Vector2 size, bool clockwise, Rect coord, Rect coord1, Color color, AnchorPoint anchor) {
		_size = size;
		_clockwise = clockwise;
		_coord = coord;
		_coord1 = coord1;
		_color = color;
		_anchor = (int)anchor;
		_build();
	}
	
	public bool NeedRecreation() {
		return _mesh == null;
	}
	
	public void RecreateMesh() {
		_mesh = new Mesh();
		_build();
	}
	
	public void SetVertices(Vector2 size, bool clockwise) {
		_size = size;
		_clockwise = clockwise;
		_updateVertices();
	}
	
	public void SetCoord(Rect coord) {
		_coord = coord;
		_mesh.uv = _rectUV(_coord);
	}
	
	public void SetCoord1(Rect coord1) {
		_coord1 = coord1;
		_mesh.uv2 = _rectUV(_coord1);
	}
	
	public void SetVertexColor(Color color) {
		_color = color;
		_mesh.colors = new Color[] { color, color, color, color };
	}
	
	public void SetAnchor(int anchor, Vector2 size, bool clockwise) {
		_anchor = anchor;
		SetVertices(size, clockwise);
	}
	
	void _build() {
		_updateVertices();
		SetCoord(_coord);
		SetCoord1(_coord1);
		SetVertexColor(_color);
	}
	
	// Top-left, top-right, bottom-right, bottom-left, seen from the camera.
	void _updateVertices() {
		// Tens give the row (1 top, 2 middle, 3 bottom); the column is read from the whole value.
		float left;
		switch((AnchorPoint)_anchor) {
		case AnchorPoint.TopLeft: case AnchorPoint.MiddleLeft: case AnchorPoint.BottomLeft:
			left = 0f; break;
		case AnchorPoint.TopRight: case AnchorPoint.ModdleRight: case AnchorPoint.BottomRight:
			left = -_size.x; break;
		default:
			left = -_size.x * .5f; break;
		}
		int row = _anchor / 10;
		float top = (row == 1) ? 0f : (row == 3) ? _size.y : _size.y * .5f;
		float mx = _clockwise ? 1f : -1f;
		
		_mesh.vertices = new Vector3[] {
			new Vector3(left * mx, top, 0f),
			new Vector3((left + _size.x) * mx, top, 0f),
			new Vector3((left + _size.x) * mx, top - _size.y, 0f),
			new Vector3(left * mx, top - _size.y, 0f)
		};
		// A mirrored quad keeps facing the camera by turning its triangles round.
		_mesh.triangles = _clockwise ? new int[] { 0, 1, 2, 0, 2, 3 } : new int[] { 0, 2, 1, 0, 3, 2 };
		_mesh.RecalculateBounds();
	}
	
	Vector2[] _rectUV(Rect r) {
		return new Vector2[] {
			new Vector2(r.x, r.y + r.height),
			new Vector2(r.x + r.width, r.y + r.height),
			new Vector2(r.x + r.width, r.y),
			new Vector2(r.x, r.y)
		};
	}
}
