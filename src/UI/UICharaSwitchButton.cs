/*
 * Keeps one global on/off setting in CharaSwitch, stored in PlayerPrefs under "ischara" and loaded
 * before the first scene loads. UICharaSwitchButton shows it as a slider button. Init puts the
 * slider and its tint into the stored state; OnSwitch plays the tween, flips and saves the
 * setting, closes an open text window and raises buttonevent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	public class CharaSwitch
	{
		public static bool IsChara { get; private set; }

		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		static void Init() {
			// A missing key counts as 1, so the setting starts on.
			IsChara = PlayerPrefs.GetInt("ischara", 1) == 1;
		}
		
		public static void Change() {
			IsChara = !IsChara;
			PlayerPrefs.SetInt("ischara", IsChara ? 1 : 0);
		}
	}

	public class UICharaSwitchButton : MonoBehaviour, IUIObject
	{
		public event Action buttonevent;
		[SerializeField] TweenPosition sliderbutton;
		[SerializeField] NGUIChildColor charaswitch;
		bool isswitch;
		BaseGameManager manager;
		Vector3 from_point, to_point;
		float duration;

		public void Init(BaseGameManager _manager) {
			manager = _manager;
			if (sliderbutton != null) {
				from_point = sliderbutton.from;
				to_point = sliderbutton.to;
				duration = sliderbutton.duration;
				// When the setting is off, the tween's ends are swapped and the knob is placed at
				// the original to point with the tween disabled. The button therefore starts at
				// the off end without animating.
				if (!CharaSwitch.IsChara) {
					sliderbutton.ResetToBeginning();
					sliderbutton.from = to_point;
					sliderbutton.to = from_point;
					sliderbutton.duration = this.duration;
					sliderbutton.enabled = false;
					sliderbutton.cachedTransform.localPosition = to_point;
				}
			}
			if (charaswitch != null) {
					charaswitch.SetColor(CharaSwitch.IsChara ? Color.white : Color.gray);
			}
		}

		public void OnSwitch() {
			AudioController.Play("btn");
			// isswitch starts false whatever the stored setting. Because the ends are swapped when
			// the setting is off, Play(true) still moves toward the other end. For example, if the
			// setting is off at Init, the first tap moves the knob to the original from point as
			// the setting turns on.
			isswitch = !isswitch;
			if (sliderbutton != null) {
				sliderbutton.Play(isswitch);
			}
			CharaSwitch.Change();
			if(charaswitch != null) {
				charaswitch.SetColor(CharaSwitch.IsChara ? Color.white : Color.gray);
			}
			// Uses manager, so Init must run before OnSwitch. An open text window is closed
			// without a sound.
			if(manager.GetTextWindow != null && manager.GetTextWindow.IsActive) {
				manager.GetTextWindow.OnClose_NoSound();
			}
			if(buttonevent != null) {
				buttonevent();
			}
		}

		public void SliderTweenFinish() {
		}
	}
}
