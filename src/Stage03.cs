/*
 * Runs a stage as a BaseGameManager subclass, starting at "廊下南" with "ハサミ" already in the
 * inventory. IInit wires StageBehavior, the clear screen, the background events and flower_lock.
 * The tap handlers then chain coroutines: scissors hide up_birdfood so "餌袋" can be used, the feed
 * moves the bird and makes the shelf key tappable, the shelf key opens the top drawer, solving
 * flower_lock opens flower_boxs, and "取手" starts the door animation, which ends in IClear.
 * Progress lives in scene-object flags (IsActive, IsColl, IsRender), in flower_lock.IsAnswer and
 * in the Session flag "st3_shelf_open".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;
using Malee;
using UI;

public class Stage03 : BaseGameManager
{
    [SerializeField]
    private Item item;

    /// <summary>
    /// Assigned in IInit; every coroutine that waits on audio or serif depends on that having run.
    /// </summary>
    private StageBehavior stagebehavior;

#region △要素

    [SerializeField]
    private BgObjEvent bird;

    [SerializeField]
    private BgObjEvent birdpoint;
    [SerializeField]
    private BgObjEvent birdfood;
    [SerializeField]
    private BgObjEvent birdkey;

    [SerializeField]
    private UpObjEvent up_birdfood;

    private List<int> flowerorders = new List<int>()
    {
        0, 0, 0, 0
    };

    /// <summary>
    /// Because this list is serialized, the value saved on the scene object takes precedence over
    /// the 3-2-4-1 initializer. FlowerLockCheck compares against whatever is stored.
    /// </summary>
    [SerializeField]
    private List<int> flower_answer = new List<int>()
    {
        3, 2, 4, 1
    };

    [Reorderable]
    [SerializeField]
    private StageExtension.BgObjEventList flower_boxs;

    [SerializeField]
    private BgObjEvent flower_vase;

    [SerializeField]
    private ChangeLock flower_lock;

    [Reorderable]
    [SerializeField]
    private StageExtension.UpObjEventList up_cloths;

    [SerializeField]
    private Animator door;

    [SerializeField]
    private BgObjEvent bgup_handle;

#endregion

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("廊下南", "廊下南");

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

        // はさみを始めから持っておく
        GetItem.ItemGet("item_2_scissors", "ハサミ", false);

        // FlowerLockCheck runs on every report from flower_lock.
        flower_lock.OnCheck += FlowerLockCheck;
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
    /// Waits for IDustClean and one frame before invoking the clear screen's callback; a null
    /// callback is skipped.
    /// </summary>
    private IEnumerator IClean(System.Action action)
    {
        yield return IDustClean();

        yield return null;

        action?.Invoke();
    }

    /// <summary>
    /// Closes all views, hides the banner if an AdManager exists and stops the BGM. It starts the
    /// fade only under the same fadetime and clearanima condition that IInit used for FadeInit.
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
    /// Closing the "廊下南の花瓶" view after the lock is solved silently resets the box to closed, so it
    /// shows closed the next time the view opens. The IsAnswer test avoids the "開かない" text that
    /// OnOpenFlowerBox would otherwise show.
    /// </summary>
    private void OnBgClose(string bgtag)
    {
        switch(bgtag)
        {
            case "廊下南の花瓶":
            if(flower_lock.IsAnswer)
                OnOpenFlowerBox(false, false);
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

    public void OnGetBirdFood()
    {
        // item.birdfood is the pickup. The separate birdfood field is the placed feed that
        // IUseBirdFood reveals.
        item.birdfood.IsActive = false;
        GetItem.ItemGet("item_3_feed_1", "餌袋", true);
        GetUpScreen.Show("餌袋");

        TextWindowShow_Stage("紙袋ゲット");
    }

    /// <summary>
    /// Silently ignored unless "餌袋" is selected and IOpenFead has already hidden up_birdfood, so
    /// the scissors step must come first. birdkey loses its collision before the coroutine starts.
    /// </summary>
    public void OnUseBirdFood()
    {
        if(GetItem.SelectedItem != "餌袋")
        {
            return;
        }

        if(up_birdfood.IsActive)
        {
            return;
        }

        birdkey.IsColl = false;

        GetItem.ItemUsed("餌袋");
        GetUpScreen.RemoveUpObj("餌袋");

        EventLock(true, true);
        StartCoroutine(IUseBirdFood());
    }

    /// <summary>
    /// The placed feed becomes visible but untappable, while the shelf key becomes tappable. After
    /// 0.5 s, the bird takes birdpoint's local position and scale.
    /// </summary>
    private IEnumerator IUseBirdFood()
    {
        birdfood.IsRender = true;
        birdfood.IsColl = false;
        item.shelfkey.IsColl = true;
        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("st_3_bird");

        bird.LocalPosition = birdpoint.LocalPosition;
        bird.LocalScale = birdpoint.LocalScale;

        yield return TextWindowEventShow_Stage("鳥に餌");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// Index 0 consumes "ハサミ" and starts IOpenFead. Index 1 starts IOpenCloth and keeps the
    /// scissors. After index 0 the scissors are gone, so index 1 works only before it; other
    /// indices, or no scissors selected, do nothing.
    /// </summary>
    public void OnUseScissors(int index)
    {
        if(GetItem.SelectedItem != "ハサミ")
        {
            return;
        }

        switch(index)
        {
            case 0:
            GetItem.ItemUsed("ハサミ");
            GetUpScreen.RemoveUpObj("ハサミ");
            EventLock(true, true);
            StartCoroutine(IOpenFead());
            break;

            case 1:
            EventLock(true, true);
            StartCoroutine(IOpenCloth());
            break;
        }
    }

    /// <summary>
    /// Once the scissors sound has played its full length, up_birdfood is hidden, which is the
    /// state OnUseBirdFood checks for.
    /// </summary>
    private IEnumerator IOpenFead()
    {
        yield return stagebehavior.IAudioLengthWait("scissors");
        up_birdfood.IsActive = false;

        yield return TextWindowEventShow_Stage("ハサミで切る");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    public void OnGetShelfKey()
    {
        item.shelfkey.IsActive = false;
        GetItem.ItemGet("item_3_key", "棚下の鍵", true);
        GetUpScreen.Show("棚下の鍵");

        TextWindowShow_Common("鍵ゲット");
    }

    /// <summary>
    /// Once "st3_shelf_open" is set in Session, every tap goes straight to StageBehavior's drawer
    /// opening, with no key needed or consumed.
    /// </summary>
    public void OnUseShelfKey()
    {
        if(Session.GetBool("st3_shelf_open"))
        {
            stagebehavior.OpenShelfTopDrawer();
            return;
        }

        if(GetItem.SelectedItem != "棚下の鍵")
            TextWindowShow_Common("開かない");
        else
        {
            GetItem.ItemUsed("棚下の鍵");
            GetUpScreen.RemoveUpObj("棚下の鍵");

            EventLock(true, true);
            StartCoroutine(IOpenShelfBottom());
        }
    }

    /// <summary>
    /// The Session flag is written only after the unlock sound, the serif and a 0.5 s wait, right
    /// before the drawer opens.
    /// </summary>
    private IEnumerator IOpenShelfBottom()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        Session.SetBool("st3_shelf_open", true);
        stagebehavior.OpenShelfTopDrawer();

        yield return null;

        EventLock(false, true);
    }

    public void OnGetFlower()
    {
        item.flower.IsActive = false;
        GetItem.ItemGet("item_3_flower", "花", true);
        GetUpScreen.Show("花");

        TextWindowShow_Stage("花ゲット");
    }

    /// <summary>
    /// The tapped target is passed in and hidden, and flower_vase is shown in its place. An open
    /// text window is closed without sound first.
    /// </summary>
    public void OnUseFlower(BgObjEvent value)
    {
        if(GetItem.SelectedItem != "花")
        {
            return;
        }

        if(GetTextWindow.IsActive)
            GetTextWindow.OnClose_NoSound();


        value.IsActive = false;

        GetItem.ItemUsed("花");
        GetUpScreen.RemoveUpObj("花");

        flower_vase.IsActive = true;
    }

    // 花ブロックチェック
    private void FlowerLockCheck(List<int> values)
    {
        // A mismatch does nothing, so the player can keep changing the lock. A match marks
        // IsAnswer before the opening coroutine starts.
        if(MyExtention.ListEqual(values, flower_answer))
        {
            flower_lock.IsAnswer = true;
            EventLock(true, true);
            StartCoroutine(IOpenFlowerBox());
        }
    }

    /// <summary>
    /// This one-argument overload always plays the open sound.
    /// </summary>
    public void OnOpenFlowerBox(bool isopen)
    {
        OnOpenFlowerBox(isopen, true);
    }

    /// <summary>
    /// Refuses with the "開かない" text until flower_lock.IsAnswer is set. flower_boxs[0] is the closed
    /// state and [1] the open one; for example, isopen false leaves [0] on and [1] off.
    /// </summary>
    public void OnOpenFlowerBox(bool isopen, bool issound)
    {
        if(!flower_lock.IsAnswer)
        {
            TextWindowShow_Common("開かない");
            return;
        }

        flower_boxs[0].IsActive = !isopen;
        flower_boxs[1].IsActive = isopen;

        if(issound)
            AudioController.Play("shelf_box_open");
    }

    private IEnumerator IOpenFlowerBox()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        OnOpenFlowerBox(true);

        yield return null;

        EventLock(false, true);
    }

    public void OnGetCloth()
    {
        item.cloth.IsActive = false;

        GetItem.ItemGet("item_3_handle", "取手", true);
        GetUpScreen.Show("取手");
        TextWindowShow_Stage("取手ゲット");
    }

    /// <summary>
    /// Switches up_cloths from element 0 to element 1, waits 0.5 s, then hands over the item
    /// through OnGetHandle.
    /// </summary>
    private IEnumerator IOpenCloth()
    {
        yield return stagebehavior.IAudioLengthWait("scissors");

        up_cloths[0].IsActive = false;
        up_cloths[1].IsActive = true;

        yield return CoroutineCommon.Wait(0.5f);

        OnGetHandle();
        yield return TextWindowEventShow_Stage("取手ゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }

    //　布の裏からゲット
    public void OnGetHandle()
    {
        item.handle.IsActive = false;

        // Consumes "包布" and removes its up-screen object around the grant of "取手".
        GetItem.ItemUsed("包布");
        GetItem.ItemGet("item_3_handle", "取手", true);
        GetUpScreen.Show("取手");

        GetUpScreen.RemoveUpObj("包布");

    }

    /// <summary>
    /// A wrong selection shows "取っ手なし". Otherwise bgup_handle is drawn with its collision off, so
    /// it cannot be tapped again, "取手" is consumed, and IOpenDoor runs under the event lock.
    /// </summary>
    public void OnUseHandle()
    {
        if(GetItem.SelectedItem != "取手")
        {
            TextWindowShow_Stage("取っ手なし");
            return;
        }

        bgup_handle.IsRender = true;
        bgup_handle.IsColl = false;

        GetItem.ItemUsed("取手");
        GetUpScreen.RemoveUpObj("取手");

        EventLock(true, true);
        StartCoroutine(IOpenDoor());
    }
    #region 共通

    /// <summary>
    /// The lock is held until the stage clears; DoorAnimaFinish continues after the "open"
    /// animation.
    /// </summary>
    private IEnumerator IOpenDoor()
    {
        yield return stagebehavior.IAudioLengthWait("lock_open");
        yield return stagebehavior.IInputSerif();

        EventLock(true, true);

        yield return CoroutineCommon.Wait(0.5f);

        AudioController.Play("door");
        door.Play("open");
    }

    public void DoorAnimaFinish()
    {
        StartCoroutine(IClear());
    }
    #endregion

    /// <summary>
    /// Serialized pickups whose objects the On… handlers hide once collected.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public BgObjEvent birdfood;
        public BgObjEvent shelfkey;
        public BgObjEvent flower;
        public BgObjEvent cloth;
        public UpObjEvent handle;
    }
}
