using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// 3Dアップ用カメラ.
    /// A child of the CameraController, with a Camera on its object.
    /// </summary>
    public class UpCamera : BaseObject
    {
        Camera cam;

        public Camera GetCamera {
            get {
                if (cam == null) cam = GetComponent<Camera>();
                return cam;
            }
        }

        public Transform Parent { set { CacheTransform.parent = value; } }
        public Vector3 LocalPosition { set { CacheTransform.localPosition = value; } }
        public Quaternion LocalRotation { set { CacheTransform.localRotation = value; } }
        public float FOV { set { GetCamera.fieldOfView = value; } }
    }
}
