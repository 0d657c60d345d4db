/*
 * Runs the close-up (up) screen. It collects the UpObj children, shows them by tag and keeps a
 * history in uporders whose last entry is the view on top. Show switches the game into up mode on
 * its first call (frame, ad banners, background camera effect, toolbar buttons), hides the
 * previous top, then activates, positions and registers the new view; a view shown with addobj
 * false is kept apart in onceupobj and closed by the next Show, Close or AllClose. Close steps
 * back one entry, and with one entry or none left it calls AllClose, which hides everything,
 * clears the history and restores the normal screen state. Init must run before Show or Close,
 * since both use the game manager, camera controller and toolbar it stores.
 */
using System;
using UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;
using System.Linq;
namespace EscapeSystem
{
    /// <summary>
    /// アップ画面管理.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpScreen/Manager/UpScreenManager")]
    public class UpScreenManager : BaseObject
    {
        #region 変数.
        #region シリアライズ変数.
        /// <summary>
        /// アップ画面のリスト.
        /// </summary>
        [SerializeField]
        private List<UpObj> upscreens = new List<UpObj>();

        /// <summary>
        /// NGUI親.
        /// </summary>
        [SerializeField]
        private Transform ngui_upparent;
        /// <summary>
        /// フレーム.
        /// </summary>
        [SerializeField]
        private Transform frame;

        /// <summary>
        /// 3DUPオブジェ調整オプション.
        /// </summary>
        [SerializeField]
        private GameObject option3d;
        #endregion

        #region プライベート変数.
        /// <summary>
        /// アップ表示されているか.
        /// </summary>
        private bool isup;
        /// <summary>
        /// コライダーフラグ.
        /// </summary>
        private bool iscoll;
        /// <summary>
        /// コライダー操作フラグ.
        /// </summary>
        private bool iscolllock;

        /// <summary>
        /// 最後に表示したオブジェクト.
        /// </summary>
        UpObj nowobj;
        /// <summary>
        /// 一度だけ表示するオブジェ.
        /// </summary>
        UpObj onceupobj;

        /// <summary>
        /// History of shown views, oldest first; the last entry is the view on top. Show and
        /// SimpleShow remove an UpObj before appending it, so each appears at most once.
        /// </summary>
        List<UpObj> uporders = new List<UpObj>();
        #region アンドロイドバック方式変数.
        /// <summary>
        /// イベントカウント.
        /// </summary>
        int eventcount = 0;
        #endregion

        /// <summary>
        /// Game manager, camera controller, that controller's transform and the toolbar are all
        /// filled by Init; Show, SimpleShow and AllClose dereference them.
        /// </summary>
        BaseGameManager manager;
        CameraController camera_con;
        Transform init_obj3d_camera;
        UIToolBar toolbar;
        /// <summary>
        /// UPオブジェクトの初期回転値.
        /// </summary>
        Vector3 upobjrote;
        #endregion
        #endregion

        #region プロパティ.
        /// <summary>
        /// アップ表示フラグ.
        /// </summary>
        public bool IsUp {
            get { return isup; }
            // Setting the flag also shows or hides the frame, so the frame follows up mode.
            private set {
                isup = value;
                if (frame != null)
                {
                    MyExtention.SetActive(frame, isup);
                }
            }
        }

        /// <summary>
        /// アップ画面のコライダーを操作(全体).
        /// </summary>
        public bool IsColl {
            get {
                return iscoll;
            }
            set {
                //■コライダー操作がなら処理を抜ける.
                if (IsCollLock) return;
                // While IsCollLock is set, writes are ignored and iscoll keeps the value the lock
                // assigned.
                iscoll = value;
            }
        }
        /// <summary>
        /// アップ画面のコライダーを操作.
        /// </summary>
        public bool IsCollLock
        {
            get { return iscolllock; }
            // Locking forces iscoll to true and unlocking forces it to false, overriding whatever
            // IsColl held.
            set { iscolllock = value;iscoll = iscolllock; }
        }

        /// <summary>
        /// 現在の映されているUP画面の名前.
        /// </summary>
        public string GetUpScreenName { get { return nowobj != null ? nowobj.GetUpTag : string.Empty; } }
        /// <summary>
        /// 最後に表示したアップオブジェクトのタグ.
        /// </summary>
        public string GetUpObjTag { get; private set; }

