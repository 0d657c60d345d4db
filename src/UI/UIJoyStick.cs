using System;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Stick for turning 3D close-ups; passes the tilt to whoever is assigned.
	/// </summary>
	public class UIJoyStick : MonoBehaviour
	{
		public Action<Vector2> JoyStickEvent { get; set; }

		/// <summary>
		/// The player tilts the stick by axis (-1 to 1 on each side).
		/// </summary>
		public void Move(Vector2 axis) {
			if (!enabled || !gameObject.activeInHierarchy || JoyStickEvent == null) { return; }
			JoyStickEvent(axis);
		}
	}
}
