/*
 * Runs one escape-room stage as a BaseGameManager subclass. IInit starts the player at "中庭南",
 * wires the StageBehavior child and subscribes the clear screen, the background events and
 * box_lock. The public On… handlers then chain coroutines: scissors open a window or cut the rope,
 * the parcel gives "小包" and then "箱", the 3-1-2 lock opens boxs, and "鍵" starts the door-lock
 * animation, then the door animation, then IClear. Most steps hold EventLock(true, true) while
 * they run and release it with EventLock(false, true) one frame after their last text window; the
 * door chain keeps the lock until the stage clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;
using Malee;
using UI;

public class Stage02 : BaseGameManager
{
    [SerializeField]
    private Item item;


    /// <summary>
    /// Set in IInit from the child components. MoveButtonSwitch, the lock coroutines and IClear all
    /// call it, so IInit must have run first.
    /// </summary>
    private StageBehavior stagebehavior;

#region △要素

    [SerializeField]
    [Reorderable]
    private StageExtension.BgObjEventMultiList windows;

    [Reorderable]
    [SerializeField]
    private StageExtension.BgObjEventList window_ropes;

    [SerializeField]
    [Reorderable]
    private StageExtension.BgObjEventMultiList bg_windows;

    [SerializeField]
    private SpriteRenderer bg02_window;

    [Reorderable]
    [SerializeField]
    private StageExtension.UpObjEventList parcels;

    [Reorderable]
    [SerializeField]
    private StageExtension.UpObjEventList boxs;

    [SerializeField]
    private SpriteColorLock box_lock;

    [SerializeField]
    private Animator door;

    [SerializeField]
    private Animator door_lock;

    /// <summary>
    /// Expected values for box_lock. BoxLockCheck compares each reported list with this one through
    /// MyExtention.ListEqual.
    /// </summary>
    private List<int> boxlock_answer = new List<int>()
    {
        3, 1, 2
    };

#endregion

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("中庭南", "中庭南");

        GetToolBar.SetLocation();

        stagebehavior = this.gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        // FadeInit receives GetClear.EventStart only when fadetime is positive and clearanima is
        // set. IClear tests the same pair to choose FadeStart over EventStart.
        if(0 < fadetime)
        {
            if(clearanima)
                GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        GetClear.OnShow += IClean;


        OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);

        // BoxLockCheck runs on every report from box_lock and acts only on a match.
        box_lock.OnCheck += BoxLockCheck;
    }

    protected override IEnumerator IFadeEnd()
    {
        // ツールバーを操作不可にする
        EventLock(ToolBarType.All, true);

        yield return base.IFadeEnd();

        // BGM再生
        AudioController.PlayMusic("bgm");

        yield return null;

        // ツールバーを操作可能にする
        EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// Runs when the clear screen shows. It waits for IDustClean and one more frame, then invokes
    /// the callback it was handed; a null callback is skipped.
    /// </summary>
    private IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();

        yield return null;

        action?.Invoke();
    }

    /// <summary>
    /// After 0.5 s, all up views close and the toolbar is locked both before and after the clear
    /// text. The banner is hidden only when an AdManager instance exists.
    /// </summary>
    private IEnumerator IClear()
    {
        yield return CoroutineCommon.Wait(0.5f);

        AllBgUpClose();

        GetUpScreen.AllClose(false);

        EventLock(ToolBarType.All, true);

        yield return TextWindowEventShow_Stage("クリア");

        EventLock(ToolBarType.All, true);

        if(AdExtension.Singleton<AdManager>.Instance != null)
            AdExtension.Singleton<AdManager>.Instance.BannerHide();

        stagebehavior.BGMStop();

        yield return null;

        if(0 < fadetime && clearanima)
            GetClear.FadeStart();
        else
            GetClear.EventStart();
    }

    /// <summary>
    /// OnBgShow, OnBgClose and SetItemUpSerif have empty bodies in this stage, although the IInit
    /// lambdas still route background events here.
    /// </summary>
    private void OnBgShow(string bgtag)
    {
    }

    private void OnBgClose(string bgtag)
    {
    }

    private void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();
    }

    // △イベント

    public void OnGetScissors()
    {
        // Every entry in the scissors list is hidden, so the pickup disappears from each place it
        // appears.
        for(int i = 0;i < item.scissors.Count;i++)
            item.scissors[i].IsActive = false;

        GetItem.ItemGet("item_2_scissors", "ハサミ", true);
        GetUpScreen.Show("ハサミ");

        TextWindowShow_Stage("ハサミゲット");
    }

    /// <summary>
    /// Index 0 or 1 opens the matching window, index 2 cuts the rope, and any other index does
    /// nothing. Without "ハサミ" selected, only the "包" text shows. The scissors are not consumed, so
    /// the same item serves all three targets.
    /// </summary>
    public void OnUseScissors(int index)
    {
        if(GetItem.SelectedItem != "ハサミ")
        {
            TextWindowShow_Stage("包");
            return;
        }

        switch(index)
        {
            case 0:
            case 1:
            Bg01Window(index);
            break;

            case 2:
            Bg02RopeCut();
            break;
        }
    }

    /// <summary>
    /// The lock taken here stays held through the parcel's "down" animation until
    /// IParcelAnimaFinish releases it.
    /// </summary>
    private void Bg02RopeCut()
    {
        EventLock(true, true);

        AudioController.Play("scissors");
        item.parcel.AnimaPlay("down");
    }

    /// <summary>
    /// The lock taken here is released at the end of ICloseWindow.
    /// </summary>
    private void Bg01Window(int index)
    {
        EventLock(true, true);

        StartCoroutine(ICloseWindow(index));
    }

    /// <summary>
    /// Index 0 also enables bg02_window. After the 0.5 s wait, only element 1 stays active in both
    /// windows[index] and bg_windows[index]; a three-element group ends as off, on, off.
    /// </summary>
    private IEnumerator ICloseWindow(int index)
    {
        AudioController.Play("scissors");

        if(index == 0)
            bg02_window.enabled = true;

        window_ropes[index].IsActive = false;

        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("drawer");

        for(int i = 0;i < windows[index].Count;i++)
        {
            if(i == 1)
                windows[index][i].IsActive = true;
            else
                windows[index][i].IsActive = false;
        }

        for(int i = 0;i < bg_windows[index].Count;i++)
        {
            if(i == 1)
                bg_windows[index][i].IsActive = true;
            else
                bg_windows[index][i].IsActive = false;
        }

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// Nothing in this class calls it; it continues the flow that Bg02RopeCut starts. Collision is
    /// turned off first, so the fallen parcel cannot be tapped while the coroutine runs.
    /// </summary>
    public void ParcelAnimaFinish()
    {
        item.parcel.IsColl = false;
        StartCoroutine(IParcelAnimaFinish());
    }

    private IEnumerator IParcelAnimaFinish()
    {
        yield return TextWindowShow_Stage("ハサミで切る");

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        OnGetParcel();

        yield return TextWindowShow_Stage("包みゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    private void OnGetParcel()
    {
        item.parcel.IsActive = false;

        GetItem.ItemGet("item_box_01", "小包", true);
        GetUpScreen.Show("小包");
    }

    public void OnParcel()
    {
        EventLock(true, true);
        StartCoroutine(IOpenParcel());
    }

    /// <summary>
    /// parcels switches to its element-1 state. Then "小包" is swapped for "箱" in both the inventory
    /// and the up screen.
    /// </summary>
    private IEnumerator IOpenParcel()
    {
        yield return CoroutineCommon.Wait(0.5f);

        for(int i = 0;i < parcels.Count;i++)
        {
            parcels[i].IsActive = i == 1;
        }

        yield return CoroutineCommon.Wait(0.5f);

        GetItem.ItemUsed("小包");
        GetItem.ItemGet("item_box_02", "箱", true);
        GetUpScreen.Show("箱");
        GetUpScreen.RemoveUpObj("小包");

        yield return TextWindowEventShow_Stage("黒い箱ゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// On a match, IsAnswer is set before the coroutine starts. A mismatch leaves the lock
    /// untouched so input can continue.
    /// </summary>
    private void BoxLockCheck(List<int> values)
    {
        if(MyExtention.ListEqual(values, boxlock_answer))
        {
            box_lock.IsAnswer = true;
            EventLock(true, true);
            StartCoroutine(IOpenBox());
        }
    }

    /// <summary>
    /// After the unlock sound has played its full length and StageBehavior's IInputSerif finishes,
    /// the up screen closes and only boxs[1] stays active.
    /// </summary>
    private IEnumerator IOpenBox()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        GetUpScreen.Close();

        EventLock(true, true);

        for(int i = 0; i < boxs.Count; i++)
        {
            boxs[i].IsActive = i == 1;
        }

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// Consumes "箱" and replaces it with "鍵" in both the inventory and the up screen.
    /// </summary>
    public void OnGetKey()
    {
        GetItem.ItemUsed("箱");

        GetItem.ItemGet("item_2_key", "鍵", true);
        GetUpScreen.Show("鍵");
        GetUpScreen.RemoveUpObj("箱");

        TextWindowShow_Common("鍵ゲット");
    }

    /// <summary>
    /// A wrong or empty selection shows the "錠" text and consumes nothing.
    /// </summary>
    public void OnUseKey()
    {
        if(GetItem.SelectedItem != "鍵")
        {
            TextWindowShow_Common("錠");
        }
        else
        {
            GetItem.ItemUsed("鍵");

            GetUpScreen.RemoveUpObj("鍵");

            EventLock(true, true);
            StartCoroutine(IPlayDoorLock());
        }
    }

    /// <summary>
    /// The lock taken in OnUseKey is held through the "down" animation; DoorLockAnimaFinish
    /// continues from there.
    /// </summary>
    private IEnumerator IPlayDoorLock()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        door_lock.Play("down");
    }

    public void DoorLockAnimaFinish()
    {
        StartCoroutine(IOpenDoor());
    }

    /// <summary>
    /// Plays the door's "open" animation, after which DoorAnimaFinish starts IClear. The lock is
    /// not released anywhere in this chain.
    /// </summary>
    private IEnumerator IOpenDoor()
    {
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("door");
        door.Play("open");
    }

    public void DoorAnimaFinish()
    {
        StartCoroutine(IClear());
    }

    /// <summary>
    /// Serialized pickups. scissors is a list so that OnGetScissors can hide every copy.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        [Reorderable]
        public StageExtension.BgObjEventList scissors;
        public BgObjEvent parcel;
    }
}