        /// <summary>
        /// 現在のアップオブジェの回転角度.
        /// </summary>
        public Quaternion NowUpObjRotation {
            // Reads and writes the rotation of the view on top; with no current view it returns
            // identity and ignores writes.
            get { return nowobj != null ? nowobj.LocalRotation : Quaternion.identity; }
            set
            {
                if (nowobj != null)
                {
                    nowobj.LocalRotation = value;
                }
            }
        }

        /// <summary>
        /// 表示時イベント.
        /// </summary>
        public Action OnShow { get; set; }
        /// <summary>
        /// アップ画面閉じたときのイベント.
        /// </summary>
        public Action OnAllClose { get;  set; }
        /// <summary>
        /// UPオブジェを表示したときのイベント.
        /// </summary>
        public UpShowEvent OnUpShowEvent { get; set; }
        /// <summary>
        /// UPオブジェが閉じられるときのイベント.
        /// </summary>
        public UpCloseEvent OnUpCloseEvent { get; set; }
        

        /// <summary>
        /// アップオブジェクトのフレーム.
        /// </summary>
        public Transform Frame { get { return frame; } }
        #endregion
        #region public メソッド.
        #region エディタ初期化.
        public void EdiotrInit()
        {
            // Rebuilds the registered view list from the children and runs Init on each.
            AddChild();
        }
    #endregion

        #region 初期化.
        /// <summary>
        /// 初期化.
        /// </summary>
        public void Init(BaseGameManager _manager)
        {
            //■マネージャーの取得
            manager = _manager;
            // init_obj3d_camera is the transform the up camera is parented back to at the end of
            // SetCameraData.
            camera_con = manager.GetCameraCon;
            init_obj3d_camera = camera_con.transform;
            toolbar = manager.GetUIManager.ToolBar;

            if (toolbar.Bottombar.JoyStick != null)
            {
                // Joystick input is routed to ItemUpObj, which rotates the current 3D view.
                toolbar.Bottombar.JoyStick.JoyStickEvent = ItemUpObj;
            }

            //■アップ親オブジェの取得
            ngui_upparent = manager.GetUIManager.GetUpobjParent;
            //■フレームの非表示
            if (frame != null)
            {
                // The frame starts hidden and is shown again when IsUp becomes true.
                MyExtention.SetActive(frame, false);
            }
        }

        /// <summary>
        /// 3DUPイベントジョイスティックからの引数.
        /// </summary>
        void ItemUpObj(Vector2 axis)
        {
            //■マウスのベクトル方向に合わせて回転角度を変更.
            Vector3 rote = upobjrote;
            // Each call adds six degrees per unit of stick deflection on the allowed axes: axis
            // (0.5, 0) with the X flag adds 3 to upobjrote.x.
            if (nowobj.roteaxis.HasFlag(UpObj.RoteAxis.X))
            {
                rote.x += axis.x * 6.0f;
            }
            if (nowobj.roteaxis.HasFlag(UpObj.RoteAxis.Y))
            {
                rote.y += axis.y * 6.0f;
            }
            upobjrote = rote;
            // The stored components are swapped when building the rotation: upobjrote.x becomes
            // the angle about Y and upobjrote.y the angle about X, so horizontal stick motion
            // turns the view around its vertical axis.
            NowUpObjRotation = Quaternion.Euler(upobjrote.y, upobjrote.x, 0.0f);
        }
        #endregion

