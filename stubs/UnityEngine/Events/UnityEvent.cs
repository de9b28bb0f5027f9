// Stand-in for the engine's UnityEvent: a list of listeners that Invoke calls in order. Persistent listeners are the
// ones wired in scene files; none are loaded here, so an event has only those added at run time.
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
        private protected readonly List<Delegate> m_Listeners = new List<Delegate>();

        public int GetPersistentEventCount() => 0;
        public Object GetPersistentTarget(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        public string GetPersistentMethodName(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        public void RemoveAllListeners() => m_Listeners.Clear();

        private protected Delegate[] Snapshot() => m_Listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);

        public void Invoke()
        {
            foreach (var listener in Snapshot()) ((UnityAction)listener)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in Snapshot()) ((UnityAction<T0>)listener)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => m_Listeners.Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var listener in Snapshot()) ((UnityAction<T0, T1>)listener)(arg0, arg1);
        }
    }
}
