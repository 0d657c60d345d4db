/*
 * Runs one escape stage on top of BaseGameManager. IInit moves to the starting background,
 * initializes the child StageBehavior, hooks the clear effect and the background show and close
 * events, and subscribes to the three lock checks. The puzzles form a chain. The pencil is
 * sharpened and then used on the top. The remote is used on the bird toy, which drops the leaf.
 * The shelf lock opens the bottom drawer, and the drawer lock gives the memo. The door lock slides
 * the door and starts the clear. Most steps check the selected item, consume it, lock input, and
 * run a coroutine that shows text and unlocks one frame after its last step.
 */
using Malee;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage08: 影の書庫
/// </summary>
public class Stage08 : BaseGameManager
{
    #region Field
    /// <summary>アイテム</summary>
    [System.Serializable]
    public class Item {
        /// <summary>鉛筆</summary>
        public EscapeSystem.BgObjEvent pencil;
        /// <summary>リモコン</summary>
        public EscapeSystem.BgObjEvent controller;
        /// <summary>メモ</summary>
        public EscapeSystem.BgObjEvent memo;
        /// <summary>葉っぱ</summary>
        public EscapeSystem.BgObjEvent leaf;
    }
    /// <summary>
    /// Scene objects for the items that can be picked up; each one is hidden when its item is
    /// taken.
    /// </summary>
    [SerializeField]
    Item item = null;
    /// <summary>
    /// Found among the children in IInit. The audio waits, serif waits, arrow checks and BGM stop
    /// below all go through it, so it must be set before any handler runs.
    /// </summary>
    StageBehavior stagebehavior;

    #region 鉛筆研ぐ
    /// <summary>鉛筆研ぐ背景パネル</summary>
    [SerializeField]
    EscapeSystem.BgObjEvent bgup_pencil = null;
    /// <summary>独楽背景パネル</summary>
    [SerializeField]
    EscapeSystem.BgObjEvent bgup_coma = null;
    /// <summary>研いだ鉛筆</summary>
    [SerializeField]
    EscapeSystem.BgObjEvent comapencil = null;
    /// <summary>独楽アニメーター</summary>
    [SerializeField]
    Animator coma_anima = null;
    /// <summary>独楽</summary>
    [Reorderable, SerializeField]
    StageExtension.BgObjEventList comas = null;
    #endregion

    #region 棚の下
    /// <summary>メモのロック</summary>
    [SerializeField]
    SpriteColorLock shelf_lock = null;
    /// <summary>棚の下のロックの正解回答</summary>
    List<int> shelflock_answer = new List<int>()
    {
        5,
        2,
        4
    };
    #endregion

    #region 飾り棚
    /// <summary>鳥おもちゃの風車アニメーション</summary>
    [SerializeField]
    TweenExtension.TweenObject kazaguruma = null;
    /// <summary>鳥おもちゃのアニメーター</summary>
    [SerializeField]
    Animator birdtoy_anima = null;
    /// <summary>葉っぱアニメーター</summary>
    [SerializeField]
    Animator leaf_anima = null;
    /// <summary>引き出しロック</summary>
    [SerializeField]
    ToggleLock drawer_lock = null;
    /// <summary>引き出し</summary>
    [Reorderable, SerializeField]
    StageExtension.BgObjEventList drawers = null;
    /// <summary>引き出しロックの正解回答</summary>
    List<int> drawerlock_answer = new List<int>()
    {
        1, 0, 0, 1, 0, 1, 1, 0, 0, 1, 1, 0, 0, 1, 1, 0
    };
    #endregion

    #region 扉の前
    /// <summary>扉のオブジェクト</summary>
    [SerializeField]
    EscapeSystem.BgObjEvent door = null;
    /// <summary>扉の座標と大きさ指定の空オブジェクト</summary>
    [SerializeField]
    EscapeSystem.BgObjEvent doortarget = null;
    /// <summary>3D文字のロック</summary>
    [SerializeField]
    Text3DLock door_lock = null;
    /// <summary>
    /// DoorLockCheck compares the value the 3D text lock reports against this exact string; any
    /// other value is ignored.
    /// </summary>
    string doorlock_answer = "みやび";
    #endregion