        #region アップオブジェクト取得.
        /// <summary>
        /// 子オブジェの登録.
        /// </summary>
        void AddChild()
        {
            // Passing true includes inactive children, so hidden views are registered too.
            var upobjs = CacheTransform.GetComponentsInChildren<UpObj>(true);
            //■既にある場合はリストを一旦クリア
            upscreens.Clear();
            
            for(int i = 0; i < upobjs.Length; i++)
            {
                //■null場合はそのままやり過ごす.
                if (upobjs[i] == null)
                {
                    continue;
                }
                //■リストにUpObjがない場合にのみ初期化処理をし、Addする.
                if (!upscreens.Contains(upobjs[i]))
                {
                    //■アップ画面の初期化処理.
                    upobjs[i].Init();
                    // The list is cleared first, so each call runs Init again on every view.
                    upscreens.Add(upobjs[i]);                    
                }
            }
        }
        /// <summary>
        /// UPオブジェの取得.
        /// </summary>
        public UpObj GetUpObj(string upobjtag)
        {
            //アップ画面のタグがあるか.
            if (upscreens.ContainsKey(upobjtag))
            {
                //アップ画面を戻す.
                return upscreens.GetValue(upobjtag);
            }
            else
            {
                //ワーニング
                Debug.LogWarning(string.Format("アップオブジェタグ[{0}]がありません！",upobjtag));
            }
            // Tags are matched with ordinal string equality and the first match wins; an unknown
            // tag logs a warning and yields null, which Show and SimpleShow check.
            return null;
        }
        /// <summary>
        /// UPオブジェイベントの取得.
        /// </summary>
        public UpObjEvent GetUpObjEvent(string upobjtag, string objeventtag)
        {
            //アップ画面のタグがあるか.
            UpObj upobj = GetUpObj(upobjtag);
            
            // Null is returned when either tag is unknown; each missing level logs its own
            // warning.
            if (upobj != null)
            {
                UpObjEvent objevent = upobj.GetUpObjEvent(objeventtag);
                if (objevent != null)
                {
                    return objevent;
                }else
                {
                    Debug.LogWarning(string.Format("[{0}]アップオブジェイベントタグ[{1}]がありません！", upobjtag, objeventtag));
                }
            }
            return null;
        }

        /// <summary>
        /// With no event tag the component is taken from the UpObj itself, otherwise from the named
        /// event's GameObject; any miss returns null.
        /// </summary>
        public T GetUpObjComponent<T>(string upobjtag, string objeventtag = "") where T : Component
        {
            UpObj upobj = GetUpObj(upobjtag);
            if (upobj != null)
            {
                if (string.IsNullOrEmpty(objeventtag))
                {
                    return upobj.GetComponent<T>();
                }
                else
                {
                    UpObjEvent objevent = upobj.GetUpObjEvent(objeventtag);
                    if (objevent != null)
                    {
                        return objevent.GetComponent<T>();
                    }
                }
            }
            return default(T);
        }
        #endregion

        /// <summary>
        /// The up camera is parented to the UpObj before its local position, rotation and field of
        /// view are set from the view's camera data, so those values are given in the UpObj's
        /// space; afterwards it is parented back to init_obj3d_camera.
        /// </summary>
        void SetCameraData(UpObj upobj)
        {
            //■UPオブジェの親オブジェを指定.
            camera_con.GetUpCamera.Parent = upobj.CacheTransform;
            //■UPカメラの座標を指定
            camera_con.GetUpCamera.LocalPosition = upobj.GetCameraData.GetPosition;
            //■UPカメラの角度を変更
            camera_con.GetUpCamera.LocalRotation = upobj.GetCameraData.GetQuaternion;
            //■UPカメラのズーム値を確保
            camera_con.GetUpCamera.FOV = upobj.GetCameraData.GetFOV;
            //■UPカメラの親を再設定
            camera_con.GetUpCamera.Parent = init_obj3d_camera;

        }

        #region アップ画面の表示.
        /// <summary>
        /// アップ画面の表示.
        /// </summary>
        public void Show(bool addobj, string upobjtag,bool isprevshow,bool isevent,Action seevent)
        {
            //■テキストウィンドが開いている場合は全て閉じてからアップへ.
            if (manager.GetTextWindow.IsActive)
            {
                // An open text window is closed without sound before the up view appears.
                manager.GetTextWindow.OnClose_NoSound();
            }
            //■アップ画面の切り替え.
            if (!IsUp)
            {
                //■アップ画面表示
                IsUp = true;
                //■下段バナーをUP用に切り替え.
                if (AdExtension.Singleton<AdManager>.Instance != null && !manager.IsCleared)
                {
                    // The banner swap happens only on the first Show of an up session, and only
                    // while an AdManager exists and the game is not cleared; AllClose reverses it.
                    AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[] { "下段バナー" });
                    AdExtension.Singleton<AdManager>.Instance.BannerShow(new string[] { "下段バナーUP" });
                }
                //■UpObj表示中は背景Objを操作不能にする.
                manager.GetBgObj.IsColl = true;
                //--アップ画面のカメラ操作
                camera_con.IsUpCamera = true;
                // The background camera effect, close button and arrow buttons change once per up
                // session; AllClose restores them.
                camera_con.GetBgCamera.IsUpEffect = true;
                //■閉じるボタンを非表示.
                toolbar.Bottombar.UpClose.SetActive(false,true);
                toolbar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All,false);
                //■AD_UPバナー表示中は、上下段バナー非表示.
                manager.UpToBgUpSwicth(true);
                //■フリックBG中はずしてる.
                if (manager.IsBgUp)
                {
                    toolbar.Bottombar.BgUpClose.IsActive = false;
                }
            }

