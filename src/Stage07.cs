/*
 * Runs the great-hall stage. The binoculars and magnifier only let the player inspect distant
 * trees and bonsai; they are never used up. The pliers cut the birdcage wire, the bird escapes,
 * and a leaf group appears whose three leaves are collected one by one. Entering the
 * three-character code on the 3D lock opens the door, and the door's finish call starts the clear
 * sequence. As in the other stages, IInit binds StageBehavior and the callbacks, and timed steps
 * hold EventLock until their text or animation ends.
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

public class Stage07 : BaseGameManager
{
    [Serializable]
    public class Item
    {
        public BgObjEvent glass;
        public BgObjEvent pliers;
        public BgObjEvent binoculars;
    }

    [SerializeField]
    private Item item;

    private StageBehavior stagebehavior = null;

    //鳥かご
    [SerializeField]
    private Animator cagewire_anima;
    [SerializeField]
    private BgObjEvent birdcage;
    [SerializeField]
    private BgObjEvent birdcage_leaf;
    [SerializeField, Reorderable]
    private BgObjEventList birdcage_leafs;
    /// <summary>
    /// Counts collected leaves; it picks the next entry of birdcage_leafs to hide and reaches 3
    /// when the group is done.
    /// </summary>
    private int leaf_count = 0;

    //ドアのロック
    [SerializeField]
    private Text3DLock door_lock;
    [SerializeField]
    private Animator door = null;
    /// <summary>
    /// Compared as a whole string with the Text3DLock's value; a mismatch is ignored.
    /// </summary>
    private string doorlock_answer = "315";

    /// <summary>
    /// Moves to the starting background, binds StageBehavior before anything uses it, sets up the
    /// clear fade when fadetime and clearanima allow, and hooks the clear callback and the door
    /// lock.
    /// </summary>
    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        this.BgMove("広間西", "広間西");

        GetToolBar.SetLocation();

        this.stagebehavior = this.gameObject.GetComponentInChildren<StageBehavior>();
        this.stagebehavior.Init(this);

        if (this.fadetime > 0.0f && this.clearanima)
            GetClear.FadeInit(this.fadetime, () => GetClear.EventStart());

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
    /// Toolbar stays locked while the base fade ends and the music starts, and is released a frame
    /// later.
    /// </summary>
    protected override IEnumerator IFadeEnd()
    {
        this.EventLock(ToolBarType.All, true);

        //フェード終了
		yield return base.IFadeEnd(); 

        AudioController.PlayMusic("bgm");

        yield return null;

        this.EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// Clear-screen callback: it finishes the dust cleanup, waits one frame, and then runs the
    /// continuation when one is given.
    /// </summary>
    private IEnumerator IClean(Action action)
    {
        yield return this.IDustClean();

        yield return null;

        if (action != null)
            action();
    }

    /// <summary>
    /// Half-second pause, all close-ups closed, clear text shown under toolbar lock, banner hidden
    /// when an ad manager exists, music stopped, then the clear screen starts faded or directly
    /// under the same condition used in IInit.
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

    }

    //セリフにアイテム参照付け
    private void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        this.stagebehavior.ArrowButtonCheck();
    }

    //双眼鏡ゲット
    public void OnGetBinoculars()
    {
        item.binoculars.IsActive = false;

        GetItem.ItemGet("item_7_binoculars", "双眼鏡", true);
        GetUpScreen.Show("双眼鏡");
        TextWindowShow_Stage("双眼鏡ゲット");
    }

    //木１～プレートの木３調べる
    public void OnTree(int index)
    {
        // With the binoculars selected, index 0, 1 or 2 opens the matching tree close-up, and any
        // other index does nothing; the binoculars stay in the inventory.
        if (GetItem.SelectedItem != "双眼鏡")
        {
            TextWindowShow_Common("遠くて見えない");
        }
        else
        {
            if (index == 0)
                this.stagebehavior.OnBgUpShow("廊下西の木A");
            else if (index == 1)
                this.stagebehavior.OnBgUpShow("廊下西の木B");
            else if (index == 2)
                this.stagebehavior.OnBgUpShow("廊下西の木C");
        }
    }

    //ペンチゲット
    public void OnGetPliers()
    {
        item.pliers.IsActive = false;

        GetItem.ItemGet("item_7_pliers", "ペンチ", true);
        GetUpScreen.Show("ペンチ");
        TextWindowShow_Stage("ペンチゲット");
    }

    //鳥かごの針金使用
    public void OnBirdCageWire(BgObjEvent wire)
    {
        // Without the pliers only the wire text shows. With them, the cage collider and the wire
        // are turned off, the pliers are consumed, and input stays locked until BirdAnimaFinish.
        if (GetItem.SelectedItem != "ペンチ")
        {
            TextWindowShow_Stage("鳥かごの針金");
            return;
        }

		AudioController.Play("st_7_wirecut"); 
		this.birdcage.IsColl = false;
		wire.IsActive = false;
		GetItem.ItemUsed("ペンチ");
		GetUpScreen.RemoveUpObj("ペンチ");
		EventLock(true, true);
		StartCoroutine(IBirdEscape());
	}

    /// <summary>
    /// Half a second after the cut, the escape sound and the cage animation play.
    /// </summary>
    private IEnumerator IBirdEscape()
    {
		yield return CoroutineCommon.Wait(0.5f);

		//se
		AudioController.Play("st_7_birdescape"); 
		cagewire_anima.Play("1_0");
	}

	public void BirdAnimaFinish()
	{
		StartCoroutine(IBirdAnimaFinish());
	}

	/// <summary>
	/// After the escape text, the leaf group appears and input is released one frame later.
	/// </summary>
	private IEnumerator IBirdAnimaFinish()
	{
		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow_Stage("鳥が逃げる");

		EventLock(true, true);
		birdcage_leaf.IsActive = true;
		yield return null;
		EventLock(false, true);
	}

	//葉ゲット
	public void OnLeaf()
	{
		// Leaves are hidden in list order whichever one is tapped: taps one, two and three hide
		// entries 0, 1 and 2, and the third tap also hides birdcage_leaf.
		birdcage_leafs[leaf_count].IsActive = false;
		leaf_count++;

		if(leaf_count == 3)
			birdcage_leaf.IsActive = false;
	}

    //虫眼鏡ゲット
    public void OnGetGlass()
    {
        item.glass.IsActive = false;

        GetItem.ItemGet("item_7_magnifying_glass", "虫眼鏡", true);
        GetUpScreen.Show("虫眼鏡");
        TextWindowShow_Stage("虫眼鏡ゲット");
    }


    //花１～花３調べる
    public void OnBonsai(int index)
    {
        // Like OnTree: the magnifier opens bonsai close-up 0, 1 or 2 only when selected, and
        // otherwise the refusal text shows.
        if (GetItem.SelectedItem != "虫眼鏡")
        {
            TextWindowShow_Common("盆栽拡大できない");
        }
		else
		{
			if(index==0)
				this.stagebehavior.OnBgUpShow("廊下西の盆栽A");
			else if(index==1)
				this.stagebehavior.OnBgUpShow("廊下西の盆栽B");
			else if(index==2)
				this.stagebehavior.OnBgUpShow("廊下西の盆栽C");
		}
    }


    //錠の確認
    private void DoorLockCheck(string value)
    {
        // On a match the lock is marked solved, input is locked, and the door sequence starts.
        if (value == this.doorlock_answer)
        {
            this.door_lock.IsAnswer = true;
            this.EventLock(true, true);
            base.StartCoroutine(this.IOpenDoor());
        }
    }

    /// <summary>
    /// After the unlock sound and input step, the close-up closes, and half a second later the door
    /// sound and open animation play.
    /// </summary>
    private IEnumerator IOpenDoor()
    {
        yield return this.stagebehavior.IAudioLengthWait("lock_open");
        yield return this.stagebehavior.IInputSerif();

        this.EventLock(true, true);
        this.OnBgUpClose();

        this.EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("door");
        this.door.Play("open");
    }

    /// <summary>
    /// Starts IClear, the only route to the stage clear in this class.
    /// </summary>
    public void DoorAnimaFinish()
    {
        base.StartCoroutine(this.IClear());
    }
}
