// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityEvent<T0, T1>, UnityAction): runtime
// listeners added, removed and invoked in the order they were added. Scene-wired (persistent) calls do not
// exist here: there are no scene files.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> _calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) _calls.Add(call); }
        protected void RemoveCall(Delegate call) { int i = _calls.LastIndexOf(call); if (i >= 0) _calls.RemoveAt(i); }
        // A listener added or removed while the event runs takes effect from the next Invoke, as in Unity.
        protected Delegate[] Calls() => _calls.ToArray();

        public void RemoveAllListeners() => _calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
    }
}
