// Stand-in for the engine's UnityEvent: a list of listeners that Invoke calls in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in m_Listeners.ToArray()) listener();
        }
    }
}
