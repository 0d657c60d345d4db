using System;
using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// 3Dアップのカメラ位置.
    /// The pose of the up camera relative to its UpObj.
    /// </summary>
    [Serializable]
    public class UpObjCameraData
    {
        [SerializeField] public Vector3 position = new Vector3(0f, 0f, -10f);
        [SerializeField] public Quaternion rotation = Quaternion.identity;
        [SerializeField] public float fov = 60f;

        public Vector3 GetPosition { get { return position; } }
        public Quaternion GetQuaternion { get { return rotation; } }
        public float GetFOV { get { return fov; } }
    }
}
