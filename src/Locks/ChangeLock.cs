using System.Collections.Generic;
using UnityEngine;
using StageExtension;

/// <summary>
/// Each part shows one of its objects and a tap changes to the next; the values are the indices
/// of the objects shown.
/// </summary>
public class ChangeLock : LockBase {
	[SerializeField]
	private List<ObjList> parts = new List<ObjList>();

	public event PushedKeyCheck OnCheck;

	protected override int PartCount { get { return parts.Count; } }

	protected override int ValueCount(int index) { return parts[index].objs.Count; }

	protected override void Show(int index, int value) {
		for (int i = 0; i < parts[index].objs.Count; i++) {
			parts[index].objs[i].SetActive(i == value);
		}
	}

	protected override void Check() {
		if (OnCheck != null) {
			OnCheck(values);
		}
	}
}
