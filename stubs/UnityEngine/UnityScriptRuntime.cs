// Stand-in for the UnityScript runtime library (UnityScript.Lang): the dynamic Array, late-bound calls and built-in functions.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	// UnityScript's growable, untyped list.
	public class Array : CollectionBase
	{
		public Array(params object[] items) { AddRange(items); }

		public static implicit operator Array(System.Array items) { var a = new Array(); a.AddRange(items); return a; }

		public object this[int index] { get { return InnerList[index]; } }
		public int length { get { return Count; } }

		public void Add(object value) { InnerList.Add(value); }
		public int Push(object value) { InnerList.Add(value); return Count; }
		public void AddRange(IEnumerable items) { foreach (object item in items) InnerList.Add(item); }
		public void Sort() { InnerList.Sort(); }

		public object Pop() { object last = InnerList[Count - 1]; InnerList.RemoveAt(Count - 1); return last; }
		public object Shift() { object first = InnerList[0]; InnerList.RemoveAt(0); return first; }
	}

	public static class UnityRuntimeServices
	{
		// A late-bound call from a script; a coroutine method called on a script (scriptBaseType) starts as a coroutine.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			if (result is IEnumerator routine && target is UnityEngine.MonoBehaviour script && scriptBaseType.IsInstanceOfType(target))
				return script.StartCoroutine(routine);
			return result;
		}

		// A field or property by name, public or not.
		public static object GetProperty(object target, string name) { return RuntimeServices.GetProperty(target, name); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value); }
	}

	public static class Extensions
	{
		public static int get_length(string value) { return value.Length; }
	}
}
