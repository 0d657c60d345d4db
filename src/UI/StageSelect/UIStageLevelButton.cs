using System;
using UnityEngine;

namespace UI.StageSelect
{
	/// <summary>
	/// One NGUI level button of the stage picker. Released levels show white and report their
	/// Index when tapped; locked ones take pre_color and ignore taps.
	/// </summary>
	public class UIStageLevel : MonoBehaviour
	{
		[SerializeField] GameObject parent;
		[SerializeField] UIWidget button;
		[SerializeField] UILabel label;
		[SerializeField] UILabel selection;
		[SerializeField] GameObject clear;
		[SerializeField] Color pre_color = Color.gray;

		/// <summary>
		/// The grid the buttons are laid out in.
		/// </summary>
		public GameObject Parent { get { return parent; } }

		public Transform Cache { get { return transform; } }

		public int Index { get; set; }

		public bool IsRelease { get; private set; }

		public bool IsClear {
			get { return clear.activeSelf; }
			set { clear.SetActive(value); }
		}

		/// <summary>
		/// Text of the caption shown only on a released level.
		/// </summary>
		public string Selection { set { selection.text = value; } }

		public event Action<int> OnButtonClick;

		/// <summary>
		/// The label names the level whether or not it is released.
		/// </summary>
		public void SetRelease(bool isrelease, string label)
		{
			IsRelease = isrelease;
			button.color = isrelease ? Color.white : pre_color;
			this.label.text = label;
			selection.gameObject.SetActive(isrelease);
		}

		/// <summary>
		/// NGUI's tap on the button's collider.
		/// </summary>
		public void OnClick()
		{
			if (IsRelease && OnButtonClick != null)
				OnButtonClick(Index);
		}
	}
}
