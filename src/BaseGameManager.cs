using System;
using System.Collections;
using UnityEngine;
using EscapeSystem;
using UI;

/// <summary>
/// Base of the stage managers: sets up the stage's systems, moves between rooms and background
/// close-ups, locks the player's input, and shows the text window.
/// </summary>
public class BaseGameManager : MonoBehaviour
{
    [SerializeField]
    private UIManager uimanager;
    [SerializeField]
    private UpScreenManager upscreen;
    [SerializeField]
    private ItemManager itemmanager;
    [SerializeField]
    private BgObjManager bgobj;
    [SerializeField]
    private CameraController cameracon;
    [SerializeField]
    private ClearScreen clear;

    /// <summary>
    /// クリア演出のフェード秒数.
    /// </summary>
    [SerializeField]
    protected float fadetime;
    /// <summary>
    /// クリア演出をフェードで始めるか.
    /// </summary>
    [SerializeField]
    protected bool clearanima;

    #region プロパティ
    public bool IsCleared { get; protected set; }
    public UIManager GetUIManager { get { return uimanager; } }
    public UpScreenManager GetUpScreen { get { return upscreen; } }
    public ItemManager GetItem { get { return itemmanager; } }
    public BgObjManager GetBgObj { get { return bgobj; } }
    public CameraController GetCameraCon { get { return cameracon; } }
    public UITextWindow GetTextWindow { get { return uimanager.TextWindow; } }
    protected UIToolBar GetToolBar { get { return uimanager.ToolBar; } }
    protected ClearScreen GetClear { get { return clear; } }

    /// <summary>
    /// 背景アップ表示中.
    /// </summary>
    public bool IsBgUp { get { return bgobj.IsBgUp; } }

    public event Action<string> OnBgShowEvent;
    public event Action<string> OnBgCloseEvent;
    #endregion

    protected IEnumerator Start()
    {
        yield return IInit();
        yield return IFadeEnd();
    }

    #region 初期化
    protected virtual IEnumerator IInit()
    {
        bgobj.Init();
        cameracon.Init(this);
        uimanager.Init(this);
        upscreen.Init(this);
        upscreen.OnUpCloseEvent = UpCloseEvent;
        itemmanager.Init(this);
        clear.Init(this);

        UIBottombar bottombar = GetToolBar.Bottombar;
        bottombar.UpClose.OnEvent += () => {
            AudioController.Play("btn_close");
            upscreen.Close();
        };
        bottombar.BgUpClose.OnEvent += () => {
            AudioController.Play("btn_close");
            OnBgUpClose();
        };
        bottombar.BgUpClose.IsActive = false;
        yield break;
    }

    /// <summary>
    /// Input on the rooms stays off while the scene fades in.
    /// </summary>
    protected virtual IEnumerator IFadeEnd()
    {
        EventLock(true, false);
        if (CameraFade.IsFadeLock)
        {
            CameraFade.IsFadeLock = false;
            yield return new WaitWhile(() => CameraFade.IsActive);
        }
        else
        {
            CameraFade.SetCameraActive(true);
            yield return CameraFade.Start(CameraFade.Mode.Out, Constans.FadeInterval);
        }
        EventLock(false, false);
    }
    #endregion

    #region 背景
    public void BgMove(string leveltag, string bgtag)
    {
        bgobj.BgMove(leveltag, bgtag);
    }

    public void BgMovedEvent(string bgtag)
    {
        ArrowButtonSwitch();
    }

    public bool IsBackHide(string bgtag)
    {
        BgObjManager.BgData bg = bgobj.GetBgData(bgtag);
        return bg != null && bg.isbackhide;
    }

    public bool IsLeftArrowHide(string bgtag)
    {
        BgObjManager.BgData bg = bgobj.GetBgData(bgtag);
        return bg != null && bg.isleftarrowhide;
    }

    public bool IsRightArrowHide(string bgtag)
    {
        BgObjManager.BgData bg = bgobj.GetBgData(bgtag);
        return bg != null && bg.isrightarrowhide;
    }

    public void ArrowButtonSwitch()
    {
        MoveButtonSwitch();
    }

    /// <summary>
    /// Back and the arrows as the current room says.
    /// </summary>
    protected virtual void MoveButtonSwitch()
    {
        string bgtag = bgobj.GetBgTag;
        GetToolBar.Bottombar.back.IsActive = !IsBackHide(bgtag);
        GetToolBar.Bottombar.LeftArrow.IsActive = !IsLeftArrowHide(bgtag);
        GetToolBar.Bottombar.RightArrow.IsActive = !IsRightArrowHide(bgtag);
    }

