/*
 * Holds one close-up's settings: its tag, how it is shown, its kind, whether it is 2D or 3D, which
 * axes the joystick may turn and the 3D camera pose, all read through the getters. Init collects
 * the UpObjEvent components below it, inactive ones included, and initialises each one.
 * GetUpObjEvent then finds them by tag, so Init must run first. Show and Close only invoke the
 * events set in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// アップ画面.
    /// A close-up: found by its tag, holds the UpObjEvents below it.
    /// </summary>
    [AddComponentMenu("EscapeSystem/UpScreen/UpObj")]
    public class UpObj : BaseObject
    {
        /// <summary>
        /// アップのタグ.
        /// </summary>
        [SerializeField]
        public string uptag;
        [SerializeField]
        public UpObjSystem upsystem = UpObjSystem.Object;
        [SerializeField]
        public UpObjType uptype = UpObjType.Object;
        [SerializeField]
        public DimensionType dimtype = DimensionType.Two;
        /// <summary>
        /// ジョイスティックで回せる軸.
        /// </summary>
        [SerializeField]
        public RoteAxis roteaxis = RoteAxis.X | RoteAxis.Y;
        /// <summary>
        /// The pose of the up camera relative to this object, read through GetCameraData.
        /// </summary>
        [SerializeField]
        private UpObjCameraData cameradata = new UpObjCameraData();
        /// <summary>
        /// 表示したときのイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent showevent = new UnityEvent();
        /// <summary>
        /// 閉じたときのイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent closeevent = new UnityEvent();

        /// <summary>
        /// Stays empty until Init runs, so before that GetUpObjEvent returns null instead of
        /// throwing.
        /// </summary>
        UpObjEvent[] objevents = new UpObjEvent[0];

        public string GetUpTag { get { return uptag; } }
        public UpObjSystem GetUpSystem { get { return upsystem; } }
        public UpObjType GetUpType { get { return uptype; } }
        public DimensionType GetDimType { get { return dimtype; } }
        public UpObjCameraData GetCameraData { get { return cameradata; } }

        public Quaternion LocalRotation {
            get { return CacheTransform.localRotation; }
            set { CacheTransform.localRotation = value; }
        }

        /// <summary>
        /// 初期化.
        /// The UpObjEvents below it, inactive ones too.
        /// </summary>
        public void Init()
        {
            objevents = GetComponentsInChildren<UpObjEvent>(true);
            for (int i = 0; i < objevents.Length; i++)
            {
                objevents[i].Init();
            }
        }

        /// <summary>
        /// UPオブジェイベントの取得.
        /// By its event tag; null when none.
        /// </summary>
        public UpObjEvent GetUpObjEvent(string objeventtag)
        {
            // The null check skips events destroyed since Init; with a duplicate tag the first
            // match in the array wins.
            return Array.Find(objevents, objevent => objevent != null && objevent.SearchTag == objeventtag);
        }

        public void Show()
        {
            showevent.Invoke();
        }

        public void Close()
        {
            closeevent.Invoke();
        }

        /// <summary>
        /// Flags combine with |, so the default X | Y (3) allows both axes; test one with &amp;.
        /// </summary>
        [Flags]
        public enum RoteAxis
        {
            X = 1,
            Y = 2,
        }

        public enum UpObjSystem
        {
            Object,
            NGUI,
        }

        public enum UpObjType
        {
            Object,
            Item,
        }

        public enum DimensionType
        {
            Two,
            Three,
        }
    }
}
