using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lock of parts the player taps one by one: each tap moves that part to its next value (after
/// the last, back to 0) and the whole input is reported. Parts start at 0. Once IsAnswer is set,
/// taps are ignored. The scene wires each part's tap to OnButtonTap with the part's index.
/// </summary>
public abstract class LockBase : MonoBehaviour {
	/// <summary>
	/// Objects shown for one part.
	/// </summary>
	[Serializable]
	public class ObjList {
		public List<GameObject> objs = new List<GameObject>();
	}

	protected List<int> values = new List<int>();

	public bool IsAnswer { get; set; }

	protected abstract int PartCount { get; }

	/// <summary>
	/// How many values the part cycles through.
	/// </summary>
	protected abstract int ValueCount(int index);

	protected abstract void Show(int index, int value);

	protected abstract void Check();

	protected void Awake() {
		for (int i = 0; i < PartCount; i++) {
			values.Add(0);
			Show(i, 0);
		}
	}

	public void OnButtonTap(int index) {
		if (IsAnswer) {
			return;
		}
		AudioController.Play("lock_btn");
		values[index] = (values[index] + 1) % ValueCount(index);
		Show(index, values[index]);
		Check();
	}
}
