using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// カメラ管理.
    /// The background and close-up cameras, and the player's touch on an object.
    /// </summary>
    [AddComponentMenu("EscapeSystem/Camera/CameraController")]
    public class CameraController : MonoBehaviour
    {
        [SerializeField]
        private UpCamera upcamera;
        [SerializeField]
        private BgCamera bgcamera;

        BaseGameManager manager;
        bool isupcamera;

        public UpCamera GetUpCamera { get { return upcamera; } }
        public BgCamera GetBgCamera { get { return bgcamera; } }

        /// <summary>
        /// アップカメラの使用.
        /// While on, touches reach close-up objects only; while off, room objects only.
        /// </summary>
        public bool IsUpCamera {
            get { return isupcamera; }
            set {
                isupcamera = value;
                upcamera.IsActive = value;
            }
        }

        public void Init(BaseGameManager _manager)
        {
            manager = _manager;
            IsUpCamera = false;
        }

        /// <summary>
        /// タッチ.
        /// A tap on the object: when IsTouch allows it, its event's ButtonDown and ButtonUp run.
        /// </summary>
        public void Touch(GameObject target)
        {
            if (!IsTouch(target)) return;
            IObjEvent objevent = target.GetComponent<IObjEvent>();
            objevent.ButtonDown();
            objevent.ButtonUp();
        }

        /// <summary>
        /// タッチ可能か.
        /// Only an active object with an enabled collider counts, while its screen takes input
        /// (BaseGameManager.EventLock).
        /// </summary>
        public bool IsTouch(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            IObjEvent objevent = target.GetComponent<IObjEvent>();
            if (objevent == null || !IsHit(target)) return false;
            BgObjEvent bgobj = objevent as BgObjEvent;
            if (bgobj != null) return !IsUpCamera && manager.GetBgObj.IsTouch(bgobj);
            return IsUpCamera && !manager.GetUpScreen.IsColl;
        }

        static bool IsHit(GameObject target)
        {
            Collider coll = target.GetComponent<Collider>();
            Collider2D coll2d = target.GetComponent<Collider2D>();
            return (coll != null && coll.enabled) || (coll2d != null && coll2d.enabled);
        }
    }
}
