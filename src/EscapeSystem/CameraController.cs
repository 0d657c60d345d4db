using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// カメラ管理: the background and close-up cameras, and the player's touch on an object.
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
        /// アップカメラの使用: while on, touches reach close-up objects only; while off, room
        /// objects only.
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
        /// タッチ: a tap on the object. It counts only on an active object with an enabled collider
        /// while its screen takes input (BaseGameManager.EventLock); then its event's ButtonDown and
        /// ButtonUp run.
        /// </summary>
        public void Touch(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return;
            IObjEvent objevent = target.GetComponent<IObjEvent>();
            if (objevent == null || !IsHit(target)) return;
            BgObjEvent bgobj = objevent as BgObjEvent;
            if (bgobj != null)
            {
                if (IsUpCamera || !manager.GetBgObj.IsTouch(bgobj)) return;
            }
            else if (!IsUpCamera || manager.GetUpScreen.IsColl)
            {
                return;
            }
            objevent.ButtonDown();
            objevent.ButtonUp();
        }

        static bool IsHit(GameObject target)
        {
            Collider coll = target.GetComponent<Collider>();
            Collider2D coll2d = target.GetComponent<Collider2D>();
            return (coll != null && coll.enabled) || (coll2d != null && coll2d.enabled);
        }
    }
}
