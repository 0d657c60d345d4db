/*
 * Drives one stage scene. Init pulls the manager's background, up-screen, item and UI parts, wires
 * the bottom bar's back and arrow buttons, and initializes every IStageObject below this object.
 * Button handlers map the current background tag to a BgMoveN call, which starts IMoveBg through
 * BgMove. IMoveBg locks input, fades, calls BgShow in the fade callback, then unlocks input and
 * raises OnBgMoveFinish. The ismove flag admits one such move at a time. The remaining public
 * methods handle one-time serif lines, Session and PlayerPrefs flags, sounds, and the nested Bg01
 * shelf and drawer state.
 */
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UI;
using UnityEngine;

public class StageBehavior : MonoBehaviour {

	BaseGameManager manager;
	BgObjManager GetBg;
	UpScreenManager GetUpScreen;
	ItemManager GetItem;
	UIManager GetUI;
	UIToolBar GetToolbar;
	string st_leveltag;
	[SerializeField, MyRange(0f, 1f)] float movetime;
	[SerializeField] Color movecolor;
	/// <summary>
	/// Set by BgMove before it starts IMoveBg and cleared near the end of IMoveBg. While it is
	/// true, further BgMove calls return at once.
	/// </summary>
	bool ismove;
	
	AudioObject bgm;
	[SerializeField] Bg01 bg01;

	public UIButtonObj back {
		get; private set;
	}

	public UIBottombar.ArrowObj leftarrow {
		get; private set;
	}

	public UIBottombar.ArrowObj rightarrow {
		get; private set;
	}

	/// <summary>
	/// Raised at the end of IMoveBg with the target stage tag, after input is unlocked and after
	/// fadefinishevent has run.
	/// </summary>
	public event System.Action<string> OnBgMoveFinish;

	/// <summary>
	/// Must run before any button handler, since ArrowButtonCheck and the handlers use manager,
	/// back and the arrows without null checks. The back button starts hidden, and ArrowButtonCheck
	/// then sets all three buttons from the manager's hide rules for the current background tag.
	/// </summary>
	public void Init(BaseGameManager _manager) {
		this.manager = _manager;
		GetBg = manager.GetBgObj;
		GetUpScreen = manager.GetUpScreen;
		GetItem = manager.GetItem;
		GetUI = manager.GetUIManager;
		GetToolbar = GetUI.ToolBar;
		back = GetUI.ToolBar.Bottombar.back;
		back.OnEvent += this.MoveBgBack;
		back.IsActive = false;
		leftarrow = GetUI.ToolBar.Bottombar.LeftArrow;
		leftarrow.SetEvent(OnLeft);
		rightarrow = GetUI.ToolBar.Bottombar.RightArrow;
		rightarrow.SetEvent(OnRight);
		ArrowButtonCheck();
		st_leveltag = SceneMerge.GetActiveSceneID("stage_");
		manager.OnBgShowEvent += (bgtag) => { OnBgShow(bgtag); };
		manager.OnBgCloseEvent += (bgtag) => { OnBgClose(bgtag); };
		// Passing true also finds stage objects on inactive children, so objects that only appear
		// later are initialized too.
		IStageObject[] stageobjects = transform.GetComponentsInChildren<IStageObject>(true);
		for (int i = 0; i < stageobjects.Length; i++) {
			stageobjects[i].Init(manager);
		}
		GetUI.ToolBar.SetLocation(GetLocationName(GetBg.GetBgTag));

		bg01.Init(this);
	}
	#region Slow
	/// <summary>
	/// Holds this stage's scroll-drawer objects and shelf, and forwards StageBehavior's drawer
	/// commands to them.
	/// </summary>
	[System.Serializable]
	public class Bg01
	{
		[SerializeField, Malee.Reorderable] StageExtension.BgObjEventList scroll_drawers;
		[SerializeField] Bg01_Shelf shelf;
		StageBehavior stagebehavior;
		
		public void Init(StageBehavior parent) {
			// Registers the shelf's two checks. The top check returns true when the active scene
			// ID is 4 or more, or when "st3_shelf_open" is set in Session. The bottom check
			// returns true only when "st8_shelf_open" is set.
			shelf.OnTopCheck += () => {
				return SceneMerge.GetActiveSceneID() >= 4 || Session.GetBool("st3_shelf_open", false);
			};
			shelf.OnBottomCheck += () => {
				return Session.GetBool("st8_shelf_open", false);
			};
		}

