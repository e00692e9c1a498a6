// Replacements for Unity's Boo.Lang / Boo.Lang.Runtime and UnityScript.Lang runtimes (not their code),
// with only the members the decompiled UnityScript scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		protected int _state;
		protected T _current;
		public T Current { get { return _current; } }
		object IEnumerator.Current { get { return _current; } }
		public abstract bool MoveNext();
		public void Reset() { throw new NotSupportedException(); }
		public void Dispose() {}
		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int NormalizeArrayIndex(System.Array array, int index) { return index < 0 ? index + array.Length : index; }
		public static object Coerce(object value, Type type) { return value; }
		public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
		public static bool ToBool(object value) { return value is bool b ? b : value != null; }
		public static string op_Addition(string a, string b) { return a + b; }

		public static object GetProperty(object target, string name)
		{
			if (target is string s && name == "length") return s.Length;
			Type t = target.GetType();
			var p = t.GetProperty(name);
			if (p != null) return p.GetValue(target);
			return t.GetField(name).GetValue(target);
		}

		public static object InvokeBinaryOperator(string op, object a, object b)
		{
			bool numbers = !(a is string) && !(b is string) && a is IConvertible && b is IConvertible;
			switch (op)
			{
				case "op_Addition":
					if (!numbers) return Format(a) + Format(b);
					if (a is int ia && b is int ib) return ia + ib;
					return Convert.ToDouble(a, CultureInfo.InvariantCulture) + Convert.ToDouble(b, CultureInfo.InvariantCulture);
				case "op_GreaterThan":
					return Convert.ToDouble(a, CultureInfo.InvariantCulture) > Convert.ToDouble(b, CultureInfo.InvariantCulture);
				default: throw new NotSupportedException(op);
			}
		}
		static string Format(object o) { return o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o?.ToString(); }
	}
}

namespace UnityScript.Lang
{
	/// <summary>UnityScript's dynamic Array: a list of anything.</summary>
	public class Array : ArrayList
	{
		public Array() {}
		public int length { get { return Count; } }
	}

	public static class Extensions
	{
		public static int get_length(string s) { return s.Length; }
		public static int get_length(System.Array a) { return a.Length; }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s)
		{
			return int.TryParse(s?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int)parseFloat(s);
		}
		public static int parseInt(float f) { return (int)f; }
		public static float parseFloat(string s)
		{
			return float.TryParse(s?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		}
	}

	public static class UnityRuntimeServices
	{
		/// <summary>Calls a method by name on an object (or a static one on a type), picking the overload by the arguments.</summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			Type type = target as Type ?? target.GetType();
			var flags = BindingFlags.Public | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
			foreach (var m in type.GetMethods(flags).Where(m => m.Name == name))
			{
				var ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				var call = new object[args.Length];
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
				{
					object a = args[i];
					Type pt = ps[i].ParameterType;
					if (a == null || pt.IsInstanceOfType(a)) call[i] = a;
					else if (pt == typeof(UnityEngine.GUIContent) && a is string s) call[i] = new UnityEngine.GUIContent(s);
					else ok = false;
				}
				if (ok) return m.Invoke(target is Type ? null : target, call);
			}
			throw new MissingMethodException(type.Name, name);
		}
	}
}