    #region お守り
    /// <summary>メモ紙</summary>
    [Reorderable, SerializeField]
    StageExtension.UpObjEventList memos = null;
    #endregion
    #endregion

    #region 初期化
    protected override IEnumerator IInit()
    {
        // The base coroutine is waited out in full before the stage's own setup starts.
        yield return base.IInit();

        BgMove("玄関", "玄関");

        //互換処理
        GetToolBar.SetLocation();

        // GetComponentInChildren returns null when no StageBehavior exists under this object, and
        // the Init call would then throw.
        stagebehavior = gameObject.GetComponentInChildren<StageBehavior>();
        stagebehavior.Init(this);

        //【フェードイン】あり
        //フェードイン秒数取得
        if (fadetime > 0 && clearanima == true) {
            //終了時にクリア演出開始
            GetClear.FadeInit(fadetime, () => GetClear.EventStart());
        }

        //クリア演出の始め:ほこり
        GetClear.OnShow += IClean;

        //背景が開く時
        OnBgShowEvent += (bgtag) =>
        {
            //背景が開く時
            OnBgShow(bgtag);
        };

        //背景が閉じる時
        OnBgCloseEvent += (bgtag) =>
        {
            //背景が閉じる時
            OnBgClose(bgtag);
        };

        // Each lock passes the player's current input to its check, and the handlers below open
        // their reward only on a match.
        shelf_lock.OnCheck += ShelfLockCheck;
        drawer_lock.OnCheck += DrawerLockCheck;
        door_lock.OnCheck += DoorLockCheck;
    }

    protected override IEnumerator IFadeEnd()
    {
        // Every toolbar stays locked through the base fade end and one more frame after the music
        // starts, and is then released.
        EventLock(UI.ToolBarType.All, true);

        yield return base.IFadeEnd();

        AudioController.PlayMusic("bgm");

        yield return null;

        EventLock(UI.ToolBarType.All, false);
    }
    #endregion

