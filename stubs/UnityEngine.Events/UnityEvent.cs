// Stand-in for Unity's UnityEngine.Events.UnityEvent (run-time listeners only, no inspector calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        // Run-time listeners; Unity does not serialize them.
        [NonSerialized] private List<UnityAction> listeners;

        /// <summary>
        /// There is no RemoveListener or RemoveAllListeners in this stub, unlike Unity, so a
        /// listener once added stays for the event's life.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            if (listeners == null) listeners = new List<UnityAction>();
            listeners.Add(call);
        }

        public void Invoke()
        {
            if (listeners == null) return;
            foreach (UnityAction call in listeners.ToArray())
            {
                if (call == null || IsDestroyedTarget(call)) continue;
                call();
            }
        }

        // Like Unity, a listener whose target object has been destroyed is skipped.
        internal static bool IsDestroyedTarget(Delegate call)
        {
            return call.Target is Object target && target == null;
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> listeners;

        public void AddListener(UnityAction<T0> call)
        {
            if (listeners == null) listeners = new List<UnityAction<T0>>();
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            if (listeners == null) return;
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                if (call == null || UnityEvent.IsDestroyedTarget(call)) continue;
                call(arg0);
            }
        }
    }
}
