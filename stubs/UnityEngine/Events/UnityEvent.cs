// Stand-in for UnityEngine.Events (UnityEvent, UnityAction): runtime
// listeners added, cleared and invoked in the order they were added. Scene-wired (persistent) calls do not
// exist here: there are no scene files.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> _calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) _calls.Add(call); }
        protected void RemoveCall(Delegate call) => _calls.Remove(call);
        // A listener added or cleared while the event runs takes effect from the next Invoke, as in Unity.
        protected Delegate[] Calls() => _calls.ToArray();

        public void RemoveAllListeners() => _calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }
}