    #region クリア演出
    /// <summary>
    /// クリア演出の始め:ほこり
    /// </summary>
    IEnumerator IClean(System.Action action)
    {
        // The action passed by the clear effect runs only after the dust cleaning and one more
        // frame; a null action is skipped.
        yield return IDustClean();

        yield return null;

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 背景」立ち上がり終了後に表示する催促文
    /// </summary>
    void SetItemUpSerif()
    {
    }

    /// <summary>
    /// クリア演出
    /// </summary>
    IEnumerator IClear()
    {
        // Waits half a second, marks the stage cleared, then closes every panel and locks all
        // input so nothing can be touched during the two second camera transition to the Result
        // scene.
        yield return CoroutineCommon.Wait(0.5f);

        IsCleared = true;

        AllBgUpClose();
        GetUpScreen.AllClose(false);
        EventLock(UI.ToolBarType.All, true);

        //某F〇E事案のため、念のためバナー隠蔽
        //クリア後にリトライした時に出ない(前提として広告が出るかどうか)
        if (AdManager.Instance != null)
        {
            // Skipped when no ad manager instance exists.
            AdManager.Instance.BannerHide();
        }

        //停止できる音があれば停止
        stagebehavior.BGMStop();

        //シーン移動
        yield return CameraFade.Trans(2f, "Result", 1f);
    }
    #endregion

    #region BG
    /// <summary>
    /// 背景が開く時
    /// </summary>
    void OnBgShow(string bgtag)
    {
        //飾り棚が開く時
        if (bgtag == "広間南の掛け軸のパネル")
        {
            //引き出しが開いているなら
            if(drawers[(int)Drawer.On].IsActive == true)
            {
                // Closes the drawer without the drawer sound, so the shelf panel opens showing the
                // drawer shut.
                OnDrawer(false, false);
            }
        }
    }

    /// <summary>
    /// 背景が閉じる時
    /// </summary>
    void OnBgClose(string bgtag)
    {
    }
    #endregion

    #region その他
    /// <summary>
    /// 移動ボタンのオン/オフ
    /// </summary>
    protected override void MoveButtonSwitch()
    {
        // Arrow button visibility is left entirely to StageBehavior.
        stagebehavior.ArrowButtonCheck();
    }
    #endregion

    #region 鉛筆獲得
    /// <summary>
    /// 鉛筆取得
    /// </summary>
    public void OnGetPencil()
    {
        // Hides the pencil in the scene so it can't be picked up twice, then adds it to the
        // inventory and shows it.
        item.pencil.IsActive = false;
        GetItem.ItemGet("item_8_pencil_1", "鉛筆", true);
        GetUpScreen.Show("鉛筆");
        TextWindowShow_Stage("鉛筆ゲット");
    }
    #endregion

    #region 砥石で鉛筆を研ぐ
    /// <summary>
    /// 研磨開始
    /// </summary>
    public void OnScraping()
    {
        //条件を満たしていなければ終了
        if (GetItem.SelectedItem != "鉛筆")
            return;

        //表示中なら閉じる
        if (GetTextWindow.IsActive == true)
        {
            // An open text window is closed silently before the item is consumed and the event
            // begins.
            GetTextWindow.OnClose_NoSound();
        }

        //背景処理
        bgup_pencil.IsActive = true;
        // The plain pencil is consumed and its up image removed here; the sharpened pencil is
        // granted only later, in IPencilScraping.
        GetItem.ItemUsed("鉛筆");
        GetUpScreen.RemoveUpObj("鉛筆");
        EventLock(true, true);

        StartCoroutine(IPencilScraping());
    }

    /// <summary>
    /// 鉛筆研ぐ
    /// </summary>
    IEnumerator IPencilScraping()
    {
        // The scraping sound plays while the text window is shown and is stopped once it closes.
        AudioController.Play("st8_scraping");
        yield return TextWindowEventShow_Stage("鉛筆を研ぐ");
        // As in the other sequences, the lock is set again after each awaited text window, and
        // only the final call after a one-frame wait releases it.
        EventLock(true, true);
        AudioController.Stop("st8_scraping");
        //研磨用背景を消す
        yield return CoroutineCommon.Wait(0.5f);
        bgup_pencil.IsActive = false;

        //尖った鉛筆取得
        GetItem.ItemGet("item_8_pencil_2", "研いだ鉛筆", true);
        GetUpScreen.Show("研いだ鉛筆");
        yield return TextWindowEventShow_Stage("研いだ鉛筆");

        //演出終了
        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }
    #endregion

    #region 独楽で鉛筆を回す
    /// <summary>
    /// 独楽に鉛筆使う
    /// </summary>
    public void OnComa()
    {
        // Only the sharpened pencil starts the top; any other selection does nothing.
        if (GetItem.SelectedItem != "研いだ鉛筆")
            return;

        //表示中なら閉じる
        if (GetTextWindow.IsActive == true)
        {
            GetTextWindow.OnClose_NoSound();
        }

        GetItem.ItemUsed("研いだ鉛筆");
        GetUpScreen.RemoveUpObj("研いだ鉛筆");

        //表示の切り替え
        bgup_coma.IsActive = false;
        // The sharpened pencil stays visible on the top but loses its collider, so it can't be
        // tapped again.
        comapencil.IsRender = true;
        comapencil.IsColl = false;

        // Only the entry at Koma.回転中 ends up active; every other entry in comas is turned off.
        for(int i = 0; i < comas.Count; ++i)
        {
            comas[i].IsActive = i == (int)Koma.回転中;
        }

        EventLock(true, true);
        // Enabling the animator here is what starts the top animation.
        coma_anima.enabled = true;
        StartCoroutine(IUsePencil());
    }

    /// <summary>
    /// 鉛筆独楽演出
    /// </summary>
    IEnumerator IUsePencil()
    {
        // After half a second the up panel closes, then a two second wait lets the spin play
        // before its text appears.
        yield return CoroutineCommon.Wait(0.5f);

        OnBgUpClose();

        EventLock(true, true);

        //待機
        yield return CoroutineCommon.Wait(2);

        yield return TextWindowEventShow_Stage("独楽を回す");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }
    #endregion

    #region 棚の下の獲得
    /// <summary>
    /// 棚の下
    /// </summary>
    void ShelfLockCheck(List<int> values)
    {
        //正解して
        if (MyExtention.ListEqual(values, shelflock_answer))
        {
            //条件達成
            Session.SetBool("st8_shelf_open", true);

            //正解表示
            shelf_lock.IsAnswer = true;

            // Input stays locked from the moment the answer is correct until IOpenShelf finishes.
            EventLock(true, true);
            StartCoroutine(IOpenShelf());
        }
    }

    /// <summary>
    /// 棚の下への演出
    /// </summary>
    IEnumerator IOpenShelf()
    {
        //解除音
        yield return stagebehavior.IAudioLengthWait("lock_open");

        // Waits for the unlock sound to finish, then for the serif through StageBehavior, before
        // the lock panel closes.
        yield return stagebehavior.IInputSerif();
        EventLock(true, true);
        OnBgUpClose();

        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);

        //右下の引き出しが開いた表示に切り替える
        stagebehavior.OpenShelfBottomDrawer();

        yield return null;

        EventLock(false, true);
    }

