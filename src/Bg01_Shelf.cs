using System;
using UnityEngine;

/// <summary>
/// The shelf in 広間南: its top and bottom drawers open only when their check allows it.
/// </summary>
public class Bg01_Shelf : MonoBehaviour {
	[SerializeField] GameObject top;
	[SerializeField] GameObject bottom;

	public event Func<bool> OnTopCheck;
	public event Func<bool> OnBottomCheck;

	public void Close() {
		top.SetActive(false);
		bottom.SetActive(false);
	}

	public void OnTop() {
		if (OnTopCheck != null && OnTopCheck()) {
			top.SetActive(true);
		}
	}

	public void OnBottom() {
		if (OnBottomCheck != null && OnBottomCheck()) {
			bottom.SetActive(true);
		}
	}
}
