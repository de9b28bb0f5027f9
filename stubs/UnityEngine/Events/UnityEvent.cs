// Stand-in for the engine's UnityEvent: a list of listeners that Invoke calls in order. Persistent listeners are the
// ones wired in scene files (a target object's method, called first, with the argument the file gives it, else with the
// event's arguments, or with none when the method takes none); a copied object's event gets its own copy of them aimed
// at the copy's objects, without the listeners added at run time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private protected List<Delegate> m_Listeners = new List<Delegate>();
        private List<(Object target, string method, object argument)> m_Persistent = new List<(Object, string, object)>();

        public int GetPersistentEventCount() => m_Persistent.Count;
        public Object GetPersistentTarget(int index) => m_Persistent[index].target;
        public string GetPersistentMethodName(int index) => m_Persistent[index].method;
        public void RemoveAllListeners() => m_Listeners.Clear();

        internal void AddPersistentListener(Object target, string methodName, object argument = null) => m_Persistent.Add((target, methodName, argument));

        internal UnityEventBase CopyFor(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.m_Listeners = new List<Delegate>();
            copy.m_Persistent = m_Persistent.Select(p => (remap(p.target), p.method, p.argument)).ToList();
            return copy;
        }

        /// <summary>Calls the persistent listeners (each target's method taking its given argument or the event's arguments, or none), then each added one in order.</summary>
        private protected void Invoke<TAction>(Action<TAction> call, params object[] args) where TAction : Delegate
        {
            const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var (target, method, argument) in m_Persistent.ToArray())
            {
                if (target == null) continue;
                object[] given = argument != null ? new[] { argument } : args;
                MethodInfo taking = target.GetType().GetMethod(method, Methods, null, given.Select(a => a?.GetType() ?? typeof(object)).ToArray(), null);
                if (taking != null) taking.Invoke(target, given);
                else target.GetType().GetMethod(method, Methods, null, Type.EmptyTypes, null)?.Invoke(target, null);
            }
            foreach (Delegate listener in m_Listeners.ToArray()) call((TAction)listener);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);

        public void Invoke()
        {
            Invoke<UnityAction>(listener => listener());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            Invoke<UnityAction<T0>>(listener => listener(arg0), arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => m_Listeners.Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            Invoke<UnityAction<T0, T1>>(listener => listener(arg0, arg1), arg0, arg1);
        }
    }
}
