// Stand-in for the Unity engine (not the engine itself): AndroidJavaObject / AndroidJavaClass. There
// is no Java VM: a Java class name is looked up as a C# class of the same full name in the loaded
// assemblies (e.g. galvelio.DroidBridge, com.unity3d.player.UnityPlayer in stubs/Services), and
// constructors, methods and static fields are reached by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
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

		/// <summary>Calls the method of that name whose parameters take the arguments.</summary>
		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, args)); }
		/// <summary>A static field or property of the class.</summary>
		public T GetStatic<T>(string fieldName) { return Result<T>(GetStatic(fieldName)); }

		object Invoke(string methodName, object[] args)
		{
			args = Unwrap(args ?? new object[0]);
			foreach (MethodInfo m in m_type.GetMethods(BindingFlags.Instance | BindingFlags.Static | Any))
			{
				object[] call;
				if (m.Name != methodName || !Fit(m.GetParameters(), args, out call)) continue;
				try { return m.Invoke(m.IsStatic ? null : m_instance, call); }
				catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			}
			throw new Exception("java.lang.NoSuchMethodError: no method with name='" + methodName + "' taking " + args.Length + " argument(s) in class " + m_type.FullName);
		}

		object GetStatic(string name)
		{
			FieldInfo f = m_type.GetField(name, BindingFlags.Static | Any);
			if (f != null) return f.GetValue(null);
			PropertyInfo p = m_type.GetProperty(name, BindingFlags.Static | Any);
			if (p != null) return p.GetValue(null, null);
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

	/// <summary>A Java class: its static fields.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(ResolveClass(className), null) { }
	}
}
