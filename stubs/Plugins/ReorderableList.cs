// Stand-in for Malee's ReorderableList: ReorderableArray<T> and the [Reorderable] attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
	/// <summary>A serializable list; the host fills array (or uses a collection initializer).</summary>
	[Serializable]
	public abstract class ReorderableArray<T> : IEnumerable<T>
	{
		public List<T> array = new List<T>();

		public int Count { get { return array.Count; } }
		public int Length { get { return array.Count; } }
		public T this[int index] { get { return array[index]; } set { array[index] = value; } }

		public void Add(T item) { array.Add(item); }

		public IEnumerator<T> GetEnumerator() { return array.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ReorderableAttribute : PropertyAttribute { }
}
