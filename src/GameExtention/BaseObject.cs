using UnityEngine;

namespace GameExtention
{
    /// <summary>
    /// 基底オブジェクト.
    /// Caches its Transform and GameObject and gives shortcuts to their state.
    /// </summary>
    public class BaseObject : MonoBehaviour
    {
        Transform cachetransform;
        GameObject cachegameobject;

        /// <summary>
        /// Transformのキャッシュ.
        /// </summary>
        public Transform CacheTransform {
            get {
                if (cachetransform == null) cachetransform = transform;
                return cachetransform;
            }
        }

        /// <summary>
        /// GameObjectのキャッシュ.
        /// </summary>
        public GameObject CacheGameObject {
            get {
                if (cachegameobject == null) cachegameobject = gameObject;
                return cachegameobject;
            }
        }

        /// <summary>
        /// 活性状態.
        /// </summary>
        public bool IsActive {
            get { return CacheGameObject.activeSelf; }
            set { CacheGameObject.SetActive(value); }
        }

        /// <summary>
        /// ローカルスケール.
        /// </summary>
        public Vector3 LocalScale {
            get { return CacheTransform.localScale; }
            set { CacheTransform.localScale = value; }
        }
    }
}
