/*
 * Builds the stage-select screen. UIStageSelect makes one UIStageLevel button per entry in labels:
 * the scene's base button serves as the first, and copies of it under the same parent serve as the
 * rest. Each level's release and clear state is read from PlayerPrefs. A tap on a released button
 * reports its 1-based Index to OnButtonTap, which turns it into a scene name and runs the move
 * sound and the fade transition. The istap flag and CameraFade.IsActive together gate taps, so
 * only one transition starts.
 */
using EscapeSystem;
using Malee;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace UI.StageSelect
{
	[System.Serializable]
	public class UIStageLevelList : ReorderableArray<UIStageLevel> { }

	public class UIStageSelect : MonoBehaviour {
		bool istap;
		[SerializeField] UIStageLevel baselevel;
		[Reorderable, SerializeField] StageExtension.StringList labels;
		// Use this for initialization
		void Awake() {
			// On first launch the stage 1 key is created as 1, so Init always shows stage 1
			// unlocked.
			if (!PlayerPrefs.HasKey("stage1_release")) {
				PlayerPrefs.SetInt("stage1_release", 1);
			}
		}

		IEnumerator Start() {
			AudioController.PlayMusic("op_end");
			if (!CameraFade.IsActive) {
				CameraFade.SetCameraActive(true);
			}
			yield return StartCoroutine(Init());
			// IOnButton sets IsFadeLock before its transition. When Start finds the lock set, it
			// skips its own fade and only clears the lock.
			if (!CameraFade.IsFadeLock) {
				yield return CameraFade.Start(CameraFade.Mode.Out, Constans.FadeInterval);
			} else {
				CameraFade.IsFadeLock = false;
			}
			// Integer Random.Range(0, 100) yields 0 to 99, so a "stselect_showrate" of 30 shows
			// the ad on about 30% of visits.
			if (AdExtension.Singleton<AdInterstitial>.Instance != null && UnityEngine.Random.Range(0, 100) < Act.ActData.GetInt("stselect_showrate")) {
				AdExtension.Singleton<AdInterstitial>.Instance.StageSelectAdShow();
			}
		}

		IEnumerator Init() {
			Color fontcolor = Color.white;
			ColorUtility.TryParseHtmlString("#4C2D1E", out fontcolor);
			UIGrid grid = baselevel.Parent.GetComponent<UIGrid>();
			for (int i = 0; i < this.labels.Length; i++) {
				UIStageLevel newlevel = null;
				// Entry 0 reuses the base button itself; later entries are copies added under its
				// Parent.
				if (i == 0) {
					newlevel = baselevel.GetComponent<UIStageLevel>();
				} else {
					newlevel = NGUITools.AddChild(baselevel.Parent, baselevel.gameObject).GetComponent<UIStageLevel>();
				}
				newlevel.Index = i + 1;
				newlevel.OnButtonClick += OnButtonTap;
				// Keys are 1-based: i = 2 reads "stage3_release" and, if that level is released,
				// "stage3_clear".
				string releasetag = PublicMethod.StringBuild("stage", i + 1, "_release");
				bool isrelease = PlayerPrefs.GetInt(releasetag, 0) == 1;
				newlevel.SetRelease(isrelease, this.labels[i]);
				if (newlevel.IsRelease) {
					newlevel.Selection = this.labels[i];
					string cleartag = PublicMethod.StringBuild("stage", i + 1, "_clear");
					newlevel.IsClear = PlayerPrefs.GetInt(cleartag, 0) == 1;
				} else {
					// Locked levels never show the clear mark, even if a clear key is stored.
					newlevel.IsClear = false;
				}
				grid.AddChild(newlevel.Cache);
				// Yields one frame per button, spreading creation over frames. Reposition runs
				// once, after every button has been added.
				yield return null;
			}
			if (grid != null) {
				grid.Reposition();
			}
			yield return null;
		}

		public void OnStage(int index) {

		}

		public void OnHome() {
			// istap is set in IOnButton and never cleared in this class, so after the first
			// accepted tap every later tap on this screen is ignored.
			if (CameraFade.IsActive || istap) { return; }
			StartCoroutine(IOnButton("Home"));
		}

		public void OnButtonTap(int value) {
			if (CameraFade.IsActive || istap) { return; }
			// A value of 3 becomes "Stage03". If SceneMerge does not list that name as a stage,
			// the tap goes Home instead.
			string scene_tag = PublicMethod.StringBuild("Stage", value.ToString("d2"));
			scene_tag = SceneMerge.IsStage(scene_tag) ? scene_tag : "Home";
			StartCoroutine(IOnButton(scene_tag));
		}

		IEnumerator IOnButton(string scenename) {
			AudioController.StopMusic(0.5f);
			istap = true;
			AudioObject audio = AudioController.Play("btn_move");
			// Waits out the move sound (0.5 s when there is no clip) before the one-second
			// transition. IsFadeLock is raised first, so a Start that checks it, as
			// UIStageSelect's does, skips its own fade.
			yield return CoroutineCommon.Wait((audio != null) ? audio.clipLength : 0.5f);
			CameraFade.IsFadeLock = true;
			yield return CameraFade.Trans(1f, scenename);
		}
	}

	/// <summary>
	/// One NGUI level button of the stage picker. Released levels show white and report their
	/// Index when tapped; locked ones take pre_color and ignore taps.
	/// </summary>
	public class UIStageLevel : MonoBehaviour {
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

		/// <summary>
		/// Used by UIStageSelect.Init to add this button to the grid.
		/// </summary>
		public Transform Cache { get { return transform; } }

		/// <summary>
		/// Set by UIStageSelect.Init to the 1-based level number and passed unchanged to
		/// OnButtonClick.
		/// </summary>
		public int Index { get; set; }

		public bool IsRelease { get; private set; }

		/// <summary>
		/// Backed by the clear object's own active state, so reading it returns whatever last set
		/// that object.
		/// </summary>
		public bool IsClear {
			get { return clear.activeSelf; }
			set { clear.SetActive(value); }
		}

		/// <summary>
		/// Text of the caption shown only on a released level.
		/// </summary>
		public string Selection { set { selection.text = value; } }

		public event System.Action<int> OnButtonClick;

		/// <summary>
		/// The label names the level whether or not it is released.
		/// </summary>
		public void SetRelease(bool isrelease, string label) {
			IsRelease = isrelease;
			button.color = isrelease ? Color.white : pre_color;
			this.label.text = label;
			selection.gameObject.SetActive(isrelease);
		}

		/// <summary>
		/// NGUI's tap on the button's collider.
		/// </summary>
		public void OnClick() {
			// With no subscribers the tap is dropped, even on a released level.
			if (IsRelease && OnButtonClick != null)
				OnButtonClick(Index);
		}
	}
}
