// Stand-in for the UnityScript runtime library (UnityScript.Lang): the dynamic Array.
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's growable, untyped list.
	public class Array : CollectionBase
	{
		public Array(params object[] items) { AddRange(items); }

		public static implicit operator Array(System.Array items) { var a = new Array(); a.AddRange(items); return a; }

		/// <summary>
		/// Read-only here, unlike UnityScript's Array, whose indexer also sets elements.
		/// </summary>
		public object this[int index] { get { return InnerList[index]; } }
		public int length { get { return Count; } }

		public void Add(object value) { InnerList.Add(value); }
		public int Push(object value) { InnerList.Add(value); return Count; }
		public void AddRange(IEnumerable items) { foreach (object item in items) InnerList.Add(item); }
		public void Sort() { InnerList.Sort(); }

		public object Pop() { object last = InnerList[Count - 1]; InnerList.RemoveAt(Count - 1); return last; }
		public object Shift() { object first = InnerList[0]; InnerList.RemoveAt(0); return first; }
	}
}
