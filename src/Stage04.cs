/*
 * Runs a stage as a BaseGameManager subclass, starting at "風呂場". IInit wires StageBehavior, the
 * clear screen, the background events and a CountLock door lock whose answer is 2-3-2-3-0-0. The
 * handlers chain pickups and combinations: "釘抜き" plays shishi_anima's "event" animation, "ピース"
 * opens bg03_boxs, and "糸" plus "針" make "針糸", which is used on the back side of the up_cloths
 * pair. The correct six-value code starts the door animation and then IClear. Coroutines lock
 * events while they run and release them one frame after their last text window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;
using Malee;
using UI;

public class Stage04 : BaseGameManager
{
    [SerializeField]
    private Item item;


    private StageBehavior stagebehavior;

#region △要素

    [SerializeField]
    private Animator shishi_anima;

    [SerializeField]
    private BgObjEvent bg03box_pice;

    [Reorderable]
    [SerializeField]
    private StageExtension.BgObjEventList bg03_boxs;

    [Reorderable]
    [SerializeField]
    private StageExtension.BgObjEventList bg03box_dummys;

    [Reorderable]
    [SerializeField]
    private StageExtension.UpObjEventList up_cloths;

    [Reorderable]
    [SerializeField]
    private StageExtension.UpObjEventList up_cloth_needles;

    [SerializeField]
    private CountLock door_lock;

    [SerializeField]
    private Animator door;

    /// <summary>
    /// Six values are expected. DoorLockCheck ignores reports until this many have been entered.
    /// </summary>
    private List<int> doorlock_answer = new List<int>()
    {
        2, 3, 2, 3, 0, 0
    };

#endregion

    /// <summary>
    /// StageBehavior must be found and initialised here, before any handler, MoveButtonSwitch or
    /// IClear uses it.
    /// </summary>
    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("風呂場", "風呂場");

        GetToolBar.SetLocation();

        stagebehavior = this.gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        if(0 < fadetime)
        {
            if(clearanima)
                GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        GetClear.OnShow += IClean;


        OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);

        // DoorLockCheck runs on every report from door_lock, including partial entries.
        door_lock.OnCheck += DoorLockCheck;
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
    /// Waits for IDustClean and one frame, then invokes the callback from the clear screen; a null
    /// callback is skipped.
    /// </summary>
    private IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();

        yield return null;

        action?.Invoke();
    }

    /// <summary>
    /// FadeStart is chosen under the same fadetime and clearanima condition that IInit used to
    /// register EventStart with FadeInit; otherwise EventStart runs directly.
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

    private void OnBgShow(string bgtag)
    {
    }

    /// <summary>
    /// Closing "廊下南の裁縫箱" always returns bg03_boxs to closed, without sound. Closing "廊下南の左扉ロック"
    /// before the lock is solved resets it through Init, dropping partial input.
    /// </summary>
    private void OnBgClose(string bgtag)
    {
        switch(bgtag)
        {
            case "廊下南の裁縫箱":
            OnOpenBox(false, false);
            break;

            case "廊下南の左扉ロック":
            if(!door_lock.IsAnswer)
                door_lock.Init();
            break;
        }
    }

    private void SetItemUpSerif()
    {
    }

    protected override void MoveButtonSwitch()
    {
        stagebehavior.ArrowButtonCheck();
    }

    // △イベント

    public void OnGetNailingOut()
    {
        // Every entry in nailingouts is hidden, so the pickup disappears from each place it
        // appears.
        for(int i = 0;i < item.nailingouts.Count;i++)
            item.nailingouts[i].IsActive = false;

        GetItem.ItemGet("item_4_nailing_out", "釘抜き", true);
        GetUpScreen.Show("釘抜き");

        TextWindowShow_Stage("釘抜きゲット");
    }

    /// <summary>
    /// A wrong selection shows "ししおどし(固定)". Otherwise the tool is consumed and the animator plays
    /// "event", with events locked until ShishiodoshiAnimaFinish releases them.
    /// </summary>
    public void OnUseNailingOut()
    {
        if(GetItem.SelectedItem != "釘抜き")
        {
            TextWindowShow_Common("ししおどし(固定)");
            return;
        }

        GetItem.ItemUsed("釘抜き");
        GetUpScreen.RemoveUpObj("釘抜き");

        EventLock(true, true);

        shishi_anima.Play("event");
    }

    /// <summary>
    /// Nothing in this class calls it; it follows the "event" animation, plays its sound and
    /// unlocks events after 0.5 s and one frame.
    /// </summary>
    public void ShishiodoshiAnimaFinish()
    {
        AudioController.Play("st_4_shishiodoshi");
        StartCoroutine(IShishiodoshiAnimaFinish());
    }

    private IEnumerator IShishiodoshiAnimaFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);

        yield return null;

        EventLock(false, true);
    }

    public void OnGetPice()
    {
        item.pice.IsActive = false;
        GetItem.ItemGet("item_4_stone", "ピース", true);
        GetUpScreen.Show("ピース");

        TextWindowShow_Stage("花形の石ゲット");
    }

    /// <summary>
    /// A rendered bg03box_pice means the piece was already placed, so later taps reopen the box
    /// with no item needed. IsRender is set before the coroutine, so a repeat tap during the unlock
    /// sequence takes that branch.
    /// </summary>
    public void OnUsePice()
    {
        // 一度開いていたら
        if(bg03box_pice.IsRender)
        {
            OnOpenBox(true);
            return;
        }

        if(GetItem.SelectedItem != "ピース")
        {
            return;
        }

        bg03box_pice.IsRender = true;

        GetItem.ItemUsed("ピース");
        GetUpScreen.RemoveUpObj("ピース");

        EventLock(true, true);
        StartCoroutine(IOpenBox());
    }

    private IEnumerator IOpenBox()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        OnOpenBox(true);

        yield return null;

        EventLock(false, true);
    }

    public void OnOpenBox(bool isopen)
    {
        OnOpenBox(isopen, true);
    }

    /// <summary>
    /// showindex picks the one element of bg03_boxs that stays active: isopen true leaves element 1
    /// on and all others off. The sound plays whenever issound is true, including when closing.
    /// </summary>
    public void OnOpenBox(bool isopen, bool issound)
    {
        if(issound)
            AudioController.Play("shelf_box_open");

        int showindex = isopen ? 1 : 0;

        for(int i = 0;i < bg03_boxs.Count;i++)
            bg03_boxs[i].IsActive = i == showindex;
    }

    /// <summary>
    /// Each tap removes one cover first. The first tap hides bg03box_dummys[0], the second hides
    /// [1], and only the third grants "糸".
    /// </summary>
    public void OnGetYarn()
    {
        if(bg03box_dummys[0].IsActive)
            bg03box_dummys[0].IsActive = false;
        else if(bg03box_dummys[1].IsActive)
            bg03box_dummys[1].IsActive = false;
        else
        {
            item.yarn.IsActive = false;

            GetItem.ItemGet("item_4_sewing_needle_1", "糸", true);
            GetUpScreen.Show("糸");

            TextWindowShow_Stage("糸ゲット");
        }
    }

    /// <summary>
    /// Grants two items under a single up-screen label. The confirmation text runs in IGetCloth
    /// under the event lock.
    /// </summary>
    public void OnGetCloth()
    {
        item.cloth.IsActive = false;

        GetItem.ItemGet("item_4_cloth", "手ぬぐい", true);
        GetItem.ItemGet("item_3_cloth_2", "布", true);
        GetUpScreen.Show(false, "手ぬぐいと布");

        EventLock(true, true);

        StartCoroutine(IGetCloth());
    }

    private IEnumerator IGetCloth()
    {
        yield return TextWindowEventShow_Stage("手ぬぐいと布ゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    public void OnGetNeedle()
    {
        item.needle.IsActive = false;
        GetItem.ItemGet("item_4_sewing_needle_2", "針", true);
        GetUpScreen.Show("針");

        TextWindowShow_Stage("針山ゲット");
    }

    /// <summary>
    /// Works in either order: "糸" selected while "針" is in the up screen, or the reverse. Any other
    /// combination is ignored. Both items are consumed and replaced by "針糸".
    /// </summary>
    public void OnNeedleToYarn()
    {
        if((GetItem.SelectedItem == "糸" && GetUpScreen.GetUpObjTag == "針")
           || (GetItem.SelectedItem == "針" && GetUpScreen.GetUpObjTag == "糸"))
       {
            GetItem.ItemUsed(new string[] {"糸", "針"});
            GetItem.ItemGet("item_4_sewing_needle_3", "針糸", true);
            GetUpScreen.Show("針糸");
            GetUpScreen.RemoveUpObj(new string[] {"糸", "針"});

            TextWindowShow_Stage("針と糸");
       }
    }

    /// <summary>
    /// Turns the cloth to its element-1 side, the side OnBackCloth sews on.
    /// </summary>
    public void OnFrontCloth()
    {
        up_cloths[0].IsActive = false;
        up_cloths[1].IsActive = true;
    }

    /// <summary>
    /// Sewing happens only when "針糸" is selected and up_cloths[1] is showing. Every other tap flips
    /// the cloth back to element 0.
    /// </summary>
    public void OnBackCloth()
    {
        if(GetItem.SelectedItem == "針糸")
        {
            if(up_cloths[1].IsActive)
            {
                GetItem.ItemUsed("針糸");

                GetUpScreen.RemoveUpObj("針糸");

                EventLock(true, true);

                StartCoroutine(IUseNeedle());
            }
            else
            {
                up_cloths[0].IsActive = true;
                up_cloths[1].IsActive = false;
            }
        }
        else
        {
            up_cloths[0].IsActive = true;
            up_cloths[1].IsActive = false;
        }
    }

    /// <summary>
    /// Hides both cloth sides, shows needle frame 1 for 0.75 s, then frame 0 for 0.5 s before the
    /// text.
    /// </summary>
    private IEnumerator IUseNeedle()
    {
        for(int i = 0;i < up_cloths.Count;i++)
        {
            up_cloths[i].IsActive = false;
        }

        up_cloth_needles[1].IsActive = true;

        yield return CoroutineCommon.Wait(0.75f);

        up_cloth_needles[1].IsActive = false;
        up_cloth_needles[0].IsActive = true;

        yield return CoroutineCommon.Wait(0.5f);

        yield return TextWindowEventShow_Stage("手ぬぐいに糸");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// Every input first closes an open text window silently. With fewer than six values it
    /// returns; after 2, 3, 2, for example, nothing happens. Six values equal to 2, 3, 2, 3, 0, 0
    /// set IsAnswer and open the door; any other six clear the lock and show "間違い".
    /// </summary>
    private void DoorLockCheck(List<int> values)
    {

        if(GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();

        if(values.Count < doorlock_answer.Count)
            return;

        if(MyExtention.ListEqual(values, doorlock_answer))
        {
            door_lock.IsAnswer = true;
            EventLock(true, true);
            StartCoroutine(IOpenDoor());
        }
        else
        {
            door_lock.Clear();
            TextWindowShow_Common("間違い");
        }
    }

    /// <summary>
    /// After the unlock sound and serif, OnBgUpClose closes the up view. After 0.5 s the door's
    /// "open" animation plays, and DoorAnimaFinish continues to IClear with the lock still held.
    /// </summary>
    private IEnumerator IOpenDoor()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);
        OnBgUpClose();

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
    /// Serialized pickups. nailingouts is a list so that OnGetNailingOut can hide every copy.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        [Reorderable]
        public StageExtension.BgObjEventList nailingouts;
        public BgObjEvent pice;
        public BgObjEvent yarn;
        public BgObjEvent needle;
        public BgObjEvent cloth;
    }
}
