// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and the UnityEvent family (runtime listeners only;
// persistent listeners authored in the editor are scene data: the host adds them with AddListener).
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
        protected readonly List<Delegate> calls = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove(Delegate d) { if (d != null) calls.RemoveAll(c => c.Equals(d)); }
        public void RemoveAllListeners() => calls.Clear();
        protected void Each<TD>(Action<TD> call) where TD : Delegate { foreach (var d in calls.ToArray()) call((TD)d); }
        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Each<UnityAction>(a => a());
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 a0) => Each<UnityAction<T0>>(a => a(a0));
    }
}
