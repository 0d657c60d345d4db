using System;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// A toolbar button: shown or hidden with its object, tappable only while shown and its input
	/// (the component's enabled) is on.
	/// </summary>
	public class UIButtonObj : MonoBehaviour
	{
		public event Action OnEvent;

		public bool IsActive {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		/// <summary>
		/// Sets both states at once: shown or hidden, and input on or off.
		/// </summary>
		public void SetActive(bool isactive, bool isinput) {
			IsActive = isactive;
			enabled = isinput;
		}

		/// <summary>
		/// The player's tap.
		/// </summary>
		public void OnClick() {
			if (!enabled || !gameObject.activeInHierarchy) { return; }
			Click();
		}

		protected virtual void Click() {
			if (OnEvent != null) {
				OnEvent();
			}
		}
	}
}
