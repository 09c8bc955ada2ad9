// Stand-in for the Unity engine (not the engine itself): colliders as axis-aligned boxes, layers
// and the layer collision matrix, the once-a-frame trigger pass and RaycastAll. There is no solver:
// nothing moves by physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger;

		/// <summary>The world-space box (a plain Collider is a point at its position).</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool Alive { get { return !m_destroyed && m_enabled && m_gameObject != null && !m_gameObject.m_destroyed && m_gameObject.m_active; } }

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			Collider o = (Collider)original;
			m_enabled = o.m_enabled;
			isTrigger = o.isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>World box: the position plus the center, of the collider's size.</summary>
		public override Bounds bounds
		{
			get
			{
				return new Bounds(transform.position + center, size);
			}
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			base.CopySettings(original, remap);
			BoxCollider o = (BoxCollider)original;
			center = o.center;
			size = o.size;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
	}

	/// <summary>A layer bit mask; converts to and from int. Layer names are the project's, set by the start.</summary>
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		internal static readonly string[] names = new string[32];

		internal static void ResetNames()
		{
			for (int i = 0; i < 32; i++) names[i] = string.Empty;
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
		}

		static LayerMask() { ResetNames(); }

		/// <summary>Driver API: names a layer (as the project's tag manager does).</summary>
		public static void SetLayerName(int layer, string name)
		{
			if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException("layer");
			names[layer] = name ?? string.Empty;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < 32; i++) if (names[i] == layerName) return i;
			return -1;
		}

		public override string ToString() { return m_Mask.ToString(); }
	}

	public static class Physics
	{
		internal static readonly bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) throw new ArgumentException("layer numbers must be between 0 and 31");
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		internal static void ResetMatrix() { Array.Clear(ignored, 0, ignored.Length); }

		/// <summary>
		/// Every collider the segment from origin along direction (up to distance) passes through, on the
		/// layers in the mask; triggers included, as in 3.x. Sorted by distance.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in AllColliders())
			{
				if (((1 << c.m_gameObject.layer) & layerMask) == 0) continue;
				float t;
				if (SegmentHitsBox(origin, dir, distance, c.bounds, out t))
				{
					RaycastHit h = new RaycastHit();
					h.m_Collider = c;
					h.m_Distance = t;
					hits.Add(h);
				}
			}
			hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
			return hits.ToArray();
		}
		static bool SegmentHitsBox(Vector3 o, Vector3 d, float maxT, Bounds b, out float tHit)
		{
			float tmin = 0f, tmax = maxT;
			Vector3 mn = b.min, mx = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < mn[i] || o[i] > mx[i]) { tHit = 0; return false; }
				}
				else
				{
					float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
					if (t1 > tmin) tmin = t1;
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) { tHit = 0; return false; }
				}
			}
			tHit = tmin;
			return true;
		}

		internal static List<Collider> AllColliders()
		{
			List<Collider> l = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
			{
				if (go.m_destroyed || !go.m_active) continue;
				foreach (Component c in go.m_components)
				{
					Collider col = c as Collider;
					if (col != null && col.Alive) l.Add(col);
				}
			}
			return l;
		}

		#region Trigger pass
		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public Pair(Collider x, Collider y) { if (x.GetInstanceID() < y.GetInstanceID()) { a = x; b = y; } else { a = y; b = x; } }
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return a.GetInstanceID() * 397 ^ b.GetInstanceID(); }
		}

		static HashSet<Pair> touching = new HashSet<Pair>();
		static List<Pair> touchingOrder = new List<Pair>();

		internal static void ResetTriggers() { touching = new HashSet<Pair>(); touchingOrder = new List<Pair>(); }

		static bool Meets(Collider a, Collider b)
		{
			return (a.isTrigger || b.isTrigger) && !ReferenceEquals(a.m_gameObject, b.m_gameObject) && !ignored[a.m_gameObject.layer, b.m_gameObject.layer];
		}

		/// <summary>
		/// Once a frame: OnTriggerEnter for pairs that began to overlap, OnTriggerStay for pairs still
		/// overlapping, OnTriggerExit for pairs that separated. As in Unity, a pair whose collider was
		/// deactivated, disabled or destroyed is dropped without OnTriggerExit.
		/// </summary>
		internal static void TriggerPass()
		{
			List<Collider> cols = AllColliders();
			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) bounds[i] = cols[i].bounds;

			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> nowOrder = new List<Pair>();
			List<Pair> enter = new List<Pair>(), stay = new List<Pair>(), exit = new List<Pair>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!Meets(cols[i], cols[j]) || !bounds[i].Intersects(bounds[j])) continue;
					Pair p = new Pair(cols[i], cols[j]);
					now.Add(p); nowOrder.Add(p);
					if (touching.Contains(p)) stay.Add(p); else enter.Add(p);
				}
			foreach (Pair p in touchingOrder)
				if (!now.Contains(p) && p.a.Alive && p.b.Alive && Meets(p.a, p.b)) exit.Add(p);
			touching = now;
			touchingOrder = nowOrder;

			Send(enter, "OnTriggerEnter");
			Send(stay, "OnTriggerStay");
			Send(exit, "OnTriggerExit");
		}

		static void Send(List<Pair> pairs, string message)
		{
			foreach (Pair p in pairs)
			{
				Engine.SendMessageTo(p.a.m_gameObject, message, p.b, true);
				Engine.SendMessageTo(p.b.m_gameObject, message, p.a, true);
			}
		}
		#endregion
	}
}
