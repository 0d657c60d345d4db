using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dials of 3D letters: each part shows one letter object at a time and a tap turns to the next.
/// letters[i] holds part i's characters in the order of its objects; the value is the characters
/// shown, e.g. "315".
/// </summary>
public class Text3DLock : LockBase {
	[SerializeField]
	private List<string> letters = new List<string>();
	[SerializeField]
	private List<ObjList> texts = new List<ObjList>();

	public event Action<string> OnCheck;

	protected override int PartCount { get { return texts.Count; } }

	protected override int ValueCount(int index) { return texts[index].objs.Count; }

	protected override void Show(int index, int value) {
		for (int i = 0; i < texts[index].objs.Count; i++) {
			texts[index].objs[i].SetActive(i == value);
		}
	}

	protected override void Check() {
		if (OnCheck == null) {
			return;
		}
		string value = string.Empty;
		for (int i = 0; i < values.Count; i++) {
			value += letters[i][values[i]];
		}
		OnCheck(value);
	}
}
