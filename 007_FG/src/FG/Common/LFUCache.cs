/*
 * Evicts the least frequently used key when full. _countMap holds each key's use count,
 * _frequencyMap groups keys into lists by that count, and _minCount names the lowest occupied
 * count. A Get hit or an Add on an existing key raises the count through UpdateKeyCount, which
 * moves the key one bucket up. Eviction takes the tail of the _minCount bucket, e.g. with capacity
 * 2: add A and B, get A, then add C; A sits in bucket 1 and B alone in bucket 0, so B is evicted.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    public class LFUCache<T, U> : CapacityCache<T, U>
    {
        private Dictionary<T, int> _countMap;
        private Dictionary<int, LinkedList<T>> _frequencyMap;

        /// <summary>
        /// Stays -1 until the first Add, which always resets it to 0 because the new key enters
        /// bucket 0.
        /// </summary>
        private int _minCount = -1;

        public LFUCache(int cacheCapacity) : base(cacheCapacity)
        {
            _countMap = new Dictionary<T, int>();
            _frequencyMap = new Dictionary<int, LinkedList<T>>();
        }

        public override U Get(T key)
        {
            _numOfGets++;
            if (!_cache.ContainsKey(key))
            {
                _numOfMisses++;
                return default(U);
            }
            UpdateKeyCount(key);
            return _cache[key];
        }

        public override void Add(T key, U value)
        {
            if (!_cache.ContainsKey(key))
            {
                // The Count > 0 test means a capacity of 0 still admits one key before evictions
                // start.
                if (_cache.Count > 0 && _cache.Count >= _cacheCapacity)
                {
                    T removedKey = RemoveLastFrequentlyUsed();
                    OnRemovedFromCache(removedKey);
                }

                _cache.Add(key, value);
                // New keys start at count 0 in the 0 bucket. Eviction runs before insertion, so the
                // key just added is kept.
                _countMap.Add(key, 0);
                if (!_frequencyMap.ContainsKey(0))
                {
                    _frequencyMap.Add(0, new LinkedList<T>());
                }
                _frequencyMap[0].AddLast(key);
                _minCount = 0;
            }
            else
            {
                _cache[key] = value;
                UpdateKeyCount(key);
            }
        }

        public T RemoveLastFrequentlyUsed()
        {
            T keyToRemove = _frequencyMap[_minCount].Last.Value;

            _frequencyMap[_minCount].RemoveLast();
            _cache.Remove(keyToRemove);
            _countMap.Remove(keyToRemove);

            return keyToRemove;
        }

        public void UpdateKeyCount(T key)
        {
            int currentCount = _countMap[key];
            _countMap[key]++;
            UpdateFrequencyKey(currentCount, key);
        }

        public void UpdateFrequencyKey(int count, T key)
        {
            _frequencyMap[count].Remove(key);

            if (_frequencyMap[count].Count == 0)
            {
                _frequencyMap.Remove(count);

                // The key moves to count + 1, so when its old bucket was the lowest and is now
                // empty, the next lowest occupied count is exactly one higher.
                if (count == _minCount)
                {
                    _minCount++;
                }
            }

            if (!_frequencyMap.ContainsKey(count + 1))
            {
                _frequencyMap.Add(count + 1, new LinkedList<T>());
            }

            _frequencyMap[count + 1].AddLast(key);
        }
    }
}
