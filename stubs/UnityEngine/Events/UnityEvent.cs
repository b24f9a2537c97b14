// Stand-in for Unity's UnityEvent and UnityAction: runtime listeners added, removed and invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Readonly, so a copy made by Instantiate starts with no runtime listeners, as in Unity.
        internal readonly List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }

        internal void Remove(Delegate call) { calls.RemoveAll(c => c.Equals(call)); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate c in calls.ToArray()) ((UnityAction)c)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate c in calls.ToArray()) ((UnityAction<T0>)c)(arg0);
        }
    }
}
