// Stand-in for Unity's UnityEngine.Events.UnityEvent: Invoke calls the persistent calls from the prefab (see
// UnityEventBase), then the listeners added in code, in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.RemoveAll(l => l == call);
        }

        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (var listener in _listeners.ToArray())
                listener();
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _listeners.RemoveAll(l => l == call);
        }

        public void Invoke(T0 arg0)
        {
            // Persistent calls get no argument here; in Unity, a dynamic persistent call receives
            // arg0.
            InvokePersistentCalls();
            foreach (var listener in _listeners.ToArray())
                listener(arg0);
        }
    }
}
