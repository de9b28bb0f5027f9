/*
 * Static registry with one slot per type argument T: Register stores an instance, Get returns it
 * or null, Unregister clears it only for the matching instance unless forced, and LazyGet creates
 * one through the public parameterless constructor on first use.
 */
using System;

using UnityEngine;

namespace FG.Common.ServiceLocator
{
    public static class Service<T> where T : class
    {
        private static T _instance;

        public static bool Exists
        {
            get { return _instance != null; }
        }

        public static T Get()
        {
            return _instance != null ? _instance : default(T);
        }

        public static void Register(T instance, bool ignoreExisting = false)
        {
            // A second registration is logged and dropped unless ignoreExisting is set, in which
            // case it replaces the first.
            if (Exists && !ignoreExisting)
            {
                Debug.LogError(
                    string.Format("Trying to register \"{0}\" as service - when this type is already registered!",
                        typeof(T).Name));
                return;
            }

            if (instance == null)
            {
                Debug.LogError(string.Format("Trying to register null instance as service for type {0}!", typeof(T).Name));
                return;
            }

            _instance = instance;
        }
        
        public static void Unregister(T instance, bool force = false)
        {
            // A different instance leaves the current one registered, so an old owner cannot
            // remove a newer service.
            if (instance == _instance || force)
            {
                _instance = null;
            }
        }

        public static T LazyGet()
        {
            if (!Exists)
            {
                Register((T)Activator.CreateInstance(typeof(T)));
            }

            return Get();
        }
    }
}
