// Stand-in for the engine's Animator: parameters kept by name; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

        public void SetInteger(string name, int value) => m_Parameters[name] = value;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public void SetTrigger(string name) => m_Triggers.Add(name);
    }
}
