using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace EscapeSystem
{
    /// <summary>
    /// アニメーションイベントの中継.
    /// An animation clip's event names OnEvent; it is passed on to the events set in the scene
    /// and to the callbacks added with AddEvent.
    /// </summary>
    [AddComponentMenu("EscapeSystem/AddEventDelegate")]
    public class AddEventDelegate : MonoBehaviour
    {
        /// <summary>
        /// シーンで設定したイベント.
        /// </summary>
        [SerializeField]
        private UnityEvent events = new UnityEvent();

        List<EventDelegate.Callback> callbacks = new List<EventDelegate.Callback>();

        /// <summary>
        /// コールバックの追加.
        /// A callback already added is not added twice.
        /// </summary>
        public void AddEvent(EventDelegate.Callback callback)
        {
            if (callback != null && !callbacks.Contains(callback))
            {
                callbacks.Add(callback);
            }
        }

        /// <summary>
        /// アニメーションイベント.
        /// </summary>
        public void OnEvent()
        {
            events.Invoke();
            // A copy, since a callback may add another.
            foreach (EventDelegate.Callback callback in callbacks.ToArray())
            {
                callback();
            }
        }
    }
}
