using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// 背景用カメラ.
    /// It has a Camera on its object.
    /// </summary>
    public class BgCamera : BaseObject
    {
        /// <summary>
        /// アップ表示中に背景に掛ける効果.
        /// Optional, e.g. a dimming plane.
        /// </summary>
        [SerializeField]
        private GameObject upeffect;

        Camera cam;
        bool isupeffect;

        public Camera GetCamera {
            get {
                if (cam == null) cam = GetComponent<Camera>();
                return cam;
            }
        }

        public bool IsUpEffect {
            get { return isupeffect; }
            set {
                isupeffect = value;
                if (upeffect != null) upeffect.SetActive(value);
            }
        }
    }
}
