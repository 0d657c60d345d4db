using System.Collections.Generic;
using UnityEngine;
using StageExtension;

/// <summary>
/// Switches that a tap turns on or off; the values are 1 for on and 0 for off, shown by each
/// switch's on object.
/// </summary>
public class ToggleLock : LockBase {
	[SerializeField]
	private List<GameObject> ons = new List<GameObject>();

	public event PushedKeyCheck OnCheck;

	protected override int PartCount { get { return ons.Count; } }

	protected override int ValueCount(int index) { return 2; }

	protected override void Show(int index, int value) {
		ons[index].SetActive(value == 1);
	}

	protected override void Check() {
		if (OnCheck != null) {
			OnCheck(values);
		}
	}
}
