using System;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Bottom bar of the toolbar: back, room arrows, close-up close buttons and the joystick.
	/// </summary>
	public class UIBottombar : MonoBehaviour
	{
		public enum ArrowType {
			All,
			Left,
			Right,
		}

		/// <summary>
		/// Room arrow: its handler gets the location shown on the toolbar, i.e. the current room.
		/// </summary>
		public class ArrowObj : UIButtonObj
		{
			internal UIToolBar toolbar;
			Action<string> onevent;

			public void SetEvent(Action<string> _onevent) {
				onevent = _onevent;
			}

			protected override void Click() {
				base.Click();
				if (onevent != null) {
					onevent(toolbar.Location);
				}
			}
		}

		[SerializeField] UIButtonObj backbutton;
		[SerializeField] ArrowObj leftarrow;
		[SerializeField] ArrowObj rightarrow;
		[SerializeField] UIButtonObj upclose;
		[SerializeField] UIButtonObj bgupclose;
		[SerializeField] UIJoyStick joystick;
		// Arrow states from before IsArrowActive hid them, for BottombarActiveSwitch.
		bool isleft, isright;

		public UIButtonObj back { get { return backbutton; } }
		public ArrowObj LeftArrow { get { return leftarrow; } }
		public ArrowObj RightArrow { get { return rightarrow; } }
		public UIButtonObj UpClose { get { return upclose; } }
		public UIButtonObj BgUpClose { get { return bgupclose; } }
		public UIJoyStick JoyStick { get { return joystick; } }

		internal void Init(UIToolBar toolbar) {
			leftarrow.toolbar = toolbar;
			rightarrow.toolbar = toolbar;
			isleft = leftarrow.IsActive;
			isright = rightarrow.IsActive;
		}

		/// <summary>
		/// Shows or hides the arrows; hiding remembers what was shown.
		/// </summary>
		public void IsArrowActive(ArrowType type, bool isactive) {
			if (type != ArrowType.Right) {
				if (!isactive) { isleft = leftarrow.IsActive; }
				leftarrow.IsActive = isactive;
			}
			if (type != ArrowType.Left) {
				if (!isactive) { isright = rightarrow.IsActive; }
				rightarrow.IsActive = isactive;
			}
		}

		/// <summary>
		/// Brings the arrows back to what they showed before IsArrowActive hid them.
		/// </summary>
		internal void ArrowRestore() {
			leftarrow.IsActive = isleft;
			rightarrow.IsActive = isright;
		}

		/// <summary>
		/// Turns the input of every button (and the joystick) on or off.
		/// </summary>
		internal void SetInput(bool isinput) {
			backbutton.enabled = isinput;
			leftarrow.enabled = isinput;
			rightarrow.enabled = isinput;
			upclose.enabled = isinput;
			bgupclose.enabled = isinput;
			if (joystick != null) {
				joystick.enabled = isinput;
			}
		}
	}
}
