/*
 * Gives a close-up object its press handling. ButtonDown, ButtonUp, ButtonMove, ButtonMoved and
 * ButtonStay each invoke the matching inspector-assigned UnityEvent, and ButtonDown can also start
 * one of two scale animations. With isbuttondown_scale set, the ITweenScale coroutine grows the
 * object toward buttondown_value and then returns it to unit scale. With scaleswitch ON, Update
 * runs a frame-driven tween from the scale captured at press time to tweenscale and back. Both
 * animations disable the object's colliders while they run and time themselves with
 * Time.realtimeSinceStartup, so Time.timeScale does not slow them; the coroutine re-enables
 * colliders only when IsTweenStop is unset. Init caches the colliders, sets type from eventtype
 * and records the starting scale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// アップに表示されるオブジェクトのイベントクラス.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpScreen/UpObjEvent")]
    public class UpObjEvent : BaseObject,IObjEvent
    {
        /// <summary>
        /// オブジェクトのイベント発生スイッチ.
        /// </summary>
        [SerializeField]
        ScaleSwitch scaleswitch;

        /// <summary>
        /// オブジェクトの種類.
        /// </summary>
        [SerializeField,HideInInspector]
        public ObjType objtype = ObjType.共通オブジェクト;
        /// <summary>
        /// 押したとき拡縮オブジェクトするか.
        /// </summary>
        [SerializeField]
        private bool isbuttondown_scale = false;
        /// <summary>
        /// 拡縮アニメーションタイム
        /// </summary>
        [SerializeField]
        private float buttondown_scaletime = 0.2f;
        /// <summary>
        /// 拡縮押した時の値.
        /// </summary>
        [SerializeField]
        private Vector3 buttondown_value = new Vector3(1.1f, 1.1f, 1.0f);

        /// <summary>
        /// 押されたときのイベント
        /// </summary>
        [SerializeField]
        private UnityEvent downevent;
        /// <summary>
        /// ボタンを離したときのイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent upevent;

        /// <summary>
        /// Invoked by ButtonMove; like the other four events, its listeners are set up in the
        /// inspector.
        /// </summary>
        [SerializeField]
        private UnityEvent moveevent;
        /// <summary>
        /// 移動し終わったときのイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent movedevent;

        /// <summary>
        /// Overするたびに呼び出すイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent stayevent;

        /// <summary>
        /// イベントのオーバーライト.
        /// </summary>
        [SerializeField]
        public EventOverWrite event_overwrite = EventOverWrite.ON;

        /// <summary>
        /// インスペクターの折りたたみ.
        /// </summary>
        [SerializeField, HideInInspector]
        public bool isfoldout = false;
        /// <summary>
        /// イベントタグ.
        /// </summary>
        [SerializeField]
        public string eventtag;
        /// <summary>
        /// 3Dイベントか2Dイベント
        /// </summary>
        [SerializeField,HideInInspector]
        public EventType eventtype = EventType.オブジェクト3D;

        /// <summary>
        /// コライダー.
        /// </summary>
        [SerializeField, HideInInspector]
        private Collider coll = null;
        /// <summary>
        /// コライダー2D
        /// </summary>
        [SerializeField, HideInInspector]
        private Collider2D coll2d = null;

        /// <summary>
        /// アニメーター.
        /// </summary>
        [SerializeField]
        private Animator anima = null;

        /// <summary>
        /// アニメーションイベント.
        /// </summary>
        [SerializeField]
        private AddEventDelegate addevent = null;

        /// <summary>
        /// 拡縮のタイム.
        /// </summary>
        [SerializeField]
        private float interval = 0.2f;
        /// <summary>
        /// ローカルスケールの値.
        /// </summary>
        [SerializeField]
        private Vector3 tweenscale = Vector3.one;

        /// <summary>
        /// Button,ObjectEvent切り替えタイプ.
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 名前.
        /// </summary>
        public string ObjName { get { return CacheTransform.name; } }

        /// <summary>
        /// Colliderの取得.
        /// </summary>
        public Collider GetColl { get { return coll; } }
        /// <summary>
        /// 2Dコライダー.
        /// </summary>
        public Collider2D GetColl2D { get { return coll2d; } }
        /// <summary>
        /// コライダーの有効状態.
        /// </summary>
        public bool IsColl {
            // Reports the 3D collider's enabled state when one exists, else the 2D collider's,
            // else false; when both exist the 2D one is never consulted.
            get {
                if (GetColl != null)
                {
                    return GetColl.enabled;
                }
                if(GetColl2D != null)
                {
                    return GetColl2D.enabled;
                }
                return false;
            }
            // Applies the value to every collider present, so an object holding both a 3D and a 2D
            // collider is switched as a whole; with neither, nothing happens.
            set {
                if (GetColl != null)
                {
                    GetColl.enabled = value;
                }
                if (GetColl2D != null)
                {
                    GetColl2D.enabled = value;
                }
            }
        }

        /// <summary>
        /// レンダー.
        /// </summary>
        Renderer render;
        /// <summary>
        /// レンダーフラグ.
        /// </summary>
        public bool IsRender {
            // The Renderer is looked up on first use and cached; an object without one reports
            // false.
            get {
                //■レンダーがなかったら取得する
                if (render == null)
                {
                    render = CacheGameObject.GetComponent<Renderer>();
                }
                return render != null && render.enabled;
            }
            // Without a Renderer the assignment is dropped without any error.
            set {
                //■レンダーがなかったら取得する.
                if (render == null)
                {
                    render = CacheGameObject.GetComponent<Renderer>();
                }
                if (render != null)
                {
                    render.enabled = value;
                }
            }
        }

        /// <summary>
        /// レンダーの取得.
        /// </summary>
        public Renderer GetRender {
            // Same lazy lookup as IsRender; returns null when the object has no Renderer.
            get {
                if (render == null)
                {
                    render = CacheGameObject.GetComponent<Renderer>();
                }
                return render;
            }
        }

        /// <summary>
        /// スプライトレンダー.
        /// </summary>
        SpriteRenderer spriterenderer;
        /// <summary>
        /// スプライトレンダーの取得.
        /// </summary>
        public SpriteRenderer GetSpriteRender {
            // Cached after the first successful lookup; a null result is looked up again on the
            // next call.
            get {
                if (spriterenderer == null)
                {
                    spriterenderer = CacheGameObject.GetComponent<SpriteRenderer>();
                }
                return spriterenderer;
            }
        }

        /// <summary>
        /// 2D 3D用のタグ検索.
        /// </summary>
        public string SearchTag { get { return eventtag; } }

        /// <summary>
        /// Trasformの取得.
        /// </summary>
        public Transform GetTransform { get { return CacheTransform; } }

        /// <summary>
        /// ポジション.
        /// </summary>
        public Vector3 Position { get { return GetTransform.position; } set { GetTransform.position = value; } }

        /// <summary>
        /// コンポーネントのゲットコンポーネント.
        /// </summary>
        public T GetObjComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// セーブデータ.
        /// </summary>
        SaveDataToObj savedata;
        /// <summary>
        /// セーブデータの取得.
        /// </summary>
        public SaveDataToObj GetSaveData {
            get {
                if (savedata == null)
                {
                    savedata = GetObjComponent<SaveDataToObj>();
                }
                return savedata;
            }
        }

        /// <summary>
        /// ボタンダウンイベント.
        /// </summary>
        public bool IsButtonDown {
            get {
                // Counts only listeners assigned in the inspector (persistent ones); listeners
                // added from code with AddListener do not make this true.
                return downevent.GetPersistentEventCount() > 0;
            }
        }
        /// <summary>
        /// ボタンアップイベント.
        /// </summary>
        public bool IsButtonUp {
            get {
                return upevent.GetPersistentEventCount() > 0;
            }
        }

        /// <summary>
        /// エディタ初期化.
        /// </summary>
        public void EdiotrInit()
        {
            // Unlike Init, this overwrites the serialized collider, 2D collider and animator
            // references with whatever this GameObject currently holds, and moves the object onto
            // the layer named UpObj.
            CacheGameObject.layer = LayerMask.NameToLayer("UpObj");
            coll = CacheGameObject.GetComponent<Collider>();
            coll2d = CacheGameObject.GetComponent<Collider2D>();
            anima = CacheGameObject.GetComponent<Animator>();
        }
        /// <summary>
        /// 初期化.
        /// </summary>
        public void Init()
        {
            //■コライダーの取得.
            if (coll == null)
            {
                // Only empty references are filled, so references assigned in the inspector or by
                // EdiotrInit are kept.
                coll = CacheGameObject.GetComponent<Collider>();
            }
            //■コライダー2Dの取得
            if(coll2d == null)
            {
                coll2d = CacheGameObject.GetComponent<Collider2D>();
            }
            // type is 1 for a 3D event object and 0 for a 2D one, matching the numeric values of
            // EventType.
            type = eventtype == EventType.オブジェクト3D ? 1 : 0;
            // The current scale becomes the baseline that the Update tween returns to; ButtonDown
            // records it again at each press.
            initscale = LocalScale;
        }
        /// <summary>
        /// 活性状態の設定.
        /// </summary>
        public void SetActive(bool isactive)
        {
            IsActive = isactive;
        }
        /// <summary>
        /// ボタン下げ.
        /// </summary>
        public void ButtonDown()
        {
            // A press is ignored only when the scale switch is on and both tween flags are set at
            // the same time; in every other case the down event runs.
            if (istween_start && istween_end && scaleswitch == ScaleSwitch.ON) return;
            downevent.Invoke();
            if (isbuttondown_scale)
            {
                // If both options are enabled, this coroutine runs alongside the scale-switch
                // tween in Update, and both write LocalScale.
                StartCoroutine(ITweenScale());
            }
            if(scaleswitch == ScaleSwitch.ON)
            {
                // Colliders stay off until Update finishes the return half of the tween and turns
                // them back on.
                IsColl = false;
                istween_start = true;
                initscale = LocalScale;
                // Real time is used, so the tween keeps running when Time.timeScale is zero.
                starttime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// Setting this while ITweenScale runs keeps the colliders disabled when it ends; the
        /// coroutine clears the flag every time it finishes.
        /// </summary>
        public bool IsTweenStop { get; set; }

        /// <summary>
        /// ボタンダウン時、イージングさせる.
        /// </summary>
        IEnumerator ITweenScale()
        {
            IsColl = false;
            float starttime = Time.realtimeSinceStartup;
            float diff = Time.realtimeSinceStartup - starttime;
            // Each half of the animation takes half of buttondown_scaletime; with the default 0.2
            // the object grows for 0.1 s and shrinks for 0.1 s.
            float interval = buttondown_scaletime / 2;
            while(diff <= interval)
            {
                // Lerp starts from the current scale each frame rather than a fixed start, so the
                // motion eases out, covering most of the distance early; the scale is snapped to
                // the exact target after the loop.
                LocalScale = Vector3.Lerp(LocalScale, buttondown_value, diff / interval);
                yield return null;
                diff = Time.realtimeSinceStartup - starttime;
            }
            LocalScale = buttondown_value;

            starttime = Time.realtimeSinceStartup;
            diff = Time.realtimeSinceStartup - starttime;
            while (diff <= interval)
            {
                // The return target is unit scale, not the scale the object had before the press.
                LocalScale = Vector3.Lerp(LocalScale, Vector3.one, diff / interval);
                yield return null;
                diff = Time.realtimeSinceStartup - starttime;
            }
            LocalScale = Vector3.one;
            if (!IsTweenStop)
            {
                //■スケールを停止させていない場合はColliderをオン
                IsColl = true;
            }
            IsTweenStop = false;
        }

        /// <summary>
        /// ボタンをあげたとき.
        /// </summary>
        public void ButtonUp()
        {
            //■ボタンアップイベント
            upevent.Invoke();
        }

        /// <summary>
        /// ボタンを押しながら移動.
        /// </summary>
        public void ButtonMove()
        {
            //■ボタンムーブイベント
            moveevent.Invoke();
        }

        /// <summary>
        /// 移動したときのイベント.
        /// </summary>
        public void ButtonMoved()
        {
            //■ボタンムーブイベント
            movedevent.Invoke();
        }

        /// <summary>
        /// ボタンを押し下げたまま待機.
        /// </summary>
        public void ButtonStay()
        {
            //■ボタンステイイベント
            stayevent.Invoke();
        }

        /// <summary>
        /// アニメーションイベントをセット.
        /// </summary>
        public void SetAnimationEvent(EventDelegate.Callback callback)
        {
            //■AddEventDelegateがなかったら、アニメーターからAddEventDelegateを取得.
            if (addevent == null && anima != null)
            {
                // Falls back to an AddEventDelegate on the animator's GameObject; the component
                // found is cached in addevent for later calls.
                addevent = anima.GetComponent<AddEventDelegate>();
            }
            //■AddEventDelegateがなかったら処理を抜ける.
            if (addevent == null)
            {
                // With neither a serialized nor an animator-side AddEventDelegate, the callback is
                // dropped.
                return;
            }
            addevent.AddEvent(callback);
        }

        /// <summary>
        /// アニメーション再生.
        /// </summary>
        public void AnimaPlay(string animaname,int layer = 0)
        {
            if (anima != null)
            {
                // Speed is set back to 1 before playing, so a speed changed elsewhere does not
                // carry over into this state.
                anima.speed = 1.0f;
                anima.Play(animaname,layer);
            }
        }

        /// <summary>
        /// アニメーションリセット.
        /// </summary>
        public void AnimaReset(int layer,string animaname = "リセット")
        {
            if (anima != null)
            {
                // The clip plays on the given layer from normalized time 0, which is its first frame.
                anima.Play(animaname, layer, 0.0f);
            }
        }

        /// <summary>
        /// Scale captured at press time; the Update tween goes from here to tweenscale and back.
        /// </summary>
        Vector3 initscale;
        /// <summary>
        /// Real-time stamp of the current tween phase; reset when the grow phase hands over to the
        /// return phase.
        /// </summary>
        float starttime = 0.0f;
        /// <summary>
        /// Set by ButtonDown; true during the grow phase.
        /// </summary>
        bool istween_start = false;
        /// <summary>
        /// True during the return phase; cleared when the scale is back at initscale.
        /// </summary>
        bool istween_end = false;
        #region 継承メソッド.
        void Update()
        {
            // Two phases of interval seconds each: with interval 0.2 the object reaches tweenscale
            // 0.2 s after the press, and it is back at initscale with colliders enabled 0.4 s
            // after it.
            if (scaleswitch == ScaleSwitch.ON)
            {
                if (istween_start)
                {
                    float diff = Time.realtimeSinceStartup - starttime;
                    if (diff <= interval)
                    {
                        Vector3 value = Vector3.Lerp(initscale, tweenscale, diff / interval);
                        LocalScale = value;
                    }
                    else
                    {
                        // starttime is reset here, so the return phase begins in the same frame
                        // with diff near zero and the branch below runs right away.
                        starttime = Time.realtimeSinceStartup;
                        LocalScale = tweenscale;
                        istween_start = false;
                        istween_end = true;
                    }
                }

                if (istween_end)
                {
                    float diff = Time.realtimeSinceStartup - starttime;
                    if (diff <= interval)
                    {
                        Vector3 value = Vector3.Lerp(tweenscale, initscale, diff / interval);
                        LocalScale = value;
                    }
                    else
                    {
                        LocalScale = initscale;
                        istween_end = false;
                        // Colliders come back on only here, at the very end of the return phase.
                        IsColl = true;
                    }
                }
            }
        }
        #endregion

        #region 列挙体.
        /// <summary>
        /// オーバーライトのタグ.
        /// 0 - 無し.
        /// 1 - あり.
        /// </summary>
        public enum EventOverWrite
        {
            NONE,
            ON,
        }

        /// <summary>
        /// イベントのタイプ.
        /// 0 - 2D
        /// 1 - 3D
        /// </summary>
        public enum EventType
        {
            オブジェクト2D,
            オブジェクト3D
        }
        /// <summary>
        /// 拡大縮小できるオブジェクトのスイッチ.
        /// 0 - OFF
        /// 1 - ON
        /// </summary>
        public enum ScaleSwitch
        {
            /// <summary>
            /// Only ON makes ButtonDown start the Update tween; OFF leaves scaling to
            /// isbuttondown_scale alone.
            /// </summary>
            OFF,
            ON
        }
        /// <summary>
        /// オブジェクトの種類.
        /// </summary>
        public enum ObjType
        {
            共通オブジェクト,
            固有オブジェクト
        }
        #endregion
    }
}
