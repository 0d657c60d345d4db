// Stand-in for Unity's UnityEngine.Events: UnityEvent with persistent (scene-wired) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>(), runtime = new List<Delegate>();

        /// <summary>Only the listeners wired in the scene count, not those added by AddListener.</summary>
        public int GetPersistentEventCount() { return persistent.Count; }

        /// <summary>What Instantiate copies: the persistent listeners only.</summary>
        internal UnityEventBase CopyPersistent()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.persistent = new List<Delegate>(persistent);
            copy.runtime = new List<Delegate>();
            return copy;
        }

        internal IEnumerable<T> Calls<T>() { return persistent.Concat(runtime).Cast<T>().ToArray(); }
    }

    public class UnityEvent : UnityEventBase
    {
        /// <summary>Stand-in only: a listener as the scene file would wire it.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void Invoke() { foreach (var call in Calls<UnityAction>()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>Stand-in only: a listener as the scene file would wire it.</summary>
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0) { foreach (var call in Calls<UnityAction<T0>>()) call(arg0); }
    }
}
