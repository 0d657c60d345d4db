using EscapeSystem;
using UnityEngine;

namespace UI
{
	public enum ToolBarType {
		/// <summary>The bottom bar and the item boxes.</summary>
		All,
		/// <summary>The bottom bar only.</summary>
		Bottom,
	}

	/// <summary>
	/// How the arrows come back when the close-ups are closed.
	/// </summary>
	public enum ArrowActionType {
		/// <summary>The stage decides (BaseGameManager.ArrowButtonSwitch).</summary>
		Custom,
		/// <summary>Rooms go round, so both arrows are always shown.</summary>
		Loop,
		/// <summary>The arrows return to what they showed on this screen before the close-up.</summary>
		ScreenIndes,
	}

	/// <summary>
	/// The toolbar: location label, bottom bar and the item boxes below it.
	/// </summary>
	public class UIToolBar : MonoBehaviour
	{
		[SerializeField] UIBottombar bottombar;
		[SerializeField] ArrowActionType arrowactiontype;
		[SerializeField] UILabel location;
		BaseGameManager manager;
		ItemBox[] itemboxes;

		public UIBottombar Bottombar { get { return bottombar; } }
		public ArrowActionType GetArrowActionType { get { return arrowactiontype; } }

		/// <summary>
		/// The location shown now.
		/// </summary>
		public string Location { get; private set; }

		public void Init() {
			itemboxes = GetComponentsInChildren<ItemBox>(true);
			bottombar.Init(this);
			JoyStickActive(false);
		}

		public void Init(BaseGameManager _manager) {
			manager = _manager;
			Init();
		}

		/// <summary>
		/// 互換処理.
		/// Shows the current room.
		/// </summary>
		public void SetLocation() {
			SetLocation(manager.GetBgObj.GetBgTag);
		}

		public void SetLocation(string _location) {
			Location = _location;
			location.text = _location;
		}

		public void JoyStickActive(bool isactive) {
			if (bottombar.JoyStick != null) {
				bottombar.JoyStick.gameObject.SetActive(isactive);
			}
		}

		public void BottombarActiveSwitch() {
			bottombar.ArrowRestore();
		}

		/// <summary>
		/// Turns the toolbar's input on or off: All covers the bottom bar and the item boxes,
		/// Bottom the bottom bar only.
		/// </summary>
		public void IsToolBarActive(ToolBarType type, bool isactive) {
			bottombar.SetInput(isactive);
			if (type == ToolBarType.All) {
				for (int i = 0; i < itemboxes.Length; i++) {
					itemboxes[i].IsColl2D = isactive;
				}
			}
		}
	}
}
