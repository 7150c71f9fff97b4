// Plain stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent and its generic forms).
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
        readonly List<Delegate> persistent = new List<Delegate>(), runtime = new List<Delegate>();
        public int GetPersistentEventCount() => persistent.Count;
        public void RemoveAllListeners() => runtime.Clear();
        protected void AddCall(Delegate d) => runtime.Add(d);
        protected void RemoveCall(Delegate d) => runtime.RemoveAll(x => x.Equals(d));
        protected void AddPersistentCall(Delegate d) => persistent.Add(d);
        protected Delegate[] Calls()
        {
            var all = new Delegate[persistent.Count + runtime.Count];
            persistent.CopyTo(all, 0);
            runtime.CopyTo(all, persistent.Count);
            return all;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        /// <summary>
        /// Public here; in Unity persistent listeners come from serialized data, and code adds them
        /// only through the editor-only UnityEventTools.
        /// </summary>
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call);
        public void Invoke() { foreach (UnityAction d in Calls()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistentCall(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Calls()) d(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void AddPersistentListener(UnityAction<T0, T1> call) => AddPersistentCall(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in Calls()) d(arg0, arg1); }
    }
}
