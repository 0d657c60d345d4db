// Stand-in for Unity's UnityEngine.Events: UnityEvent with persistent (scene-wired) listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>();

        public int GetPersistentEventCount() { return persistent.Count; }

        /// <summary>What Instantiate copies: the persistent listeners.</summary>
        internal UnityEventBase CopyPersistent()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.persistent = new List<Delegate>(persistent);
            return copy;
        }

        internal IEnumerable<T> Calls<T>() { return persistent.Cast<T>().ToArray(); }
    }

    public class UnityEvent : UnityEventBase
    {
        /// <summary>Stand-in only: a listener as the scene file would wire it.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke() { foreach (var call in Calls<UnityAction>()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>Stand-in only: a listener as the scene file would wire it.</summary>
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in Calls<UnityAction<T0>>()) call(arg0); }
    }
}
