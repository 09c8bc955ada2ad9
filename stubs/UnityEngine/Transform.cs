// Stand-in for the Unity engine (not the engine itself): Transform. World position is the parent's
// world position plus the local one (children are not rotated or scaled by their parents); setting
// the parent keeps the world position.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;

		internal Transform() { }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(value, m_parent)) return;
				for (Transform t = value; t != null; t = t.m_parent)
					if (ReferenceEquals(t, this)) { Debug.LogError("Can't set the parent of " + name + " to one of its children"); return; }
				Vector3 world = position;
				SetParentRaw(value);
				position = world;
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null) value.m_children.Add(this);
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		internal Quaternion rotation { get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; } }

		public int childCount { get { return m_children.Count; } }

		/// <summary>A direct child by name; "a/b" walks down a path.</summary>
		public Transform FindChild(string name)
		{
			if (name == null) return null;
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in cur.m_children)
					if (!c.m_destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		/// <summary>The children, in the order they were parented.</summary>
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			Transform o = (Transform)original;
			m_localPosition = o.m_localPosition;
			m_localRotation = o.m_localRotation;
		}
	}
}
