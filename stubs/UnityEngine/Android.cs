// Stand-in for the Unity engine (not the engine itself): AndroidJavaObject / AndroidJavaClass. There
// is no Java VM: a Java class name is looked up as a C# class of the same full name in the loaded
// assemblies (e.g. galvelio.DroidBridge, com.unity3d.player.UnityPlayer in stubs/Services), and
// constructors, methods and static fields are reached by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
		internal Type m_type;
		internal object m_instance;

		/// <summary>new ClassName(args...) of the C# stand-in of that Java class.</summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			m_type = ResolveClass(className);
			args = Unwrap(args ?? new object[0]);
			foreach (ConstructorInfo c in m_type.GetConstructors(BindingFlags.Instance | Any))
			{
				object[] call;
				if (Fit(c.GetParameters(), args, out call)) { m_instance = c.Invoke(call); return; }
			}
			throw new Exception("java.lang.NoSuchMethodError: no constructor of " + className + " takes " + args.Length + " argument(s)");
		}

		internal AndroidJavaObject(Type type, object instance) { m_type = type; m_instance = instance; }

		internal static Type ResolveClass(string className)
		{
			Type t = Engine.FindType(className == null ? null : className.Replace('/', '.'));
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, args, false)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, args, true)); }

		public T Get<T>(string fieldName) { return Result<T>(GetMember(fieldName, false)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(GetMember(fieldName, true)); }
		public void Set<T>(string fieldName, T val) { SetMember(fieldName, val, false); }
		public void SetStatic<T>(string fieldName, T val) { SetMember(fieldName, val, true); }

		public void Dispose() { }

		object Invoke(string methodName, object[] args, bool isStatic)
		{
			args = Unwrap(args ?? new object[0]);
			BindingFlags flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
			foreach (MethodInfo m in m_type.GetMethods(flags))
			{
				if (m.Name != methodName) continue;
				object[] call;
				if (!Fit(m.GetParameters(), args, out call)) continue;
				try { return m.Invoke(m.IsStatic ? null : m_instance, call); }
				catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			}
			throw new Exception("java.lang.NoSuchMethodError: no method with name='" + methodName + "' taking " + args.Length + " argument(s) in class " + m_type.FullName);
		}

		object GetMember(string name, bool isStatic)
		{
			BindingFlags flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo f = m_type.GetField(name, flags);
			if (f != null) return f.GetValue(isStatic ? null : m_instance);
			PropertyInfo p = m_type.GetProperty(name, flags);
			if (p != null) return p.GetValue(isStatic ? null : m_instance, null);
			throw new Exception("java.lang.NoSuchFieldError: no field with name='" + name + "' in class " + m_type.FullName);
		}

		void SetMember(string name, object value, bool isStatic)
		{
			BindingFlags flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			value = Unwrap(new object[] { value })[0];
			FieldInfo f = m_type.GetField(name, flags);
			if (f != null) { f.SetValue(isStatic ? null : m_instance, Engine.ConvertArg(value, f.FieldType)); return; }
			PropertyInfo p = m_type.GetProperty(name, flags);
			if (p != null) { p.SetValue(isStatic ? null : m_instance, Engine.ConvertArg(value, p.PropertyType), null); return; }
			throw new Exception("java.lang.NoSuchFieldError: no field with name='" + name + "' in class " + m_type.FullName);
		}

		static object[] Unwrap(object[] args)
		{
			object[] r = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject j = args[i] as AndroidJavaObject;
				r[i] = j != null && j.m_instance != null ? j.m_instance : args[i];
			}
			return r;
		}

		static bool Fit(ParameterInfo[] ps, object[] args, out object[] call)
		{
			call = null;
			if (ps.Length != args.Length) return false;
			object[] c = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				Type pt = ps[i].ParameterType;
				object a = args[i];
				if (a == null) { if (pt.IsValueType) return false; c[i] = null; continue; }
				if (pt.IsInstanceOfType(a)) { c[i] = a; continue; }
				object conv = Engine.ConvertArg(a, pt);
				if (conv == null || !pt.IsInstanceOfType(conv)) return false;
				c[i] = conv;
			}
			call = c;
			return true;
		}

		static T Result<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T) return (T)value;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value.GetType(), value);
			if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
			return (T)Engine.ConvertArg(value, typeof(T));
		}
	}

	/// <summary>A Java class: its static methods and fields.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(ResolveClass(className), null) { }
	}
}
