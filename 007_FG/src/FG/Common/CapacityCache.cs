/*
 * Base for fixed-capacity key-value caches: subclasses implement Get and Add, update the hit
 * counters, and call OnRemovedFromCache when they evict a key, which raises RemovedFromCacheEvent.
 */
using System;
using System.Collections.Generic;

namespace FG.Common
{
    public abstract class CapacityCache<T,U>
    {
        protected int _cacheCapacity;
        protected Dictionary<T, U> _cache;
        protected int _numOfMisses = 0;
        protected int _numOfGets = 0;

        public event EventHandler<RemovedFromCacheEventArgs<T>> RemovedFromCacheEvent;

        public CapacityCache(int cacheCapacity)
        {
            _cacheCapacity = cacheCapacity;
            // The capacity only presizes the dictionary; each subclass's Add enforces the limit
            // itself.
            _cache = new Dictionary<T, U>(cacheCapacity);
        }

        public abstract U Get(T key);

        public abstract void Add(T key, U value);

        public bool DoesKeyExist(T key)
        {
            return _cache.ContainsKey(key);
        }

        public bool DoesValueExist(U value)
        {
            return _cache.ContainsValue(value);
        }

        public int TotalCacheSize()
        {
            return _cache.Count;
        }

        /// <summary>
        /// Returns a percentage, e.g. 3 misses in 12 gets gives 25; it is 0 before any Get.
        /// </summary>
        public float CacheMissRatio()
        {
            return _numOfGets == 0 ? 0 : ((float)_numOfMisses / (float)_numOfGets) * 100;
        }

        /// <summary>
        /// Clears only the dictionary and raises no removal event.
        /// </summary>
        public void ClearCache()
        {
            _cache.Clear();
        }

        protected void OnRemovedFromCache(T key)
        {
            RemovedFromCacheEvent?.Invoke(this, new RemovedFromCacheEventArgs<T>(key));
        }
    }
}
