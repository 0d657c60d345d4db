/*
 * Runs the courtyard stage by chaining item puzzles. Filling the ladle at the bath lets it clean
 * the bamboo. The large box opens with a four-character code and gives the small box and the
 * hairpin. The small box opens with a five-value count code and gives a key part. The hairpin is
 * split, and its part is joined with the key part into a key. The key lowers the door lock, and
 * from there finish callbacks run in order: the lock animation opens the door, and the door
 * animation starts the clear sequence. Each step holds EventLock until its dialogue or animation
 * ends.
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

public class Stage06 : BaseGameManager
{
    /// <summary>
    /// Field-placed pickups hidden when collected; the field named ladder holds the ladle.
    /// </summary>
    [Serializable]
    public class Item
    {
        public BgObjEvent ladder;  //柄杓
        public BgObjEvent bigbox;  //箱
    }

	//通常時アイテム
	[SerializeField]
	private Item item;

    private StageBehavior stagebehavior = null;

    /// <summary>
    /// Two states of the large box close-up: entry 0 shown while locked and entry 1 after opening.
    /// </summary>
    [SerializeField, Reorderable]
    private UpObjEventList largebox_opens;

    [SerializeField]
    private PointLock largebox_lock;
    /// <summary>
    /// Compared as a whole string with the PointLock's reported value in LargeBoxLockCheck.
    /// </summary>
    private string largebox_answer = "2031";

    [SerializeField, Reorderable]
    private UpObjEventList smallbox_opens;

    [SerializeField]
    private CountLock smallbox_lock;
    /// <summary>
    /// Five values compared element-wise by ListEqual; a mismatch clears the lock and shows the
    /// wrong-answer text.
    /// </summary>
    private List<int> smallbox_answer = new List<int>() { 3, 1, 0, 1, 3 };


    // 風呂での使用陶酔
    [SerializeField]
    private EscapeSystem.UpObjEvent in_water;

    // 竹の汚れのアニメ
    [SerializeField]
    private Animator bamboo_anima;

    [SerializeField]
    private Animator door = null;
    [SerializeField]
    private Animator door_lock = null;

    /// <summary>
    /// Moves to the starting background, binds StageBehavior, sets up the clear fade and callbacks,
    /// and hooks both box locks; stagebehavior must be set before any other handler runs.
    /// </summary>
    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        this.BgMove("中庭西", "中庭西");

        GetToolBar.SetLocation();

        this.stagebehavior = this.gameObject.GetComponentInChildren<StageBehavior>();
        this.stagebehavior.Init(this);

        if (this.fadetime > 0.0f && this.clearanima)
            GetClear.FadeInit (this.fadetime, () => GetClear.EventStart());

        GetClear.OnShow += this.IClean;

        this.OnBgShowEvent += (bgtag) => {
			this.OnBgShow(bgtag);
		};
		this.OnBgCloseEvent += (bgtag) => {
			this.OnBgClose(bgtag);
		};

        this.largebox_lock.OnCheck += this.LargeBoxLockCheck;
        this.smallbox_lock.OnCheck += this.SmallBoxLockCheck;
        // Each press on the small box lock closes any open dialogue silently, so stale text
        // doesn't stay over the lock.
        this.smallbox_lock.OnPushButton += () => {
            if (GetTextWindow.IsActive)
                GetTextWindow.OnClose_NoSound();
        };
    }

    /// <summary>
    /// Locks all toolbar buttons through the base fade and music start, and unlocks one frame
    /// later.
    /// </summary>
    protected override IEnumerator IFadeEnd()
    {
        this.EventLock (ToolBarType.All, true);

        yield return base.IFadeEnd();

        AudioController.PlayMusic("bgm");

        yield return null;

        this.EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// Callback for the clear screen: the dust cleanup finishes, one frame passes, and then the
    /// given continuation runs if it is not null.
    /// </summary>
    private IEnumerator IClean(Action action)
    {
        yield return this.IDustClean();

        yield return null;

        if (action != null)
            action();
    }

    /// <summary>
    /// Waits half a second, closes every close-up, shows the clear text with the toolbar locked,
    /// hides the banner if an ad manager exists, stops the music, and starts the clear screen,
    /// faded when IInit set up a fade.
    /// </summary>
    private IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        //グループ解除
        this.AllBgUpClose ();
        GetUpScreen.AllClose (false);

        this.EventLock (ToolBarType.All, true);

        //クリア文言
        yield return this.TextWindowEventShow_Stage ("クリア");

        this.EventLock (ToolBarType.All, true);

        if (AdExtension.Singleton<AdManager>.Instance != null)
            AdExtension.Singleton<AdManager>.Instance.BannerHide ();

        this.stagebehavior.BGMStop ();
        yield return null;

        if (this.fadetime > 0.0f && this.clearanima)
            GetClear.FadeStart ();
        else
            GetClear.EventStart ();
    }

	private void OnBgShow(string bgtag)
	{

	}

	private void OnBgClose(string bgtag)
	{

	}

	//セリフにアイテム参照付け
    private void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        this.stagebehavior.ArrowButtonCheck();
    }

    //小さな箱の確認
    protected override void UpCloseEvent(string upobjtag)
    {
        base.UpCloseEvent(upobjtag);

        if (upobjtag == "小さな箱" &&
            !this.smallbox_lock.IsAnswer)
            this.smallbox_lock.Init();
    }

    //柄杓ゲット
    public void OnGetLadder()
    {
        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

        item.ladder.IsActive = false;

        GetItem.ItemGet("item_6_ladder_01", "柄杓", true);
        GetUpScreen.Show("柄杓");
        TextWindowShow_Stage("柄杓ゲット");
    }

    //水使用
    public void OnBath()
    {
        // Only the ladle reacts. It is not consumed; its icon changes to the filled texture and
        // in_water becomes active.
        if (GetItem.SelectedItem != "柄杓") return;

        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

		AudioController.Play("st_6_bathwater"); 
        in_water.IsActive = true;

        GetItem.ItemTexChange("item_6_ladder_02", "柄杓");
        GetUpScreen.Show("柄杓");
        TextWindowShow_Stage("柄杓に水");
    }

    //飛び石汚れ
    public void OnStones(Animator anima)
    {
        // The tapped stone's collider is turned off first so the sweep can't be triggered again
        // while the animation plays.
        anima.GetCollider2D().enabled = false;
        this.EventLock(true, true);
        AudioController.Play("st_6_jari"); 
        anima.Play("1_0");
    }

    public void StoneAnimaFinish()
    {
        base.StartCoroutine(IStoneAnimaFinish());
    }

    /// <summary>
    /// The lock set in OnStones stays on through the gravel text and is released one frame after
    /// it.
    /// </summary>
    private IEnumerator IStoneAnimaFinish()
    {
        yield return this.TextWindowEventShow_Stage("飛び石の砂利");
        this.EventLock(true, true);

        yield return null;

        this.EventLock(false, true);
    }


    //竹の汚れ使用
    public void OnBambooWindow()
    {
        // Three outcomes: without the ladle the stain text shows; with an empty ladle nothing
        // happens; with a filled ladle it is consumed and the cleaning animation plays.
        if (GetItem.SelectedItem != "柄杓")
        {
            TextWindowShow_Stage("竹の汚れ");
            return;
        }
        else if (!this.in_water.IsActive)
        {
            return;
        }

        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

        GetItem.ItemUsed("柄杓");
        GetUpScreen.RemoveUpObj("柄杓");

		AudioController.Play("st_6_wallwater"); 
        bamboo_anima.Play("1_0");
    }

    public void BambooAnimaFinish()
    {
        base.StartCoroutine(IBambooAnimaFinish());
    }

    /// <summary>
    /// Only shows the cleaning text; OnBambooWindow sets no EventLock, so there is none to release
    /// here.
    /// </summary>
    private IEnumerator IBambooAnimaFinish()
    {
		yield return this.TextWindowEventShow_Stage("竹の汚れを取る");
    }

    //大きな箱ゲット
    public void OnGetBox()
    {
        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound ();

        item.bigbox.IsActive = false;

        GetItem.ItemGet("item_6_box_a", "大きな箱", true);
        GetUpScreen.Show("大きな箱");
        TextWindowShow_Stage("大きな箱ゲット");
    }

    //大きな箱のロック
    private void LargeBoxLockCheck(string value)
    {
        // Exact string match; a wrong code gets no reaction, unlike the small box.
        if (value == this.largebox_answer)
        {
            this.largebox_lock.IsAnswer = true;
            this.EventLock(true, true);
            base.StartCoroutine(this.IOpenLargeBox());
        }
    }

    /// <summary>
    /// After the unlock sound and input step, the lock close-up closes and the box swaps to its
    /// open state. The large box is then exchanged for the small box and the hairpin, and both are
    /// shown in one combined close-up until the text ends.
    /// </summary>
    private IEnumerator IOpenLargeBox()
    {
        yield return this.stagebehavior.IAudioLengthWait("lock_open");
        yield return this.stagebehavior.IInputSerif();

        this.EventLock(true, true);
        GetUpScreen.Close();

        this.EventLock(true, true);
        this.largebox_opens[0].IsActive = false;
        this.largebox_opens[1].IsActive = true;
        yield return CoroutineCommon.Wait(0.5f);

        //大きな箱を消す
        GetItem.ItemUsed("大きな箱");

        //取得処理
        GetItem.ItemGet("item_6_box_b", "小さな箱", true);
        GetItem.ItemGet("item_6_feeling_1", "かんざし", true);

        //表示処理
        GetUpScreen.Show(false, "小さな箱とかんざし");
        GetUpScreen.RemoveUpObj("大きな箱");
        yield return TextWindowEventShow_Stage("小さな箱とかんざしゲット");

		//メニューを閉じます
		GetUpScreen.Close ();

        this.EventLock(true, true);

        yield return null;

        this.EventLock(false, true);
    }

    //小さな箱のロック
    private void SmallBoxLockCheck(List<int> values)
    {
        // Correct values mark the lock solved and start the opening; otherwise the entered values
        // are cleared and the shared wrong-answer text shows.
        if (values.ListEqual(this.smallbox_answer))
        {
            this.smallbox_lock.IsAnswer = true;
            this.EventLock(true, true);
            base.StartCoroutine(this.IOpenSmallBox());
        }
        else
        {
            this.smallbox_lock.Clear();
            TextWindowShow_Common("間違い");
        }
    }

    /// <summary>
    /// Same pattern as the large box: the open state is shown, the small box is consumed, and the
    /// key part is given and shown before input is released.
    /// </summary>
    private IEnumerator IOpenSmallBox()
    {
        yield return this.stagebehavior.IAudioLengthWait("lock_open");
        yield return this.stagebehavior.IInputSerif();

        this.EventLock(true, true);
        GetUpScreen.Close();

        this.EventLock(true, true);
        this.smallbox_opens[0].IsActive = false;
        this.smallbox_opens[1].IsActive = true;
        yield return CoroutineCommon.Wait(0.5f);

        //小さな箱を消す
        GetItem.ItemUsed("小さな箱");

        //取得処理
        GetItem.ItemGet("item_6_key_parts", "鍵のパーツ", true);

        //表示処理
        GetUpScreen.Show("鍵のパーツ");
        GetUpScreen.RemoveUpObj("小さな箱");
        yield return TextWindowEventShow_Stage("鍵のパーツゲット");

        this.EventLock(true, true);

        yield return null;

        this.EventLock(false, true);
    }

    //かんざし分離
    public void OnFeelingSplit()
    {
        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

        //io
        GetItem.ItemUsed(new string[] { "かんざし", "かんざし拡大" });
        GetItem.ItemGet("item_6_feeling_2", "かんざしのパーツ", true);

        //表示処理
        GetUpScreen.Show("かんざしのパーツ");
        GetUpScreen.RemoveUpObj (new string[]{ "かんざし", "かんざし拡大" });

        TextWindowShow_Stage("かんざしを分解");
    }

    //かんざし結合
    public void OnFeelingBond()
    {
        // The two parts may be paired in either order; only when one of the checks holds are both
        // consumed and the key given, and otherwise the tap does nothing.
        bool bond_one = this.stagebehavior.IsItemtoUp("かんざしのパーツ", "鍵のパーツ");
        bool bond_two = this.stagebehavior.IsItemtoUp("鍵のパーツ", "かんざしのパーツ");
        if (bond_one || bond_two)
        {
            if (GetTextWindow.IsActive)
                GetTextWindow.OnClose_NoSound();

            //io
            GetItem.ItemUsed(new string[] { "かんざしのパーツ", "鍵のパーツ" });
            GetItem.ItemGet("item_6_feeling_3", "鍵", true);

            //表示処理
            GetUpScreen.Show("鍵");
            GetUpScreen.RemoveUpObj (new string[]{ "かんざしのパーツ", "鍵のパーツ" });

            TextWindowShow_Stage("鍵を結合");
        }
    }

    //鍵使用
    public void OnUseKey()
    {
        // Without the key selected, only the lock description shows. With it, the key is consumed
        // and the door sequence starts.
        if (GetItem.SelectedItem != "鍵")
        {
            TextWindowShow_Common("錠");
            return;
        }

        if (GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

        GetItem.ItemUsed("鍵");
        GetUpScreen.RemoveUpObj("鍵");

        this.EventLock(true, true);

        base.StartCoroutine(this.IPlayDoorLock());
    }

    /// <summary>
    /// Plays the lock's down animation after the unlock sound and input step; the lock stays on
    /// until the clear sequence.
    /// </summary>
    private IEnumerator IPlayDoorLock()
    {
        yield return this.stagebehavior.IAudioLengthWait("lock_open");
        yield return this.stagebehavior.IInputSerif();

        this.EventLock(true, true);
        this.door_lock.Play("down");
    }

    /// <summary>
    /// Continues the chain after the lock animation by starting IOpenDoor.
    /// </summary>
    public void DoorLockAnimaFinish()
    {
        base.StartCoroutine(this.IOpenDoor());
    }

    private IEnumerator IOpenDoor()
    {
        this.EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("door");
        this.door.Play("open");
    }

    /// <summary>
    /// Starts IClear once the door has opened; this is the only path to the stage clear here.
    /// </summary>
    public void DoorAnimaFinish()
    {
        base.StartCoroutine(this.IClear());
    }
}