		public void ScrollDrawerOpen(bool isopen) {
			// Needs at least two entries. Entry 0 is active while the drawer is closed and entry 1
			// while it is open, so exactly one of them is shown.
			scroll_drawers[0].IsActive = !isopen;
			scroll_drawers[1].IsActive = isopen;
		}

		public void ShelfInit() {
			shelf.Close();
		}

		public void OpenShelfTopDrawer() {
			shelf.OnTop();
		}

		public void OpenShelfBottomDrawer() {
			shelf.OnBottom();
		}
	}

	/// <summary>
	/// Unlike BgMovedEvent this method does not null-check the buttons, so it needs Init to have
	/// assigned them.
	/// </summary>
	public void ArrowButtonCheck() {
		back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);
		leftarrow.IsActive = !manager.IsLeftArrowHide(GetBg.GetBgTag);
		rightarrow.IsActive = !manager.IsRightArrowHide(GetBg.GetBgTag);
	}

	/// <summary>
	/// Ignores bgtag and re-reads GetBg.GetBgTag, so the buttons follow whatever background the
	/// manager reports at call time.
	/// </summary>
	public void BgMovedEvent(string bgtag) {
		if (back != null) {
			back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);
		}
		if (leftarrow != null) {
			leftarrow.IsActive = !manager.IsLeftArrowHide(GetBg.GetBgTag);
		}
		if (rightarrow != null) {
			rightarrow.IsActive = !manager.IsRightArrowHide(GetBg.GetBgTag);
		}
	}

	void OnLeft(string bgtag) {
		// Only one background tag has a left move; on any other tag the left arrow does nothing.
		if (GetBg.GetBgTag == "中庭南") {
			OnBg01Move();
		}
	}

	void OnRight(string bgtag) {
		
	}

	/// <summary>
	/// Maps the current background tag to its back destination. Two tags share the OnBg03Move
	/// target and two share the OnBg05Move target; unlisted tags do nothing.
	/// </summary>
	void MoveBgBack() {
		if (GetBg.GetBgTag == "廊下南") {
			OnBg02Move();
		} else if (GetBg.GetBgTag == "風呂場") {
			OnBg03Move();
		} else if (GetBg.GetBgTag == "廊下西") {
			OnBg03Move();
		} else if (GetBg.GetBgTag == "中庭西") {
			OnBg05Move();
		} else if (GetBg.GetBgTag == "広間西") {
			OnBg05Move();
		} else if (GetBg.GetBgTag == "玄関") {
			OnBg07Move();
		}
	}

	public void OnBgUpShow(string bgtag) {
		OnBgUpShow(bgtag, true);
	}

	public void OnBgUpShow(string bgtag, bool issound) {
		if (issound) {
			AudioController.Play("up");
		}
		manager.BgUp(bgtag);
	}

	void OnBgShow(string bgtag) {

	}

	/// <summary>
	/// Closing this one background tag calls Bg01.ShelfInit, which closes the shelf.
	/// </summary>
	void OnBgClose(string bgtag) {
		if (bgtag == "広間南の棚") {
			bg01.ShelfInit();
		}
	}

	public void OnItemUpShow(string uptag) {
		GetUpScreen.Show(uptag);
	}

	public void OnNoneGetItem() {
		// Random.Range with int bounds excludes the maximum, so this picks the suffix 1 or 2.
		string serifby = PublicMethod.StringBuild("入手不可_", Random.Range(1, 3));
		manager.TextWindowShow("共通", serifby);
	}

	// 背景を移動するイベント
	public IEnumerator IMoveBg(string leveltag, string stagetag) {
		yield return IMoveBg(leveltag, stagetag, null, null);
	}

	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent) {
		yield return IMoveBg(leveltag, stagetag, fadeevent, null);
	}
	/// <summary>
	/// Order matters. The text window is closed and input is locked before the fade, and the
	/// background swap happens inside the fade callback. A frame then passes before input is
	/// unlocked and the finish callbacks run.
	/// </summary>
	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent, System.Action fadefinishevent) {
		if (manager.GetTextWindow.IsActive) {
			manager.GetTextWindow.OnClose_NoSound();
		}
		manager.EventLock(true, true);
		// Stops a move sound that is still playing, so the new one starts over and its clip length
		// sets the fade time.
		if (AudioController.IsPlaying("btn_move")) {
			AudioController.Stop("btn_move");
		}
		AudioObject audioclip = AudioController.Play("btn_move");
		// The fade gets a quarter of the clip length: a 1.0 s clip gives 0.25. With no clip, the
		// 0.25 fallback gives 0.0625.
		float cliplength = (audioclip != null) ? audioclip.clipLength : 0.25f;
		yield return CameraFade.Trans(cliplength / 4f, 0f, movecolor, () => {
			BgShow(leveltag, stagetag);
			if(fadeevent != null) {
				fadeevent();
			}
		});
		yield return null;
		manager.EventLock(false, true);
		// Clears the guard set by BgMove. Callers that start IMoveBg directly never set the guard,
		// so this only matters for moves started through BgMove.
		ismove = false;
		if (fadefinishevent != null) {
			fadefinishevent();
		}
		if (OnBgMoveFinish != null) {
			OnBgMoveFinish(stagetag);
		}
		// Once the Session flag "st8_clear" is set, every finished move sets the background's
		// IsCollLock.
		if (Session.GetBool("st8_clear")) {
			GetBg.IsCollLock = true;
		}
	}

	string GetLocationName(string stagetag) {
		return stagetag;
	}

	/// <summary>
	/// manager.BgMove runs first because BgMovedEvent and BGMVolume read GetBg.GetBgTag instead of
	/// stagetag. If a background-up view is open, it is closed and the bottom toolbar hidden before
	/// the manager's own BgMovedEvent runs.
	/// </summary>
	public void BgShow(string leveltag, string stagetag) {
		manager.BgMove(leveltag, stagetag);
		GetUI.ToolBar.SetLocation(GetLocationName(stagetag));
		this.BgMovedEvent(stagetag);
		if (manager.IsBgUp) {
			manager.AllBgUpClose();
			GetUI.ToolBar.IsToolBarActive(ToolBarType.Bottom, false);
		}
		manager.BgMovedEvent(stagetag);
		BGMVolume();
	}

	void BgMove(string leveltag, string bgtag) {
		if (ismove) { return; }
		ismove = true;
		CoroutineCommon.Start(IMoveBg(leveltag, bgtag));
	}

	public void GetItemSeif(string savetag, string calltag) {
		// Runs once per savetag: the flag is set before anything is shown, so later calls with the
		// same tag do nothing. An empty calltag picks a random common line (suffix 1 or 2);
		// otherwise the line is looked up under this stage's level tag.
		if (!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			GetUpScreen.AllClose(false);
			manager.AllBgUpClose();
			string serif_select = string.Empty;
			if (string.IsNullOrEmpty(calltag)) {
				serif_select = "共通";
				calltag = PublicMethod.StringBuild("アイテム入手時_", Random.Range(1, 3));
			} else {
				serif_select = st_leveltag;
			}
			manager.TextWindowShow(serif_select, calltag);
		}
	}

	public void OnceStageSerif(string savetag, string calltag) {
		if (!Session.GetBool(savetag)) {
			Session.SetBool(savetag, true);
			manager.TextWindowShow_Stage(calltag);
		}
	}

	public IEnumerator IInputSerif(bool issuccess) {
		// Picks one of two success lines or one of two failure lines, suffix 1 or 2.
		string calltag = issuccess ? "入力_正解_" : "入力_間違う_";
		calltag = PublicMethod.StringBuild(calltag, Random.Range(1, 3));
		yield return manager.TextWindowEventShow("共通", calltag);
	}

	public IEnumerator IInputSerif() {
		yield return manager.TextWindowEventShow_Common("入力の正解または鍵を開ける");
	}

	public void InputFailed() {
		manager.TextWindowShow("共通", "入力_失敗");
	}

	public void OnSerif_Stage(string calltag) {
		manager.TextWindowShow_Stage(calltag);
	}

	public void OnSerif_Common(string calltag) {
		manager.TextWindowShow_Common(calltag);
	}

	public void SoundPlay(string audioid) {
		AudioController.Play(audioid);
	}

	/// <summary>
	/// Volume defaults to 1 and is lowered to 0.6 or 0.4 on two background tags. Nothing changes
	/// while bgm is null.
	/// </summary>
	void BGMVolume() {
		string stage = GetBg.GetBgTag;
		float value = 1f;
		if (stage == "居間") {
			value = 0.6f;
		} else if (stage == "トンネル") {
			value = 0.4f;
		}
		if (bgm != null) {
			bgm.volume = value;
		}
	}

	public void BGMStop() {
		if (bgm != null) {
			bgm.Stop(0.2f);
		}
		// Every stop here passes 0.2. The extra bell stop applies on one background tag only.
		if (GetBg.GetBgTag == "居間") {
			AudioController.Stop("bell", 0.2f);
		}
		AudioController.StopMusic(0.2f);
	}

	public IEnumerator IAudioLengthWait(string audiotag) {
		yield return IAudioLengthWait(audiotag, 0.5f);
	}

	/// <summary>
	/// Waits for the clip length plus waittime, for example 1.2 s + 0.5 s = 1.7 s. If nothing
	/// plays, it waits waittime alone.
	/// </summary>
	public IEnumerator IAudioLengthWait(string audiotag, float waittime) {
		float cliplength = waittime;
		AudioObject audio = AudioController.Play(audiotag);
		if (audio != null) {
			cliplength = audio.clipLength + waittime;
		}
		yield return CoroutineCommon.Wait(cliplength);
	}

	/// <summary>
	/// Deletes all Session data, including the move and shelf flags read in this class.
	/// </summary>
	public void Clear() {
		Session.AllDelete();
	}

	public void SetOnFlag(string flagtag) {
		Session.SetBool(flagtag, true);
	}

	public void SetOffFlag(string flagtag) {
		Session.SetBool(flagtag, false);
	}

	/// <summary>
	/// Unlike SetOnFlag, these write to PlayerPrefs as 1 or 0, the same form UIStageSelect reads
	/// for its release and clear keys.
	/// </summary>
	public void SetOnData(string flagtag) {
		PlayerPrefs.SetInt(flagtag, 1);
	}

	public void SetOffData(string flagtag) {
		PlayerPrefs.SetInt(flagtag, 0);
	}

	/// <summary>
	/// True only when both the selected item and the open up-screen object match.
	/// </summary>
	public bool IsItemtoUp(string selectitem, string upobj) {
		return GetItem.SelectedItem == selectitem && GetUpScreen.GetUpObjTag == upobj;
	}

	public void ShelfToDrawerSound(bool isshelf) {
		string audiotag = string.Empty;
		if (isshelf) {
			audiotag = "shelf_box_open";
		} else {
			audiotag = "drawer";
		}
		AudioController.Play(audiotag);
	}

	public void ScrollDrawerOpen(bool isopen) {
		bg01.ScrollDrawerOpen(isopen);
	}

	public void OpenShelfTopDrawer() {
		bg01.OpenShelfTopDrawer();
	}
	public void OpenShelfBottomDrawer() {
		bg01.OpenShelfBottomDrawer();
	}

	/// <summary>
	/// Each OnBgNMove passes the same tag as both level tag and stage tag. Calls made while a move
	/// is running are dropped by BgMove's ismove check.
	/// </summary>
	public void OnBg01Move() {
		BgMove("広間南", "広間南");
	}

	public void OnBg02Move() {
		BgMove("中庭南", "中庭南");
	}

	public void OnBg03Move() {
		BgMove("廊下南", "廊下南");
	}

	public void OnBg04Move() {
		BgMove("風呂場", "風呂場");
	}

	public void OnBg05Move() {
		BgMove("廊下西", "廊下西");
	}

	public void OnBg06Move() {
		BgMove("中庭西", "中庭西");
	}

	public void OnBg07Move() {
		BgMove("広間西", "広間西");
	}

	public void OnBg08Move() {
		BgMove("玄関", "玄関");
	}
	#endregion 
}
