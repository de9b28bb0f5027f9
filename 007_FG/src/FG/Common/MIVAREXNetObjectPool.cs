/*
 * Keeps inactive GameObjects in per-hash stacks so they can be reused instead of destroyed, with
 * all state static and shared by every caller. While the pool is active, ReturnObject deactivates
 * an object and pushes it onto the stack for its hash, and TryGetObject pops the most recently
 * returned one. While it is inactive, returned objects are destroyed and lookups fail. Turning the
 * pool off through SetActive destroys every pooled object and drops all ObjectReturned
 * subscribers.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public static class MIVAREXNetObjectPool
    {
        private static readonly Dictionary<int, Stack<GameObject>> _poolDict = new Dictionary<int, Stack<GameObject>>();
        private static bool _isActive = false;
        private const int DefaultPoolCapacity = 12;


        public static event System.Action<GameObject> ObjectReturned;

        public static bool IsActive { get => _isActive; }
        
        
        public static void SetActive(bool active)
        {
            GDbg.DebugLog($"[MIVAREXNetObjectPool] SetActive: {active}");
            _isActive = active;
            if (!_isActive)
            {
                Clear();
            }
        }

        public static bool TryGetObject(int hash, out GameObject go)
        {
            go = null;
            // Stacks are last-in-first-out, so returning A then B under hash 5 hands out B first;
            // the popped object is still inactive and the caller must activate it.
            if (_isActive && _poolDict.TryGetValue(hash, out Stack<GameObject> stack) && stack.Count > 0)
            {
                go = stack.Pop();
                return true;
            }
            return false;
        }

        public static void ReturnObject(GameObject go, int hash)
        {
            // Subscribers are notified before the pool decides to keep or destroy the object, so
            // they run even when it is about to be destroyed.
            ObjectReturned?.Invoke(go);
            if (_isActive)
            {
                go.SetActive(false);
                if (!_poolDict.TryGetValue(hash, out Stack<GameObject> stack))
                {
                    GDbg.DebugLog($"[MIVAREXNetObjectPool] ReturnObject added to pool capacity, name: {go.name}, with hash: {hash}");
                    // The capacity is only the starting size; the stack grows past twelve entries.
                    stack = new Stack<GameObject>(DefaultPoolCapacity);
                    stack.Push(go);
                    _poolDict.Add(hash, stack);
                }
                else
                {
                    stack.Push(go);
                }
            }
            else
            {
                Object.Destroy(go);
            }
           
        }

        /// <summary>
        /// Counts only idle pooled instances for the hash, not ones currently handed out, and gives
        /// 0 after the pool has been cleared.
        /// </summary>
        public static int GetNumExistingInstances(int hash)
        {
            if (_poolDict.TryGetValue(hash, out Stack<GameObject> stack))
            {
                return stack.Count;
            }
            return 0;
        }

        private static void Clear()
        {
            GDbg.DebugLog("[MIVAREXNetObjectPool] Clear");
            var values = _poolDict.Values;
            foreach(var pool in values)
            {
                foreach(var go in pool)
                {
                    Object.Destroy(go);
                }
            }
            _poolDict.Clear();
            // Subscribers must register again after the pool is reactivated.
            ObjectReturned = null;
        }
    }
}