    /// <summary>
    /// 背景アップ.
    /// Opens the panel tagged bgtag over the room; the arrows give way to its close button.
    /// </summary>
    public void BgUp(string bgtag)
    {
        bool isfirst = !IsBgUp;
        if (!bgobj.BgUp(bgtag)) return;
        if (isfirst && !upscreen.IsUp) BannerSwitch(true);
        GetToolBar.Bottombar.back.IsActive = false;
        GetToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, false);
        GetToolBar.Bottombar.BgUpClose.IsActive = !upscreen.IsUp;
        if (OnBgShowEvent != null) OnBgShowEvent(bgtag);
    }

    /// <summary>
    /// 一番上の背景アップを閉じる.
    /// </summary>
    protected void OnBgUpClose()
    {
        string bgtag = bgobj.BgUpClose();
        if (bgtag == null) return;
        if (!IsBgUp)
        {
            if (!upscreen.IsUp) BannerSwitch(false);
            GetToolBar.Bottombar.BgUpClose.IsActive = false;
            ArrowButtonSwitch();
        }
        if (OnBgCloseEvent != null) OnBgCloseEvent(bgtag);
    }

    public void AllBgUpClose()
    {
        while (IsBgUp)
        {
            OnBgUpClose();
        }
    }

    /// <summary>
    /// A close-up opened (isup) or all closed: closing over an open background close-up keeps the
    /// close-up banner.
    /// </summary>
    public void UpToBgUpSwicth(bool isup)
    {
        if (!isup && IsBgUp) BannerSwitch(true);
    }

    void BannerSwitch(bool isup)
    {
        AdManager ad = AdExtension.Singleton<AdManager>.Instance;
        if (ad == null || IsCleared) return;
        ad.BannerHide(isup ? "下段バナー" : "下段バナーUP");
        ad.BannerShow(new string[] { isup ? "下段バナーUP" : "下段バナー" });
    }
    #endregion

    #region 操作
    /// <summary>
    /// Takes the player's input away (islock) or gives it back: the rooms, the close-ups, and with
    /// istoolbar the toolbar and item boxes.
    /// </summary>
    public void EventLock(bool islock, bool istoolbar)
    {
        bgobj.IsCollLock = islock;
        upscreen.IsCollLock = islock;
        if (!islock) bgobj.IsColl = upscreen.IsUp;
        if (istoolbar) EventLock(ToolBarType.All, islock);
    }

    protected void EventLock(ToolBarType type, bool islock)
    {
        GetToolBar.IsToolBarActive(type, !islock);
    }

    /// <summary>
    /// A close-up is closing.
    /// </summary>
    protected virtual void UpCloseEvent(string upobjtag)
    {
    }

    protected IEnumerator IDustClean()
    {
        yield return upscreen.IDestroy();
    }
    #endregion

    #region テキスト
    string StageLevelTag { get { return SceneMerge.GetActiveSceneID("stage_"); } }

    /// <summary>
    /// Shows the text; the player can go on playing while it is open.
    /// </summary>
    public void TextWindowShow(string leveltag, string calltag)
    {
        StartCoroutine(GetTextWindow.EventShow(leveltag, calltag));
    }

    /// <summary>
    /// As TextWindowShow; the Coroutine ends when the window is closed.
    /// </summary>
    public Coroutine TextWindowShow_Stage(string calltag)
    {
        return StartCoroutine(GetTextWindow.EventShow(StageLevelTag, calltag));
    }

    public void TextWindowShow_Common(string calltag)
    {
        TextWindowShow("共通", calltag);
    }

    /// <summary>
    /// Shows the text with all input locked, and gives the input back once it is closed.
    /// </summary>
    public IEnumerator TextWindowEventShow(string leveltag, string calltag)
    {
        EventLock(true, true);
        yield return GetTextWindow.EventShow(leveltag, calltag);
        EventLock(false, true);
    }

    public IEnumerator TextWindowEventShow_Stage(string calltag)
    {
        return TextWindowEventShow(StageLevelTag, calltag);
    }

    public IEnumerator TextWindowEventShow_Common(string calltag)
    {
        return TextWindowEventShow("共通", calltag);
    }
    #endregion
}
