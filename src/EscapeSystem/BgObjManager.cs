using System;
using System.Collections.Generic;
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// 背景管理.
    /// The rooms (one object per room, only the shown one active), the input lock of their
    /// objects, and the background close-ups (panels opened over a room, see BaseGameManager.BgUp).
    /// </summary>
    [AddComponentMenu("EscapeSystem/BgScreen/Manager/BgObjManager")]
    public class BgObjManager : BaseObject
    {
        /// <summary>
        /// 背景データ.
        /// </summary>
        [Serializable]
        public class BgData
        {
            [SerializeField] public string leveltag;
            [SerializeField] public string bgtag;
            /// <summary>
            /// 表示名.
            /// The location bar's text; bgtag when empty.
            /// </summary>
            [SerializeField] public string bgname;
            [SerializeField] public GameObject body;
            [SerializeField] public bool isbackhide;
            [SerializeField] public bool isleftarrowhide;
            [SerializeField] public bool isrightarrowhide;
        }

        /// <summary>
        /// 背景のリスト.
        /// </summary>
        [SerializeField]
        public List<BgData> bgdatas = new List<BgData>();

        BgData nowbg;
        bool iscoll;
        bool iscolllock;
        /// <summary>
        /// Open background close-ups, the last one on top.
        /// </summary>
        List<BgObjEvent> bgups = new List<BgObjEvent>();

        /// <summary>
        /// 背景オブジェを操作不能にする.
        /// True while a close-up is open.
        /// </summary>
        public bool IsColl {
            get { return iscoll; }
            set {
                if (IsCollLock) return;
                iscoll = value;
            }
        }

        /// <summary>
        /// 操作不能の固定.
        /// While set, IsColl stays at the locked value.
        /// </summary>
        public bool IsCollLock {
            get { return iscolllock; }
            set { iscolllock = value; iscoll = iscolllock; }
        }

        public string GetBgTag { get { return nowbg != null ? nowbg.bgtag : string.Empty; } }

        public string GetBgName {
            get {
                if (nowbg == null) return string.Empty;
                return string.IsNullOrEmpty(nowbg.bgname) ? nowbg.bgtag : nowbg.bgname;
            }
        }

        public bool IsBgUp { get { return bgups.Count > 0; } }

        /// <summary>
        /// 一番上の背景アップのタグ.
        /// "" when none is open.
        /// </summary>
        public string GetBgUpTag { get { return IsBgUp ? bgups[bgups.Count - 1].SearchTag : string.Empty; } }

        /// <summary>
        /// エディタ初期化.
        /// Every child is a room, its name both level and bg tag.
        /// </summary>
        public void EdiotrInit()
        {
            bgdatas.Clear();
            foreach (Transform child in CacheTransform)
            {
                bgdatas.Add(new BgData() { leveltag = child.name, bgtag = child.name, body = child.gameObject });
            }
        }

        /// <summary>
        /// 初期化.
        /// The room active in the scene is the current one.
        /// </summary>
        public void Init()
        {
            nowbg = bgdatas.Find(bg => bg.body != null && bg.body.activeSelf);
            bgups.Clear();
        }

        public BgData GetBgData(string bgtag)
        {
            return bgdatas.Find(bg => bg.bgtag == bgtag);
        }

        /// <summary>
        /// 背景の移動.
        /// Shows that room and hides the others.
        /// </summary>
        public void BgMove(string leveltag, string bgtag)
        {
            BgData next = bgdatas.Find(bg => bg.leveltag == leveltag && bg.bgtag == bgtag);
            if (next == null)
            {
                Debug.LogWarning(string.Format("背景[{0}/{1}]がありません！", leveltag, bgtag));
                return;
            }
            nowbg = next;
            foreach (BgData bg in bgdatas)
            {
                if (bg.body != null && bg.body != nowbg.body) bg.body.SetActive(false);
            }
            if (nowbg.body != null) nowbg.body.SetActive(true);
        }

        /// <summary>
        /// 背景オブジェの取得.
        /// By its event tag, inactive ones too.
        /// </summary>
        public BgObjEvent GetBgObjEvent(string eventtag)
        {
            foreach (BgObjEvent objevent in GetComponentsInChildren<BgObjEvent>(true))
            {
                if (objevent.SearchTag == eventtag) return objevent;
            }
            return null;
        }

        /// <summary>
        /// 背景アップの表示.
        /// The panel whose event tag is bgtag is shown over the previous one.
        /// False when there is no such panel or it is already open.
        /// </summary>
        public bool BgUp(string bgtag)
        {
            BgObjEvent panel = GetBgObjEvent(bgtag);
            if (panel == null)
            {
                Debug.LogWarning(string.Format("背景アップ[{0}]がありません！", bgtag));
                return false;
            }
            if (bgups.Contains(panel)) return false;
            if (IsBgUp) bgups[bgups.Count - 1].IsActive = false;
            panel.IsActive = true;
            bgups.Add(panel);
            return true;
        }

        /// <summary>
        /// 背景アップを閉じる.
        /// Hides the top panel, shows the one below it, and returns the closed tag (null when none
        /// was open).
        /// </summary>
        public string BgUpClose()
        {
            if (!IsBgUp) return null;
            BgObjEvent panel = bgups[bgups.Count - 1];
            bgups.RemoveAt(bgups.Count - 1);
            panel.IsActive = false;
            if (IsBgUp) bgups[bgups.Count - 1].IsActive = true;
            return panel.SearchTag;
        }

        /// <summary>
        /// Whether a tap on the object counts: not while locked, and with a background close-up
        /// open only on that panel's objects.
        /// </summary>
        public bool IsTouch(BgObjEvent objevent)
        {
            if (IsColl) return false;
            if (!IsBgUp) return true;
            return Array.IndexOf(bgups[bgups.Count - 1].GetComponentsInChildren<BgObjEvent>(true), objevent) >= 0;
        }
    }
}
