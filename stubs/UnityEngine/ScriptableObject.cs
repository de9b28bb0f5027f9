// Stand-in for the engine's ScriptableObject: created with CreateInstance, which sends Awake and OnEnable.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            // An unknown name gives null without any message here, whereas the engine also returns
            // null but logs a warning.
            return null;
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Created();
            return so;
        }

        internal void Created()
        {
            s_Live.Add(this);
            Send("Awake");
            Send("OnEnable");
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            Send("OnDisable");
            Send("OnDestroy");
            s_Live.Remove(this);
            base.DestroyNow();
        }

        private void Send(string message)
        {
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(this, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
                return;
            }
        }
    }
}
