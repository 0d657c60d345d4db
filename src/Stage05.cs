/*
 * Runs one escape-room stage: it sets up the opening view, hooks the lock and clear-screen
 * callbacks, and responds to taps that collect items or use the selected one on scene objects. Two
 * stones placed into a box open it, the scoop digs the bonsai, and the paper is soaked in the
 * bath. Solving the door lock opens the door, whose finish call starts the clear sequence. Timed
 * steps run as coroutines, and each one holds EventLock on until its dialogue or animation is
 * done. IInit must finish before any handler runs, because they all use stagebehavior.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

using Malee;
using UI;
using EscapeSystem;
using StageExtension;

public class Stage05 : BaseGameManager
{
    /// <summary>
    /// Pickup objects for this stage; each is hidden once collected, and every entry in ornaments
    /// is hidden by a single pickup.
    /// </summary>
    [Serializable]
    public class Item
    {
        public BgObjEvent stone_a;
        public BgObjEvent scoop;
        public BgObjEvent paper;
        [Reorderable]
        public BgObjEventList ornaments;
    }

    [SerializeField]
    private Item item;

    private StageBehavior stagebehavior = null;

    [SerializeField, Reorderable]
    private BgObjEventList boxs;

    [SerializeField, Reorderable]
    private BgObjEventList box_parts;

    [SerializeField]
    private Animator bonsai_anima = null;

    [SerializeField]
    private SpriteLock door_lock;
    /// <summary>
    /// Three values that DoorLockCheck compares with the lock's input through ListEqual; any other
    /// sequence is simply ignored.
    /// </summary>
    private List<int> doorlock_answer = new List<int>() { 3, 7, 5 };

    [SerializeField]
    private Animator door = null;

    /// <summary>
    /// At the end of IOpenDoor, bgdoor takes bgdoor_target's local position and scale.
    /// </summary>
    [SerializeField]
    private Transform bgdoor;
    [SerializeField]
    private Transform bgdoor_target;

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        this.BgMove("廊下西", "廊下西");

        GetToolBar.SetLocation();

        // stagebehavior is looked up among the children here, so MoveButtonSwitch, IClear and the
        // lock and box coroutines need IInit to have run first.
        this.stagebehavior = this.gameObject.GetComponentInChildren<StageBehavior>();
        this.stagebehavior.Init(this);

        // The same fadetime/clearanima test is repeated in IClear, so a fade set up here is always
        // the one started there.
        if (this.fadetime > 0.0f && this.clearanima)
            GetClear.FadeInit(this.fadetime, () => GetClear.EventStart());

        // The clear screen calls IClean with a continuation; IClean runs that continuation only
        // after the dust cleanup and one extra frame.
        GetClear.OnShow += this.IClean;

        this.OnBgShowEvent += (bgtag) => {
            this.OnBgShow(bgtag);
        };
        this.OnBgCloseEvent += (bgtag) => {
            this.OnBgClose(bgtag);
        };

        this.door_lock.OnCheck += this.DoorLockCheck;
    }

    /// <summary>
    /// Locks every toolbar button while the base fade finishes, starts the music, and unlocks one
    /// frame later.
    /// </summary>
    protected override IEnumerator IFadeEnd()
    {
        this.EventLock(ToolBarType.All, true);

        yield return base.IFadeEnd();

        AudioController.PlayMusic("bgm");

        yield return null;

        this.EventLock(ToolBarType.All, false);
    }

    private IEnumerator IClean(Action action)
    {
        yield return this.IDustClean();

        yield return null;

        if (action != null)
            action();
    }

    /// <summary>
    /// Waits half a second, closes all close-ups, shows the clear text, hides the banner if an ad
    /// manager exists, stops the music, and then starts the clear screen with or without a fade.
    /// </summary>
    private IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        //グループ解除
        this.AllBgUpClose();
        GetUpScreen.AllClose(false);

        this.EventLock(ToolBarType.All, true);

        //クリア文言
        yield return this.TextWindowEventShow_Stage("クリア");

        // The lock is applied again after the text event returns and stays on until the clear
        // screen starts.
        this.EventLock(ToolBarType.All, true);

        if (AdExtension.Singleton<AdManager>.Instance != null)
            AdExtension.Singleton<AdManager>.Instance.BannerHide();

        this.stagebehavior.BGMStop();
        yield return null;

        if (this.fadetime > 0.0f && this.clearanima)
            GetClear.FadeStart();
        else
            GetClear.EventStart();
    }

    private void OnBgShow(string bgtag)
    {

    }

    private void OnBgClose(string bgtag)
    {
        // Leaving the box view puts the box back in its closed state without a sound, so the next
        // visit shows it closed and the first tap reopens it through OnBox.
        if (bgtag == "廊下西の箱")
        {
            this.OpenBox(false, false);
        }
    }

    //セリフにアイテム参照付け
    private void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        this.stagebehavior.ArrowButtonCheck();
    }

	/// <summary>
	/// All ornament objects are hidden together, so whichever one was tapped, none is left to
	/// collect.
	/// </summary>
	public void OnGetOrnament()
	{
		for(int i = 0; i < this.item.ornaments.Count; i++)
		{
			item.ornaments[i].IsActive = false;
		}

        GetItem.ItemGet("item_5_ornament", "置物", true);
        GetUpScreen.Show("置物");
        TextWindowShow_Stage("置物ゲット");
    }

    //真ん中石ゲット
    public void OnGetStoneA()
    {
        this.item.stone_a.IsActive = false;

        GetItem.ItemGet("item_5_stone", "石A", true);
        GetUpScreen.Show("石A");
        TextWindowShow_Stage("石ゲット");
    }

    //右側石ゲット
    public void OnGetStoneB()
    {
        // Stone B is a trade: the ornament is used up and its close-up is removed, and stone B
        // takes its place.
        GetItem.ItemUsed(new string[] { "置物" });

        GetItem.ItemGet("item_5_stone", "石B", true);
        GetUpScreen.Show("石B");
        GetUpScreen.RemoveUpObj(new string[] { "置物" });
        TextWindowShow_Stage("石ゲット");
    }

	//石使用箇所
	public void OnBox()
	{
        // 石が二つ入っていたら開く
        if (this.box_parts[0].IsActive &&
            this.box_parts[1].IsActive)
        {
            // Both stones are already in place, for example on a revisit after OnBgClose closed
            // the box, so the box reopens at once with its sound.
            this.OpenBox(true);
            return;
        }

        // Any open dialogue is closed first so that the stone placement or the refusal text
        // replaces it.
        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

        // Stone A fills slot 0 and stone B fills slot 1, and each stone is consumed when placed;
        // with any other selection the box says it won't open.
        if (GetItem.SelectedItem == "石A")
        {
            this.box_parts[0].IsActive = true;

            GetItem.ItemUsed("石A");
            GetUpScreen.RemoveUpObj("石A");
        }
		else if(GetItem.SelectedItem == "石B")
        {
            this.box_parts[1].IsActive = true;

            GetItem.ItemUsed("石B");
            GetUpScreen.RemoveUpObj("石B");
        }
		else
		{
            TextWindowShow_Common("開かない");
		}

        // 両方セットできたら開く
        bool complete = true;
        // The box opens only when every slot is active; placing the second stone, in either order,
        // makes this true and starts IOpenBox.
        for (int i = 0; i < this.box_parts.Count; ++i)
            complete = (complete && this.box_parts[i].IsActive);

        if (complete)
        {
            this.EventLock(true, true);
            base.StartCoroutine(this.IOpenBox());
        }
	}

    //箱開ける
    private IEnumerator IOpenBox()
    {
        // Waits for the lock-open sound to finish and for IInputSerif, and then opens the box and
        // releases the lock one frame later.
        yield return this.stagebehavior.IAudioLengthWait("lock_open");
        yield return this.stagebehavior.IInputSerif();

        this.EventLock(true, true);
        this.OpenBox(true);

        yield return null;

        this.EventLock(false, true);
    }

    private void OpenBox(bool isopen)
    {
        this.OpenBox(isopen, true);
    }
    /// <summary>
    /// issound selects whether the drawer sound plays; OnBgClose passes false so a silent reset
    /// makes no noise.
    /// </summary>
    private void OpenBox(bool isopen, bool issound)
    {
        if (issound)
            this.stagebehavior.ShelfToDrawerSound(false);

        // boxs[0] is the closed sprite and boxs[1] the open one; exactly one of the two is active.
        this.boxs[0].IsActive = !isopen;
        this.boxs[1].IsActive = isopen;
    }

    //スコップゲット
    public void OnGetScoop()
    {
        item.scoop.IsActive = false;

        GetItem.ItemGet("item_5_scoop", "スコップ", true);
        GetUpScreen.Show("スコップ");
        TextWindowShow_Stage("スコップゲット");
    }

    //スコップ使用
    public void OnUseScoop(BgObjEvent bonsai_dirt)
    {
        // The tap is ignored unless the scoop is selected. The dirt's collider is then turned off
        // so it can't be dug twice.
        if (GetItem.SelectedItem != "スコップ") return;

        bonsai_dirt.IsColl = false;

        GetItem.ItemUsed("スコップ");
        GetUpScreen.RemoveUpObj("スコップ");

        EventLock(true, true);
        AudioController.Play("st_5_dig");
        // The lock stays on until BonsaiAnimaFninsh has shown the digging text.
        this.bonsai_anima.Play("event");
    }

    public void BonsaiAnimaFninsh()
    {
        base.StartCoroutine(IBonsaiAnimaFninsh());
    }

    private IEnumerator IBonsaiAnimaFninsh()
    {
        yield return this.TextWindowEventShow_Stage ("穴を掘る");

        yield return null;

        this.EventLock(false, true);
    }

    //紙ゲット
    public void OnGetPaper()
    {
        item.paper.IsActive = false;

        GetItem.ItemGet("item_5_paper_1", "紙", true);
        GetUpScreen.Show("紙");
        TextWindowShow_Stage("紙ゲット");
    }

    //風呂使用
    public void OnBath()
    {
        // The paper is not consumed outright; it is swapped for the wet paper, and the close-up
        // moves to the new item.
        if (GetItem.SelectedItem != "紙") return;

        GetItem.ItemUsed("紙");

        GetItem.ItemGet("item_5_paper_2", "濡れた紙", true);
        GetUpScreen.Show("濡れた紙");
        GetUpScreen.RemoveUpObj("紙");
        TextWindowShow_Stage("濡れた紙ゲット");
    }

    //錠の確認
    private void DoorLockCheck(List<int> values)
    {
        // On a match the lock is marked solved and input is locked before the door sequence
        // starts; a wrong entry gets no reaction.
        if (values.ListEqual(this.doorlock_answer))
        {
            this.door_lock.IsAnswer = true;
            this.EventLock(true, true);
            base.StartCoroutine(this.IOpenDoor());
        }
    }

    private IEnumerator IOpenDoor()
    {
        // After the unlock sound and the input step, the close-up closes. After half a second the
        // door sound and open animation play, and the background door is moved to its target.
        yield return this.stagebehavior.IAudioLengthWait("lock_open");
        yield return this.stagebehavior.IInputSerif();

        this.EventLock(true, true);
        this.OnBgUpClose();

        this.EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        //expand bg doors
        AudioController.Play("door");
        this.door.Play("open");

        this.bgdoor.transform.localPosition = this.bgdoor_target.transform.localPosition;
        this.bgdoor.transform.localScale = this.bgdoor_target.transform.localScale;
    }

    /// <summary>
    /// Starts IClear; nothing else in this class starts it, so the stage clears only through this
    /// call.
    /// </summary>
    public void DoorAnimaFinish()
    {
        base.StartCoroutine(this.IClear());
    }
}
