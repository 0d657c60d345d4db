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
		/// Sets both states at once: input locked or not, and shown or hidden.
		/// </summary>
		public void SetActive(bool islock, bool isactive) {
			enabled = !islock;
			IsActive = isactive;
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
