/*
 * Keeps a set of every T component, inactive children included, under net objects the spawn
 * notifier reports as spawned, and removes them when the object is reported unspawned. The
 * subscription happens in the constructor, so the tracker only sees objects spawned after it is
 * built.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class SpawnedComponentTracker<T> where T : Component
    {
        
        // PROPERTIES

        public int Count => _instances.Count;


        // MEMBERS

        private readonly HashSet<T>     _instances = new HashSet<T>();


        // PUBLIC METHODS

        public SpawnedComponentTracker(ISpawnNotifier spawnNotifier)
        {
            spawnNotifier.OnSpawnNetObject      += OnSpawnNetObject;
            spawnNotifier.OnUnspawnNetObject    += OnUnspawnNetObject;
        }

        public void ForEachInstance(System.Action<T> action)
        {
            foreach (var instance in _instances)
            {
                // Unity's overloaded == reports destroyed components as null, so entries destroyed
                // without an unspawn notice stay in the set but are skipped.
                if (instance == null) continue;
                action?.Invoke(instance);
            }
        }


        // ISpawnNotifier EVENTS

        private void OnSpawnNetObject(MIVAREXNetObject netobject)
        {
            netobject.gameObject.ForEachComponentInChildren<T>(true, OnFoundComponent);
        }

        private void OnUnspawnNetObject(MIVAREXNetObject netobject)
        {
            netobject.gameObject.ForEachComponentInChildren<T>(true, OnLostComponent);
        }
        
        /// <summary>
        /// HashSet ignores repeats, so the same object reported as spawned twice adds nothing new.
        /// </summary>
        private void OnFoundComponent(T component)  => _instances.Add(component);
        private void OnLostComponent(T component)   => _instances.Remove(component);
    }
}
