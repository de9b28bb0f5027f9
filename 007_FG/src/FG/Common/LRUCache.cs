/*
 * Evicts the least recently used key. _listLRU orders keys from most recent at the head to least
 * recent at the tail, and both Get hits and Add on an existing key move that key to the head.
 */
using System.Collections.Generic;

namespace FG.Common
{
    public class LRUCache<T, U> : CapacityCache<T, U>
    {
        public LinkedList<T> _listLRU { get; private set; }

        public LRUCache(int cacheCapacity) : base(cacheCapacity)
        {
            _listLRU = new LinkedList<T>();
        }

        public override U Get(T key)
        {
            _numOfGets++;
            if (!_cache.ContainsKey(key))
            {
                _numOfMisses++;
                return default(U);
            }
            U cachedValue = _cache[key];
            UpdateRecentlyUsedList(key);
            return cachedValue;
        }

        public override void Add(T key, U value)
        {
            if (!_cache.ContainsKey(key))
            {
                _listLRU.AddFirst(key);
                _cache.Add(key, value);

                // The new key is inserted at the head before this check, so the tail removed here
                // is an older key; with capacity 0 the new key itself is removed.
                if (_cache.Count > _cacheCapacity)
                {
                    T removedKey = RemoveLastRecentlyUsed();
                    OnRemovedFromCache(removedKey);
                }
            }
            else
            {
                UpdateRecentlyUsedList(key);
                _cache[key] = value;
            }
        }

        public T RemoveLastRecentlyUsed()
        {
            T keyToRemove = _listLRU.Last.Value;
            _cache.Remove(keyToRemove);
            _listLRU.Remove(keyToRemove);

            return keyToRemove;
        }

        public void UpdateRecentlyUsedList(T key)
        {
            // Removing by value walks the list, so each hit costs time linear in the cache size.
            _listLRU.Remove(key);
            _listLRU.AddFirst(key);
        }
    }
}
