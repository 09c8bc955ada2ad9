// Stand-in for the Unity engine (not the engine itself): camera, renderers, meshes, materials,
// textures and text. Nothing is drawn; the camera maps screen to world and back through its
// projection, and the visibility pass tells renderers when their bounds enter or leave its view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 100f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		Matrix4x4 m_projection;
		bool m_customProjection;

		/// <summary>The enabled camera on an active GameObject tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					if (go.m_destroyed || !go.m_active || go.tag != "MainCamera") continue;
					foreach (Component c in go.m_components)
					{
						Camera cam = c as Camera;
						if (cam != null && !cam.m_destroyed && cam.m_enabled) return cam;
					}
				}
				return null;
			}
		}

		internal float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		/// <summary>An explicit matrix (as Camera2D sets) wins over the one built from orthographicSize.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_customProjection) return m_projection;
				return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
			}
			set { m_projection = value; m_customProjection = true; }
		}

		/// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Matrix4x4 m = projectionMatrix;
			float nx = Screen.width == 0 ? 0 : 2f * p.x / Screen.width - 1f;
			float ny = Screen.height == 0 ? 0 : 2f * p.y / Screen.height - 1f;
			float vz = -p.z;
			// Solve the projection (with its perspective divide) for view x and y at that depth.
			float a00 = m.m00 - nx * m.m30, a01 = m.m01 - nx * m.m31;
			float a10 = m.m10 - ny * m.m30, a11 = m.m11 - ny * m.m31;
			float b0 = nx * (m.m32 * vz + m.m33) - (m.m02 * vz + m.m03);
			float b1 = ny * (m.m32 * vz + m.m33) - (m.m12 * vz + m.m13);
			float det = a00 * a11 - a01 * a10;
			float vx = 0, vy = 0;
			if (Math.Abs(det) > 1e-12f) { vx = (b0 * a11 - a01 * b1) / det; vy = (a00 * b1 - b0 * a10) / det; }
			return transform.position + transform.rotation * new Vector3(vx, vy, p.z);
		}

		/// <summary>A world point to screen pixels (z: distance in front of the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Matrix4x4 m = projectionMatrix;
			Vector3 ndc = m.MultiplyPoint(new Vector3(local.x, local.y, -local.z));
			return new Vector3((ndc.x + 1f) * 0.5f * Screen.width, (ndc.y + 1f) * 0.5f * Screen.height, local.z);
		}


		/// <summary>The world box the camera sees, between its near and far planes.</summary>
		internal Bounds ViewBounds()
		{
			Bounds b = new Bounds(ScreenToWorldPoint(new Vector3(0, 0, nearClipPlane)), Vector3.zero);
			foreach (float z in new float[] { nearClipPlane, farClipPlane })
			{
				b.Encapsulate(ScreenToWorldPoint(new Vector3(0, 0, z)));
				b.Encapsulate(ScreenToWorldPoint(new Vector3(Screen.width, 0, z)));
				b.Encapsulate(ScreenToWorldPoint(new Vector3(0, Screen.height, z)));
				b.Encapsulate(ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, z)));
			}
			return b;
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			base.CopySettings(original, remap);
			Camera o = (Camera)original;
			orthographic = o.orthographic; orthographicSize = o.orthographicSize;
			nearClipPlane = o.nearClipPlane; farClipPlane = o.farClipPlane;
			m_projection = o.m_projection; m_customProjection = o.m_customProjection;
		}

		#region Visibility pass
		/// <summary>
		/// OnBecameVisible when a renderer's bounds come into the main camera's view, OnBecameInvisible
		/// when they leave it or the renderer is disabled, deactivated or destroyed.
		/// </summary>
		internal static void VisibilityPass()
		{
			Camera cam = main;
			bool haveView = cam != null;
			Bounds view = haveView ? cam.ViewBounds() : new Bounds();
			foreach (Renderer r in Renderer.All.ToArray())
			{
				if (r.m_destroyed || r.m_gameObject.m_isPrefab) { Renderer.All.Remove(r); if (r.m_isVisible) { r.m_isVisible = false; SendVisibility(r, "OnBecameInvisible"); } continue; }
				bool visible = haveView && r.m_enabled && r.m_gameObject.m_active && view.Intersects(r.bounds);
				if (visible == r.m_isVisible) continue;
				r.m_isVisible = visible;
				SendVisibility(r, visible ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		static void SendVisibility(Renderer r, string message)
		{
			Engine.SendMessageTo(r.m_gameObject, message, null, false, false);
		}
		#endregion
	}

	public class Renderer : Component
	{
		internal static readonly List<Renderer> All = new List<Renderer>();
		internal bool m_enabled = true;
		internal bool m_isVisible;
		Material m_material;
		bool m_ownMaterial;

		public Renderer() { All.Add(this); }

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>
		/// This renderer's own material: the first read makes a copy of the one set (which may be shared
		/// with other renderers), as Unity does; a renderer without one gets a blank material.
		/// </summary>
		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					m_material = m_material != null ? new Material(m_material) : new Material();
					m_ownMaterial = true;
				}
				return m_material;
			}
			set { m_material = value; m_ownMaterial = false; }
		}


		/// <summary>World box: the mesh's bounds (MeshFilter) at the transform's position, else a point.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Vector3 pos = transform.position;
				MeshFilter mf = m_gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
				if (mf == null || mf.mesh == null) return new Bounds(pos, Vector3.zero);
				Bounds mb = mf.mesh.bounds;
				return new Bounds(pos + mb.center, mb.size);
			}
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			Renderer o = (Renderer)original;
			m_enabled = o.m_enabled;
			m_material = (Material)remap(o.m_material);
			m_ownMaterial = false;
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh mesh { get { return m_mesh; } set { m_mesh = value; } }

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			m_mesh = (Mesh)remap(((MeshFilter)original).m_mesh);
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0], m_uv2 = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];
		Bounds m_bounds;

		public Mesh() { }

		/// <summary>Arrays are copied in and out, as Unity does.</summary>
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public Vector2[] uv2 { get { return (Vector2[])m_uv2.Clone(); } set { m_uv2 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = value == null ? new Color[0] : (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = value == null ? new int[0] : (int[])value.Clone(); } }
		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { m_bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices) b.Encapsulate(v);
			m_bounds = b;
		}

		internal override Object CloneAsset()
		{
			Mesh m = new Mesh();
			m.m_vertices = m_vertices; m.m_uv = m_uv; m.m_uv2 = m_uv2; m.m_colors = m_colors;
			m.m_triangles = m_triangles; m.m_bounds = m_bounds;
			return m;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		/// <summary>A blank material (the start uses it for the scene's art).</summary>
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }

		internal override Object CloneAsset() { return new Material(this); }
	}

	public class Texture : Object
	{
		internal int m_width, m_height;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	/// <summary>A blank placeholder image of a size; stands for the art.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
		internal override Object CloneAsset() { return new Texture2D(m_width, m_height); }

		/// <summary>Reads the size from PNG or JPEG data; false (and an 8x8 placeholder) for anything else.</summary>
		internal bool LoadImage(byte[] data)
		{
			int w, h;
			if (ImageSize(data, out w, out h)) { m_width = w; m_height = h; return true; }
			m_width = 8; m_height = 8;
			return false;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class Font : Object { }

	/// <summary>3D text; its MeshRenderer (a component of its own) shows it.</summary>
	public class TextMesh : Component
	{
		public string text = "Hello World";

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			TextMesh o = (TextMesh)original;
			text = o.text;
		}
	}

	/// <summary>Screen text (viewport position from the transform).</summary>
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		Material m_material;

		public Material material
		{
			get { if (m_material == null) m_material = new Material(); return m_material; }
			set { m_material = value; }
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			base.CopySettings(original, remap);
			GUIText o = (GUIText)original;
			text = o.text; font = (Font)remap(o.font);
			m_material = (Material)remap(o.m_material);
		}
	}

	/// <summary>Nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
