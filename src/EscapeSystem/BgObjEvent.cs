using UnityEngine;
using UnityEngine.Events;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// 背景に置かれるオブジェクトのイベントクラス.
    /// The room counterpart of UpObjEvent.
    /// </summary>
    [AddComponentMenu("EscapeSystem/BgScreen/BgObjEvent")]
    public class BgObjEvent : BaseObject, IObjEvent
    {
        /// <summary>
        /// 押されたときのイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent downevent = new UnityEvent();
        /// <summary>
        /// ボタンを離したときのイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent upevent = new UnityEvent();

        /// <summary>
        /// イベントタグ.
        /// Also the tag of a background close-up panel, see BaseGameManager.BgUp.
        /// </summary>
        [SerializeField]
        public string eventtag;

        [SerializeField, HideInInspector]
        private Collider coll = null;
        [SerializeField, HideInInspector]
        private Collider2D coll2d = null;
        [SerializeField]
        private Animator anima = null;

        Renderer render;

        /// <summary>
        /// 2D 3D用のタグ検索.
        /// </summary>
        public string SearchTag { get { return eventtag; } }

        public Collider GetColl {
            get {
                if (coll == null) coll = CacheGameObject.GetComponent<Collider>();
                return coll;
            }
        }

        public Collider2D GetColl2D {
            get {
                if (coll2d == null) coll2d = CacheGameObject.GetComponent<Collider2D>();
                return coll2d;
            }
        }

        /// <summary>
        /// コライダーの有効状態.
        /// Read from the 3D collider first, written to both.
        /// </summary>
        public bool IsColl {
            get {
                if (GetColl != null) return GetColl.enabled;
                if (GetColl2D != null) return GetColl2D.enabled;
                return false;
            }
            set {
                if (GetColl != null) GetColl.enabled = value;
                if (GetColl2D != null) GetColl2D.enabled = value;
            }
        }

        /// <summary>
        /// レンダーフラグ.
        /// </summary>
        public bool IsRender {
            get {
                if (render == null) render = CacheGameObject.GetComponent<Renderer>();
                return render != null && render.enabled;
            }
            set {
                if (render == null) render = CacheGameObject.GetComponent<Renderer>();
                if (render != null) render.enabled = value;
            }
        }

        /// <summary>
        /// ローカルポジション.
        /// </summary>
        public Vector3 LocalPosition {
            get { return CacheTransform.localPosition; }
            set { CacheTransform.localPosition = value; }
        }

        /// <summary>
        /// 押したときに拡縮するか.
        /// As in UpObjEvent: the collider stays off until the bounce has ended.
        /// </summary>
        [SerializeField]
        private UpObjEvent.ScaleSwitch scaleswitch;
        [SerializeField]
        private float interval = 0.2f;
        [SerializeField]
        private Vector3 tweenscale = Vector3.one;

        Vector3 initscale;
        float starttime = -1.0f;

        public void ButtonDown()
        {
            downevent.Invoke();
            if (scaleswitch == UpObjEvent.ScaleSwitch.ON)
            {
                IsColl = false;
                initscale = LocalScale;
                starttime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// The bounce: to tweenscale in interval seconds, back in as many, then the collider on.
        /// </summary>
        void Update()
        {
            if (starttime < 0) return;
            float t = (Time.realtimeSinceStartup - starttime) / interval;
            if (t < 2.0f)
            {
                LocalScale = Vector3.Lerp(initscale, tweenscale, t <= 1.0f ? t : 2.0f - t);
                return;
            }
            LocalScale = initscale;
            starttime = -1.0f;
            IsColl = true;
        }

        public void ButtonUp()
        {
            upevent.Invoke();
        }

        /// <summary>
        /// アニメーション再生.
        /// </summary>
        public void AnimaPlay(string animaname, int layer = 0)
        {
            if (anima == null) anima = CacheGameObject.GetComponent<Animator>();
            if (anima != null)
            {
                anima.speed = 1.0f;
                anima.Play(animaname, layer);
            }
        }
    }
}
