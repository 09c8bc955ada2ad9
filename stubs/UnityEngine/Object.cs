// Stand-in for the Unity engine (not the engine itself): Object, GameObject, Component, Behaviour,
// with Unity 3.x semantics (a destroyed object compares equal to null; a GameObject's active flag is
// its own, a parent's flag does not switch its children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = string.Empty;
		static int s_nextId = 1;
		readonly int m_id = s_nextId++;

		public virtual string name { get { return m_name; } set { m_name = value ?? string.Empty; } }

		internal int GetInstanceID() { return m_id; }

		/// <summary>Instantiate of an asset (not a GameObject or component): a copy, or null if it can't be copied.</summary>
		internal virtual Object CloneAsset() { return null; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			if (ReferenceEquals(o, null)) return false;
			return this == o;
		}
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Clones the original's whole hierarchy (child objects, components, serialized fields); references
		/// that led into the original hierarchy point at the clones. Returns the clone of what was passed.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		/// <summary>Destroys the object at the end of the frame (a GameObject with its children).</summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DontDestroyOnLoad(Object target) { }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.Objects)
			{
				if (go.m_destroyed || !go.m_active) continue;
				foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		/// <summary>A prefab asset (UnityPlayer.MakePrefab): outside the scene, only cloned by Instantiate.</summary>
		internal bool m_isPrefab;
		internal Transform m_transform;
		string m_tag = "Untagged";
		int m_layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public int layer
		{
			get { return m_layer; }
			set { if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]"); m_layer = value; }
		}

		/// <summary>The object's own flag (Unity 3.x): a parent's flag does not switch its children.</summary>
		public bool active
		{
			get { return m_active; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }

		/// <summary>Calls the method on every MonoBehaviour of this (active) object, as a native plug-in's UnitySendMessage does.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!Engine.SendMessageTo(this, methodName, value, true))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active GameObject by name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
				if (!go.m_destroyed && go.m_active && go.name == name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		/// <summary>Awake has been sent (the object was active at scene load or activated since).</summary>
		internal bool m_awoken;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }
		public override string name
		{
			get { return m_gameObject == null ? base.name : m_gameObject.name; }
			set { if (m_gameObject == null) base.name = value; else m_gameObject.name = value; }
		}
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		/// <summary>Called by the engine when the object is first activated (or at scene load).</summary>
		internal virtual void EngineAwake() { }
		/// <summary>Instantiate copies the engine component's settings from the original.</summary>
		internal virtual void CopySettings(Component original, Func<object, object> remap) { }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		/// <summary>A behaviour runs while it is enabled and its own GameObject is active.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Engine.EnabledChanged(this); }
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			m_enabled = ((Behaviour)original).m_enabled;
		}
	}
}
