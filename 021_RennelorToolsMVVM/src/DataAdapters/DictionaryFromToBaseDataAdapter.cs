/*
 * Generic adapter that maps a T to a U using a serialized list of key/value entries and a fallback
 * value. V is the concrete entry class, so Unity can serialize the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rennelor.Tools.MVVM
{
    public class DictionaryFromToBaseDataAdapter<T, U, V> : DataAdapter<T, U>
        where V : DictionaryFromToEntry<T, U>
    {
        [SerializeField] private List<V> entries = new List<V>();
        [SerializeField, Space] private U _fallbackValue;

        public override U AdaptValueGeneric(T value)
        {
            // Linear search: with duplicate keys the first matching entry wins. When no entry
            // matches, the serialized fallback is returned.
            V entry = entries.Find(x => CompareImplementation(x.key, value));
            return entry != null ? entry.value : _fallbackValue;
        }

        protected virtual bool CompareImplementation(T a, T b)
        {
            // Calls Equals on the entry key, so that key must not be null.
            return a.Equals(b);
        }
    }
}
