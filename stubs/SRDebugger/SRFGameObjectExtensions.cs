// Stand-in for the SRF library's game object and transform helpers.
using System.Collections.Generic;
using UnityEngine;

namespace SRF
{
    public static class SRFGameObjectExtensions
    {
        public static T GetComponentOrAdd<T>(this GameObject obj) where T : Component
        {
            T component = obj.GetComponent<T>();
            return component != null ? component : obj.AddComponent<T>();
        }

        public static void RemoveComponentsIfExists<T>(this GameObject obj) where T : Component
        {
            foreach (T component in obj.GetComponents<T>())
            {
                Object.Destroy(component);
            }
        }

        public static IEnumerable<Transform> GetChildren(this Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                yield return t.GetChild(i);
            }
        }
    }
}
