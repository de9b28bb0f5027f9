using System;
using UnityEngine;

namespace MIVAREX.Utility
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Runs the action on each component of type T on the object and its children.
        /// </summary>
        public static void ForEachComponentInChildren<T>(this GameObject gameObject, bool includeInactive, Action<T> action) where T : Component
        {
            foreach (T component in gameObject.GetComponentsInChildren<T>(includeInactive))
            {
                action(component);
            }
        }
    }
}