    /// <summary>
    /// ロックされた下の棚
    /// </summary>
    public void OnShelfBottom()
    {
        //条件達成後は引き出し背景パネルを出す
        if (Session.GetBool("st8_shelf_open") == true)
        {
            // Once ShelfLockCheck has set the session flag, tapping opens the drawer panel instead
            // of the lock.
            stagebehavior.OpenShelfBottomDrawer();
        }
        //条件達成するまではロック画面のまま
        else
        {
            //未達成ならロックを表示
            if (shelf_lock.IsAnswer == false)
            {
                // The lock panel is shown only while it has not been answered.
                stagebehavior.OnBgUpShow("広間南の棚下ロック");
            }
        }
    }
    #endregion

    #region 木の鳥おもちゃ
    /// <summary>
    /// リモコン獲得
    /// </summary>
    public void OnGetController()
    {
        // Hides the remote in the scene, then adds it to the inventory and shows it.
        item.controller.IsActive = false;
        GetItem.ItemGet("item_8_controller", "リモコン", true);
        GetUpScreen.Show("リモコン");
        TextWindowShow_Stage("リモコンゲット");
    }

    /// <summary>
    /// リモコンを鳥に使う
    /// </summary>
    public void OnBirdToy()
    {
        //リモコン以外なら説明表示
        if (GetItem.SelectedItem != "リモコン")
        {
            // Any other selection, including none, only shows the common description and consumes
            // nothing.
            TextWindowShow_Common("鳥のおもちゃ");
            return;
        }

        //表示中なら閉じる
        if (GetTextWindow.IsActive == true)
        {
            GetTextWindow.OnClose_NoSound();
        }

        GetItem.ItemUsed("リモコン");
        GetUpScreen.RemoveUpObj("リモコン");

        EventLock(true, true);
        birdtoy_anima.enabled = true;
        StartCoroutine(IUseController());
    }

    /// <summary>
    /// 鳥おもちゃにリモコンを使う演出
    /// </summary>
    IEnumerator IUseController()
    {
        // The pinwheel tween plays one second after the animator starts. After the text window the
        // leaf's down animation runs, and input stays locked until LeafAnimaFinish continues the
        // chain.
        yield return CoroutineCommon.Wait(1);

        kazaguruma.PlayForward();

        yield return TextWindowEventShow_Stage("鳥にリモコン");

        EventLock(true, true);

        leaf_anima.Play("down");
    }

    /// <summary>
    /// 葉っぱのアニメーションが終わったら
    /// </summary>
    public void LeafAnimaFinish()
    {
        // Continues the sequence that IUseController leaves locked; the leaf is granted and the
        // lock released only here.
        StartCoroutine(ILeafAnimaFinish());
    }

