// Stand-in for the Unity engine (not the engine itself): the internal bookkeeping behind the
// driver (UnityPlayer): the objects built, awake/enable/disable, component adding, Instantiate
// with reference remapping, destroys, messages found by reflection, and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool SceneLoaded;
		internal static int FrameCount;

		internal static void Clear()
		{
			foreach (GameObject go in Objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			Objects.Clear();
			Behaviours.Clear();
			foreach (Coroutine c in Coroutines) c.done = true;
			Coroutines.Clear();
			destroyQueue.Clear();
			SceneLoaded = false;
			FrameCount = 0;
		}

		internal static void Register(GameObject go) { Objects.Add(go); }

		/// <summary>Takes the object and its children out of the scene: they become a prefab asset.</summary>
		internal static void MakePrefab(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject go in all)
			{
				if (go.m_isPrefab) continue;
				go.m_isPrefab = true;
				Objects.Remove(go);
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour) { MonoBehaviour b = (MonoBehaviour)c; Behaviours.Remove(b); b.m_running = false; StopCoroutines(b); }
					if (c is Renderer) Renderer.All.Remove((Renderer)c);
				}
			}
		}

		#region Messages
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>The methods of that name the most derived class declaring it has, at any access level.</summary>
		static MethodInfo[] FindMethods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo[]>(); methodCache[type] = byName; }
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				List<MethodInfo> l = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
					if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
				if (l.Count > 0) { found = l.ToArray(); break; }
			}
			byName[name] = found;
			return found;
		}

		static MethodInfo Pick(MethodInfo[] ms, bool hasArg)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in ms)
			{
				int n = m.GetParameters().Length;
				if (n == 0 && zero == null) zero = m;
				if (n == 1 && one == null) one = m;
			}
			if (hasArg) return one ?? zero ?? ms[0];
			return zero ?? one ?? ms[0];
		}

		/// <summary>Calls the message on the behaviour if it has it; exceptions are logged as Unity does.</summary>
		internal static bool CallMessage(MonoBehaviour b, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			MethodInfo[] ms = FindMethods(b.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = Pick(ms, hasArg);
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length > 0)
			{
				args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					if (i == 0 && hasArg) args[i] = ConvertArg(arg, ps[i].ParameterType);
					else args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
				}
			}
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": " + e.Message); }
			return true;
		}

		static object CallMessage(MonoBehaviour b, string name)
		{
			object r; CallMessage(b, name, null, false, out r); return r;
		}

		internal static object ConvertArg(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			try
			{
				if (t.IsEnum) return Enum.ToObject(t, arg);
				if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception) { }
			return arg;
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>
		/// Sends a message to every MonoBehaviour of the object, enabled or not (as SendMessage and the
		/// physics and visibility messages do). Returns whether any had the method.
		/// </summary>
		internal static bool SendMessageTo(GameObject go, string name, object arg, bool hasArg, bool requireActive = true)
		{
			if (go == null || go.m_destroyed || (requireActive && !go.m_active)) return false;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed) continue;
				object r;
				if (CallMessage(b, name, arg, hasArg, out r)) received = true;
			}
			return received;
		}

		/// <summary>A message to every behaviour of every active object (network and application messages).</summary>
		internal static void Broadcast(string name, object arg, bool hasArg, bool enabledOnly)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
			{
				if (b.m_destroyed || !b.m_gameObject.m_active) continue;
				if (enabledOnly && !b.m_running) continue;
				object r; CallMessage(b, name, arg, hasArg, out r);
			}
		}
		#endregion

		#region Awake, enable, disable
		static void AwakeComponent(Component c)
		{
			GameObject go = c.m_gameObject;
			if (c.m_destroyed || go == null || !go.m_active) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
			{
				if (!c.m_awoken) { c.m_awoken = true; c.EngineAwake(); }
				return;
			}
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				CallMessage(b, "Awake");
			}
			if (b.m_enabled && !b.m_running && !b.m_destroyed && go.m_active)
			{
				b.m_running = true;
				CallMessage(b, "OnEnable");
			}
		}

		static void ActivateObject(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.m_active || go.m_destroyed) return;
				AwakeComponent(c);
			}
		}

		internal static void LoadScene()
		{
			SceneLoaded = true;
			foreach (GameObject go in Objects.ToArray())
				if (!go.m_destroyed && go.m_active) ActivateObject(go);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_destroyed || go.m_active == value) return;
			go.m_active = value;
			if (!SceneLoaded || go.m_isPrefab) return;
			if (value) { ActivateObject(go); return; }
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (b.m_running)
				{
					b.m_running = false;
					CallMessage(b, "OnDisable");
				}
			}
			// Deactivating a GameObject stops the coroutines of its behaviours.
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !go.m_active) StopCoroutines(b);
			}
		}

		internal static void EnabledChanged(Behaviour bh)
		{
			MonoBehaviour b = bh as MonoBehaviour;
			if (b == null || !SceneLoaded || !b.m_awoken || b.m_destroyed || !b.m_gameObject.m_active || b.m_gameObject.m_isPrefab) return;
			if (b.m_enabled && !b.m_running)
			{
				b.m_running = true;
				CallMessage(b, "OnEnable");
			}
			else if (!b.m_enabled && b.m_running)
			{
				b.m_running = false;
				CallMessage(b, "OnDisable");
			}
		}
		#endregion

		#region Components
		/// <summary>A class by its full name in any loaded assembly (a Java "a.b$C" is the nested class a.b+C).</summary>
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false) ?? a.GetType(name.Replace('$', '+'), false);
				if (t != null) return t;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.m_destroyed) throw new UnityException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform)) return go.m_transform;
			// [RequireComponent(typeof(Collider))] and the like: a box stands for the generic collider.
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			else if (type == typeof(Renderer)) type = typeof(MeshRenderer);
			if (type.IsAbstract) { Debug.LogError("Cannot add component of abstract type " + type.Name); return null; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !go.m_isPrefab) Behaviours.Add(b);
			if (SceneLoaded && go.m_active && !go.m_isPrefab) AwakeComponent(c);
			return c;
		}
		#endregion

		#region Instantiate
		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component) srcRoot = ((Component)original).m_gameObject;
			if (srcRoot == null)
			{
				Object asset = original.CloneAsset();
				if (asset != null) asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> clones = new List<GameObject>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			CloneObject(srcRoot, null, map, clones, pairs);

			Func<object, object> remap = o => { object r; return o != null && map.TryGetValue(o, out r) ? r : o; };
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				p.Value.CopySettings(p.Key, remap);
				if (p.Key is MonoBehaviour) Serialization.CopyFields(p.Key, p.Value, typeof(MonoBehaviour), remap);
			}

			GameObject root = clones[0];
			root.name = srcRoot.name + "(Clone)";
			root.m_transform.localPosition = srcRoot.m_transform.position;
			root.m_transform.localRotation = srcRoot.m_transform.rotation;

			if (SceneLoaded)
				foreach (GameObject go in clones)
					if (!go.m_destroyed && go.m_active) ActivateObject(go);

			return (Object)map[original];
		}

		static void CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> clones, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name); // a scene object, also when src is a prefab
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_active = src.m_active;
			dst.m_transform.SetParentRaw(parent);
			map[src] = dst;
			map[src.m_transform] = dst.m_transform;
			clones.Add(dst);
			pairs.Add(new KeyValuePair<Component, Component>(src.m_transform, dst.m_transform));
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = dst;
				dst.m_components.Add(n);
				if (n is MonoBehaviour) Behaviours.Add((MonoBehaviour)n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.m_transform.m_children.ToArray())
				if (!child.m_destroyed) CloneObject(child.m_gameObject, dst.m_transform, map, clones, pairs);
		}
		#endregion

		#region Destroy
		internal static void QueueDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !obj.m_destroyed) destroyQueue.Add(obj);
		}

		internal static void DestroyPass()
		{
			Object[] now = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in now) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour) DisableForDestroy((MonoBehaviour)c);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour && c.m_awoken) CallMessage((MonoBehaviour)c, "OnDestroy");
				go.m_transform.SetParentRaw(null);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components)
					{
						c.m_destroyed = true;
						if (c is MonoBehaviour) Behaviours.Remove((MonoBehaviour)c);
					}
					g.m_destroyed = true;
					Objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					DisableForDestroy(b);
					if (b.m_awoken) CallMessage(b, "OnDestroy");
					Behaviours.Remove(b);
				}
				comp.m_destroyed = true;
				if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DisableForDestroy(MonoBehaviour b)
		{
			if (b.m_running) { b.m_running = false; CallMessage(b, "OnDisable"); }
			StopCoroutines(b);
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.m_transform.m_children) Collect(t.m_gameObject, all);
		}
		#endregion

		#region Frame passes
		internal static void StartPass()
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
			{
				if (!b.m_running || b.m_started) continue;
				b.m_started = true;
				IEnumerator e = CallMessage(b, "Start") as IEnumerator;
				if (e != null && b.m_running) StartCoroutine(b, e);
			}
		}

		internal static void UpdatePass(string message)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (b.m_running && b.m_started && !b.m_destroyed) CallMessage(b, message);
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.m_active || owner.m_gameObject.m_isPrefab)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in Coroutines.ToArray())
				if (ReferenceEquals(co.owner, owner)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			Coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); Finish(co); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitingFor = y;
				co.yieldFrame = FrameCount;
				if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}

		/// <summary>Resumes what waits for a frame, for scaled time, for a WWW or for another coroutine.</summary>
		internal static void CoroutinePass()
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.done) continue;
				object w = co.waitingFor;
				bool ready;
				// Any yield value not matched here, a WWW among them, resumes on the first pass
				// after the frame it was yielded in, whatever its state; Unity holds a coroutine
				// that yields a WWW until the download is done.
				if (w is WaitForFixedUpdate) continue;
				else if (w is WaitForSeconds) ready = FrameCount > co.yieldFrame && Time.time >= co.resumeTime;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = FrameCount > co.yieldFrame;
				if (ready) Step(co);
			}
		}

		internal static void ResumeWaiting<T>()
		{
			foreach (Coroutine co in Coroutines.ToArray())
				if (!co.done && co.waitingFor is T) Step(co);
		}
		#endregion
	}

	/// <summary>Copies what Unity would serialize of a script when it instantiates: public or [SerializeField] fields.</summary>
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void CopyFields(object src, object dst, Type stopAt, Func<object, object> remap)
		{
			for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, remap, 0));
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(f.FieldType, true);
		}

		static bool IsSerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.IsGenericType || t.IsAbstract) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object v, Type type, Func<object, object> remap, int depth)
		{
			if (v == null) return null;
			if (v is Object) return remap(v);
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), remap, depth + 1), i);
				return n;
			}
			if (v is IList && t.IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object o in (IList)v) l.Add(CopyValue(o, et, remap, depth + 1));
				return l;
			}
			if (depth > 7) return null;
			object copy;
			try { copy = Activator.CreateInstance(t, true); }
			catch (Exception) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Declared))
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, remap, depth + 1));
			return copy;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
