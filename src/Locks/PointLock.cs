using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each part lights 0 up to all of its points, one more per tap; the value is the lit counts
/// written one digit per part, e.g. "2031".
/// </summary>
public class PointLock : LockBase {
	[SerializeField]
	private List<ObjList> points = new List<ObjList>();

	public event Action<string> OnCheck;

	protected override int PartCount { get { return points.Count; } }

	protected override int ValueCount(int index) { return points[index].objs.Count + 1; }

	protected override void Show(int index, int value) {
		for (int i = 0; i < points[index].objs.Count; i++) {
			points[index].objs[i].SetActive(i < value);
		}
	}

	protected override void Check() {
		if (OnCheck != null) {
			OnCheck(string.Concat(values));
		}
	}
}