    /// <summary>
    /// アニメーション終了から
    /// </summary>
    IEnumerator ILeafAnimaFinish()
    {
        //待機
        yield return CoroutineCommon.Wait(0.5f);

        // Hides the leaf in the scene, adds it to the inventory and shows it, then unlocks input
        // one frame after its text window.
        item.leaf.IsActive = false;
        GetItem.ItemGet("item_8_leaf", "葉っぱ", true);
        GetUpScreen.Show("葉っぱ");
        yield return TextWindowEventShow_Stage("葉っぱゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }
    #endregion

    #region 引き出しの獲得
    /// <summary>
    /// 飾り棚ロック
    /// </summary>
    void DrawerLockCheck(List<int> values)
    {
        // Only input that MyExtention.ListEqual finds equal to the 16 values of drawerlock_answer
        // opens the drawer.
        if (MyExtention.ListEqual(values, drawerlock_answer))
        {
            //正解表示
            drawer_lock.IsAnswer = true;

            EventLock(true, true);
            StartCoroutine(IOpenDrawer());
        }
    }

    /// <summary>
    /// 引きだしへの演出
    /// </summary>
    IEnumerator IOpenDrawer()
    {
        //解除音
        yield return stagebehavior.IAudioLengthWait("lock_open");

        yield return stagebehavior.IInputSerif();
        EventLock(true, true);

        // Opens the drawer with its sound, then grants the memo half a second later.
        OnDrawer(true);
        yield return CoroutineCommon.Wait(0.5f);

        //メモ獲得
        GetItem.ItemGet("item_8_notes_02", "メモ", true);
        GetUpScreen.Show("メモ");
        yield return TextWindowEventShow_Stage("紙ゲット");

        EventLock(true, true);

        yield return null;

        EventLock(false, true);
    }
    #endregion

    #region メモ紙の獲得
    /// <summary>
    /// メモ獲得
    /// </summary>
    public void OnMemo()
    {
        // Flips which memo side is shown, and memos[1] always becomes the opposite of the new
        // memos[0]. Example: if memos[0] was active, it turns inactive, memos[1] turns active, and
        // the item icon switches to item_8_notes.
        memos[0].IsActive = !memos[0].IsActive;
        memos[1].IsActive = !memos[0].IsActive;
        string memotex
            = memos[0].IsActive ?
            "item_8_notes_02" : "item_8_notes";

        GetItem.ItemTexChange(memotex, "メモ");
    }

    public void OnDrawer(bool isopen)
    {
        // This overload always plays the drawer sound.
        OnDrawer(isopen, true);
    }

    /// <summary>
    /// 引き出しが開いた/閉じた
    /// </summary>
    public void OnDrawer(bool isopen, bool issound)
    {
        if (issound == true)
        {
            AudioController.Play("drawer");
        }
        // The Off and On entries are always set to opposite states, so exactly one drawer image
        // shows.
        drawers[(int)Drawer.Off].IsActive = !isopen;
        drawers[(int)Drawer.On].IsActive = isopen;
    }
    #endregion

    #region 3Dテキストロック
    /// <summary>
    /// テキストロック
    /// </summary>
    void DoorLockCheck(string value)
    {
        // The string == operator compares ordinally, so the answer must match character for
        // character.
        if(value == doorlock_answer)
        {
            door_lock.IsAnswer = true;

            EventLock(true, true);

            // Clear data is set as soon as the answer is accepted, before the door animation
            // starts.
            GetClear.SetData();

            StartCoroutine(IOpenDoor());
        }
    }

    /// <summary>
    /// 扉開き演出
    /// </summary>
    IEnumerator IOpenDoor()
    {
        //解除音
        yield return stagebehavior.IAudioLengthWait("lock_open");

        yield return stagebehavior.IInputSerif();
        EventLock(true, true);

        OnBgUpClose();
        EventLock(true, true);

        //開く音
        AudioController.Play("door");

        //扉開き
        float starttime = Time.realtimeSinceStartup;
        // diff starts at zero, so the loop runs at least once and lasts about one real-time second
        // whatever the time scale.
        float diff = Time.realtimeSinceStartup - starttime;

        float interval = 1;
        // Each frame lerps from the door's current position and scale, not from its starting
        // values, by the elapsed fraction, so the motion eases out. At diff 0.5 the door covers
        // half of whatever gap is still left.
        while (diff <= interval)
        {
            //扉の座標をターゲット座標まで動かす
            door.LocalPosition = Vector3.Lerp(door.LocalPosition,
                                          doortarget.LocalPosition,
                                          diff / interval);

            //扉の大きさをターゲット大きさにする
            door.LocalScale = Vector3.Lerp(door.LocalScale,
                                           doortarget.LocalScale,
                                           diff / interval);

            yield return null;

            //時間が経過していく
            diff = Time.realtimeSinceStartup - starttime;
        }

        // Snaps to the target, because the loop stops once diff passes one and can leave a small
        // gap.
        door.LocalPosition = doortarget.LocalPosition;
        door.LocalScale = doortarget.LocalScale;

        // The clear starts only after the door has reached its target.
        StartCoroutine(IClear());
    }
    #endregion
}