            //■表示デバイス情報をもとに非表示.
            if (uporders.Count >= 1)
            {
                // The previous top is hidden unless isprevshow is true and it is neither
                // NGUI-based nor an Item view; isprevshow true with a non-NGUI, non-item view
                // underneath leaves that view visible behind the new one.
                UpObj prev = uporders[uporders.Count - 1];
                //--直前を表示する場合は起動したUPだけ非表示に
                if (!isprevshow || prev.GetUpSystem == UpObj.UpObjSystem.NGUI || prev.GetUpType == UpObj.UpObjType.Item)
                {                   
                    prev.IsActive = false;
                }
            }

            //■オブジェクトの取得.
            if (onceupobj != null)
            {
                // Any pending one-off view is closed before the new view is looked up, whether or
                // not the new one goes into the history.
                onceupobj.IsActive = false;
                onceupobj.Close();
                onceupobj = null;
            }
            //■オブジェクトの取得.
            UpObj obj = GetUpObj(upobjtag);
            //--最後に映したオブジェを記憶.
            nowobj = obj;
            if (obj != null)
            {
                if (OnUpShowEvent != null) OnUpShowEvent(obj.GetUpTag);

                // A caller-supplied sound callback replaces the default sound; without one, the up
                // sound plays unless the get or btn_close clip is already playing.
                if (seevent != null)
                {
                    seevent();
                }
                //■音が再生中ならUPサウンド再生しない
                else if(!AudioController.IsPlaying("get") && !AudioController.IsPlaying("btn_close"))
                {
                    AudioController.Play("up");
                }
                //■NGUIシステムの場合はColl操作不可.
                IsColl = obj.GetUpSystem == UpObj.UpObjSystem.NGUI;
                // The requested tag is kept so Close can pass it to OnUpCloseEvent. IsColl was
                // just set true only for NGUI views, and that write is skipped while IsCollLock is
                // set.
                GetUpObjTag = upobjtag;
                //■３Dの場合回転値を変更.
                if (obj.GetDimType == UpObj.DimensionType.Three)
                {
                    // 3D views start from identity rotation on each Show, dropping any joystick
                    // rotation from an earlier visit, and the up camera is moved to the view's
                    // stored pose.
                    obj.LocalRotation = Quaternion.identity;
                    upobjrote = obj.LocalRotation.eulerAngles;
                    //■カメラの移動.
                    SetCameraData(obj);
                }

                //■アップオブジェの表示フラグ.
                obj.IsActive = true;
                //■アップオブジェイベント.
                if (isevent) obj.Show();
                //■３Dの場合回転値を指定.
                if (obj.GetDimType == UpObj.DimensionType.Three)
                {
                    // The rotation is read again after obj.Show and stored with yaw in x and pitch
                    // in y, the order ItemUpObj uses when it rebuilds the rotation; the joystick
                    // is enabled only for Item views.
                    upobjrote = new Vector3(nowobj.LocalRotation.eulerAngles.y, nowobj.LocalRotation.eulerAngles.x, 0.0f);
                    //--JoyStick
                    manager.GetUIManager.ToolBar.JoyStickActive(obj.GetUpType == UpObj.UpObjType.Item);
                }
                //■アップの表示リストに現在の画面を追加する.
                if (addobj)
                {
                    // Re-showing a view already in the history moves it to the end instead of
                    // adding a second entry: [A, B] showing A gives [B, A].
                    if (uporders.Contains(obj))
                    {
                        uporders.Remove(obj);
                    }
                    uporders.Add(obj);
                }
                else
                {
                    // Views that are not added to the history are tracked alone. They are closed
                    // by the next Show, Close or AllClose.
                    onceupobj = obj;
                }

                //■イベントフラグ
                if (OnShow != null) OnShow();
            }
            else
            {
                // With an unknown tag, the up-mode changes made above remain in place and nowobj
                // is left null.
                Debug.LogWarning(string.Format("{0}---->アップ画面がないよ！！！",upobjtag));
            }
        }
        /// <summary>
        /// 表示.
        /// 通常の表示はコレ使ったらOK
        /// </summary>
        public void Show(string upobjtag)
        {
            // Standard path: added to the history, previous view hidden, the view's Show event run
            // and the default sound played.
            Show(true, upobjtag, false, true, null);
        }
        /// <summary>
        /// 表示.
        /// サウンドエフェクトに関係オブジェを使いい場合使ってください
        /// </summary>
        public void Show(string upobjtag,Action seevent)
        {
             // Like Show(string), but the callback replaces the default up sound.
             Show(true, upobjtag, false, true,seevent);
        }
        /// <summary>
        /// PrevShow.
        /// 直前の画面を非表示にしたい場合使ってください.
        /// </summary>
        public void Show(string upobjtag,bool isprevshow)
        {
            // isprevshow true keeps a non-NGUI, non-item previous view visible under the new one.
            Show(true, upobjtag, isprevshow, true,null);
        }

        /// <summary>
        /// アップイベントの実行のみ.
        /// 必要ない人はツールの使い方にある「ALLClose」タグをオブジェクトにセットして
        /// ください
        /// </summary>
        public void Show(bool addobj,string upobjtag)
        {
            // The view is shown as a one-off outside the history, with its Show event run.
            Show(false, upobjtag,false,true,null);
        }

        /// <summary>
        ///実行のみ局所効果音用.
        /// </summary>
        public void NoEventShow(string upobjtag)
        {
            // Same as Show(string) except that obj.Show is not called; sound, camera, rotation and
            // history handling still happen.
            Show(true, upobjtag,false,false,null);
        }
        /// <summary>
        ///実行のみ局所効果音用.
        /// </summary>
        public void NoEventShow(string upobjtag,Action seevent)
        {
            Show(true, upobjtag, false, false,seevent);
        }

        /// <summary>
        ///実行のみ局所効果音用.
        /// </summary>
        public void NoEventShow(string upobjtag,bool isprevshow)
        {
            Show(true, upobjtag,isprevshow, false,null);
        }

        /// <summary>
        ///実行のみ局所効果音用.
        ///NoEvent仕様は直前消さないように組んでいるので
        ///このメソッドを使った場合は、直前消えます.
        /// </summary>
        public void NoEventShow(bool addobj,string upobjtag)
        {
            // addobj is passed through, so false makes the view a one-off.
            Show(addobj, upobjtag, false, false,null);
        }

        /// <summary>
        ///ソフト容量を圧迫する一時的なアップオブジェ用の
        ///アップに登録しないアップオブジェの表示方式.
        /// </summary>
        public void SelectShow(string upobjtag)
        {
            bool isshow = false;
            if (!string.IsNullOrEmpty(upobjtag))
            {
                // Example: history [A, B, C] with A and B hidden by earlier Shows; SelectShow("A")
                // shows A, hides C and reorders to [B, C, A], then dropping inactive entries
                // leaves [A].
                for (int i = 0; i < uporders.Count; i++)
                {
                    UpObj upscreen = uporders[i];
                    if (upscreen.GetUpTag == upobjtag)
                    {
                        Show(upobjtag);
                        isshow = true;
                        break;
                    }
                }
            }
            //■表示していなかった場合は全て閉じる.
            if (!isshow)
            {
                // Reached for an empty tag or one not in the history; AllClose runs with isevent
                // false, so the background object flag is set false and every item frame is
                // disabled.
                AllClose();
            }
            else
            {
                //■全部閉じる対象から一時的なオブジェを外す.
                uporders.RemoveAll(upobj => !upobj.IsActive);
            }
        }

        /// <summary>
        /// データ保存なしのアップ表示.
        /// </summary>
        public void SelectShow()
        {
            // An empty tag never matches, so this always ends in AllClose.
            SelectShow(string.Empty);
        }
        #endregion

        #region ユニークアップ表示.
        /// <summary>
        /// 通常のアップ表示。
        /// </summary>
        public void SimpleShow(string upobjtag)
        {
            // Same view handling as Show, but on entering up mode it sets only the frame, the
            // background object flag, the up camera and the close button; banners, background
            // camera effect, arrows, text window, sound and the OnUpShowEvent and OnShow callbacks
            // are skipped.
            SimpleShow(true, upobjtag, false, true);
        }
        /// <summary>
        /// 通常のアップ表示。
        /// </summary>
        public void SimpleShow(bool addobj, string upobjtag, bool isprevshow, bool isevent)
        {
            //■アップ画面の切り替え.
            if (!IsUp)
            {
                //■アップ画面表示
                IsUp = true;
                //■UpObj表示中は背景Objを操作不能にする.
                manager.GetBgObj.IsColl = true;
                //--アップ画面のカメラ操作
                camera_con.IsUpCamera = true;
                //■閉じるボタンを非表示.
                toolbar.Bottombar.UpClose.SetActive(false,true);
            }

            //■表示デバイス情報をもとに非表示.
            if (uporders.Count >= 1)
            {
                // The previous top is hidden under the same rule as in Show.
                UpObj prev = uporders[uporders.Count - 1];
                //--直前を表示する場合は起動したUPだけ非表示に
                if (!isprevshow || prev.GetUpSystem == UpObj.UpObjSystem.NGUI || prev.GetUpType == UpObj.UpObjType.Item)
                {
                    prev.IsActive = false;
                }
            }

            //■オブジェクトの取得.
            if (onceupobj != null)
            {
                onceupobj.IsActive = false;
                onceupobj.Close();
                onceupobj = null;
            }
            //■オブジェクトの取得.
            UpObj obj = GetUpObj(upobjtag);
            //--最後に映したオブジェを記憶.
            nowobj = obj;
            if (obj != null)
            {
                //■NGUIシステムの場合はColl操作不可.
                IsColl = obj.GetUpSystem == UpObj.UpObjSystem.NGUI;
                GetUpObjTag = upobjtag;
                //■３Dの場合回転値を変更.
                if (obj.GetDimType == UpObj.DimensionType.Three)
                {
                    obj.LocalRotation = Quaternion.identity;
                    upobjrote = obj.LocalRotation.eulerAngles;
                    //■カメラの移動.
                    SetCameraData(obj);
                }
                //■アップオブジェの表示フラグ.
                obj.IsActive = true;
                //■アップオブジェイベント.
                if (isevent) obj.Show();
                //■３Dの場合回転値を指定.
                if (obj.GetDimType == UpObj.DimensionType.Three)
                {
                    upobjrote = new Vector3(nowobj.LocalRotation.eulerAngles.y, nowobj.LocalRotation.eulerAngles.x, 0.0f);
                    //--JoyStick
                    manager.GetUIManager.ToolBar.JoyStickActive(obj.GetUpType == UpObj.UpObjType.Item);
                }
                //■アップの表示リストに現在の画面を追加する.
                if (addobj)
                {
                    if (uporders.Contains(obj))
                    {
                        uporders.Remove(obj);
                    }
                    uporders.Add(obj);
                }
                else
                {
                    // Kept as the one-off view and closed by the next Show, SimpleShow, Close or
                    // AllClose.
                    onceupobj = obj;
                }
            }
            else
            {
                Debug.LogWarning("アップ画面がないよ！！！");
            }

        }
        #endregion

        #region インベントリー系の表示.
        /// <summary>
        /// リストから指定タグを消す.
        /// </summary>
        public void RemoveUpObj(params string[] upobjtags)
        {
            // Removes and hides the first history entry for each tag; the break stops the scan of
            // a list that was just shortened. nowobj and up mode stay unchanged, even when the
            // removed entry was on top.
            for (int j = 0; j < upobjtags.Length; j++)
            {
                for (int i = 0; i < uporders.Count; i++)
                {
                    UpObj uporder = uporders[i];
                    if (uporder.GetUpTag == upobjtags[j])
                    {
                        uporder.IsActive = false;
                        uporders.Remove(uporder);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 単体表示(直前を非表示にする).
        /// </summary>
        public void PrevUpShow(string upobjtag)
        {
        }
        #endregion

        #region 閉じる処理関連.
        /// <summary>
        /// 閉じる.
        /// </summary>
        public void Close()
        {
            // The close event gets the tag of the last view shown, before that tag is cleared.
            if (OnUpCloseEvent != null)
            {
                OnUpCloseEvent(GetUpObjTag);
            }
            GetUpObjTag = string.Empty;
            nowobj = null;
            // A one-off view is closed first; if the history is not empty, its top is shown again
            // and Close stops there, so one Close removes only the one-off view.
            if (onceupobj != null)
            {
                onceupobj.IsActive = false;
                onceupobj.Close();
                onceupobj = null;
                //■一時的なアップの下に隠れたオブジェを表示.
                if (uporders.Count >= 1)
                {
                    Show(uporders[uporders.Count - 1].GetUpTag);
                    return;
                }
            }

            //■オブジェクトアップ中.
            if (uporders.Count > 1)
            {
                // Example: with history [A, B], B is closed, hidden and dropped, and A is shown
                // again, leaving [A]; the next Close finds one entry and calls AllClose.
                UpObj closeobj = uporders[uporders.Count - 1];
                closeobj.IsActive = false;
                closeobj.Close();
                //■現在表示中のオプジェを削除してデクリメント.
                uporders.RemoveAll(uporder => uporder.CacheTransform == closeobj.CacheTransform);
                //■1つ前のオブジェを表示.
                UpObj prev = uporders[uporders.Count - 1];
                // The previous view goes through the full Show path again, including its Show
                // event and sound.
                Show(prev.GetUpTag);
            }
            else
            {
                // With one entry or none left, Close ends the up session.
                AllClose(false);
            }
        }
        /// <summary>
        /// すべてのアップを閉じる.
        /// </summary>
        public void AllClose(bool isevent = false)
        {
            // The top view's Close is captured before the history is cleared and called near the
            // end, after the screen state is restored; the other entries are only hidden.
            Action show = null;
            if (uporders.Count >= 1)
            {
                show = uporders[uporders.Count - 1].Close;
            }
            GetUpObjTag = string.Empty;
            nowobj = null;
            if (onceupobj != null)
            {
                onceupobj.IsActive = false;
                onceupobj.Close();
                onceupobj = null;
            }
            uporders.ForEach(uporder =>
            {
                uporder.IsActive = false;
            });
            uporders.Clear();

            //■UpScreen表示フラグ
            IsUp = false;

            //■下段バナーを通常用に戻す.
            if (AdExtension.Singleton<AdManager>.Instance != null && !manager.IsCleared)
            {
                // Reverses the banner swap made by Show, under the same AdManager and cleared
                // checks.
                AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[] { "下段バナーUP" });
                AdExtension.Singleton<AdManager>.Instance.BannerShow(new string[] { "下段バナー" });
            }

            //■イベントの起動によって閉じられた場合、
            //    操作不能は起動しない.
            if (!isevent)
            {
                // Skipped when isevent is true, so a close started by an event leaves the item
                // frames and the background object flag as they are.
                manager.GetItem.AllItemDisableFrame();
                manager.GetBgObj.IsColl = false;
            }
            //--アップ画面のカメラ操作
            camera_con.IsUpCamera = false;
            toolbar.Bottombar.UpClose.SetActive(false,false);
            camera_con.GetBgCamera.IsUpEffect = false;

            manager.UpToBgUpSwicth(false);
            //■フリックモードの場合はコチラ.
            if (manager.IsBgUp)
            {
                toolbar.Bottombar.BgUpClose.IsActive = true;
            }

            // Outside background-up mode, the arrow buttons return according to the toolbar's
            // arrow action type: all arrows for Loop, the toolbar's own switch for ScreenIndes,
            // and the manager's switch otherwise.
            if (!manager.IsBgUp)
            {
                switch (toolbar.GetArrowActionType)
                {
                    case ArrowActionType.Loop:
                        toolbar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
                        break;
                    case ArrowActionType.ScreenIndes:
                        toolbar.BottombarActiveSwitch();
                        break;
                    default:
                        manager.ArrowButtonSwitch();
                        break;
                }
            }

            //■テキストウィンドウ用
            if (show != null) show();

            //■アップ画面閉じ時のイベント.
            if (OnAllClose != null) OnAllClose();
        }

        /// <summary>
        /// Destroys each registered view's GameObject, waiting one frame after each; iterating a
        /// copy keeps upscreens intact until the final Clear, and null or destroyed entries are
        /// skipped without waiting.
        /// </summary>
        public IEnumerator IDestroy()
        {
            List<UpObj> uplist = upscreens.ToList<UpObj>();
            for (int i = 0; i < uplist.Count; i++)
            {
                if (uplist[i] != null && uplist[i].gameObject != null)
                {
                    GameObject.Destroy(uplist[i].gameObject);
                    yield return null;
                }
            }
            upscreens.Clear();
        }
        #endregion

        #endregion

        #region デリゲート
        /// <summary>
        /// アップオブジェを表示したときのデリゲート.
        /// </summary>
        public delegate void UpShowEvent(string uptag);

        /// <summary>
        /// アップオブジェクトが削除されるときの
        /// デリゲート.
        /// </summary>
        public delegate void UpCloseEvent(string uptag);
        #endregion

        /// <summary>
        /// Serializable record of one up object: its tag, a body GameObject, a tag list, its object
        /// events, and inspector foldout and delete flags.
        /// </summary>
        [Serializable]
        public class PrefabObj
        {
            /// <summary>
            /// アップオブジェクトのタグ名.
            /// </summary>
            [SerializeField] public string upobjtag;

            /// <summary>
            /// UPオブジェのプレハブ名.
            /// </summary>
            [SerializeField, HideInInspector]
            public GameObject body;

            /// <summary>
            /// Serialized list of tag strings kept with this entry.
            /// </summary>
            [SerializeField]
            public List<string> taglist = new List<string>();

            /// <summary>
            /// アップオブジェイクトのイベントリスト.
            /// </summary>
            [SerializeField]
            public List<ObjEvent> objevents = new List<ObjEvent>();

            /// <summary>
            /// タグリストを表示するフラグ.
            /// </summary>
            [SerializeField] public bool istaglist_foldout;
            [SerializeField,HideInInspector] public bool isdelete;
            /// <summary>
            /// インスペクターの折りたたみ.
            /// </summary>
            [SerializeField,HideInInspector] public bool isfoldout = false;

            /// <summary>
            /// UPオブジェクト内のオブジェクトイベントの
            /// 管理クラス.
            /// </summary>
            [Serializable]
            public class ObjEvent
            {
                [SerializeField]
                public string objeventtag;
                /// <summary>
                /// アップオブジェクトタグ.
                /// 一番最初にアタッチされているアップオブジェクトのタグ.
                /// </summary>
                [SerializeField]
                public string upobjeventtag;
                /// <summary>
                /// 押したときの処理.
                /// </summary>
                [SerializeField,HideInInspector]
                public List<EventDelegate> downevent = new List<EventDelegate>();
                /// <summary>
                /// 指を離したときの処理.
                /// </summary>
                [SerializeField,HideInInspector]
                public List<EventDelegate> upevent = new List<EventDelegate>();

                /// <summary>
                /// スクロールビューのビューが移動したときの処理.
                /// </summary>
                [SerializeField, HideInInspector]
                public List<EventDelegate> moveevent = new List<EventDelegate>();

                /// <summary>
                /// スクロールビューのビューが移動し終わったときの処理.
                /// </summary>
                [SerializeField, HideInInspector]
                public List<EventDelegate> movedevent = new List<EventDelegate>();

                /// <summary>
                /// Overするたびに呼び出すイベント.
                /// </summary>
                [HideInInspector]
                [SerializeField]
                public List<EventDelegate> stayevent = new List<EventDelegate>();

                /// <summary>
                /// UPイベントのデータが削除されるフラグ.
                /// </summary>
                [SerializeField] public bool isdelete;

                /// <summary>
                /// インスペクターの折りたたみ.
                /// </summary>
                [SerializeField] public bool isfoldout = false;
            }
        }
    }

    /// <summary>
    /// Tag lookups on List&lt;UpObj&gt; used by GetUpObj; both scan linearly, skip null or
    /// destroyed entries and compare tags with ordinal, case-sensitive string equality.
    /// </summary>
    public static class UpObjExtntions
    {
        /// <summary>
        /// Returns true at the first entry whose GetUpTag equals key; an empty list gives false.
        /// </summary>
        public static bool ContainsKey(this List<UpObj> self,string key)
        {
            bool contains = false;
            for(int i = 0; i < self.Count; i++)
            {
                if (self[i] == null) continue;
                if(self[i].GetUpTag == key)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// Returns the first matching entry, so with duplicate tags later entries are never
        /// reached; no match gives null.
        /// </summary>
        public static UpObj GetValue(this List<UpObj> self, string key)
        {
            for (int i = 0; i < self.Count; i++)
            {
                if (self[i] == null) continue;
                if (self[i].GetUpTag == key)
                {
                    return self[i];
                }
            }
            return default(UpObj);
        }
    }
}
