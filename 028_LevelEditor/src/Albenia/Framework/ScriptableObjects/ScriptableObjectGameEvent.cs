namespace Albenia.Framework.ScriptableObjects.GameEvent
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Asset standing for one event: listeners that are enabled register with it, and Raise tells
    /// each of them.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Game Event", fileName = "GameEvent")]
    public class ScriptableObjectGameEvent : ScriptableObject
    {
        private readonly List<ScriptableObjectGameEventListener> _listeners = new List<ScriptableObjectGameEventListener>();

        /// <summary>
        /// Runs from the last listener to the first, so a listener may unregister while it responds.
        /// </summary>
        public void Raise()
        {
            for (int i = _listeners.Count - 1; i >= 0; i--)
            {
                _listeners[i].OnEventRaised(this);
            }
        }

        public void RegisterListener(ScriptableObjectGameEventListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void UnregisterListener(ScriptableObjectGameEventListener listener)
        {
            _listeners.Remove(listener);
        }
    }
}
