using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Albenia.Framework
{
    /// <summary>
    /// Readonly struct to avoid heap allocation when using foreach loop on lists (struct enumerator returns garbage).
    /// readonly struct to avoid heap allocation for underlying pool.
    /// NOTE: pool can still be nulled by user, checked against in overall MoveNext method.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public readonly struct StructEnumerableList<T> // readonly for stack based optimisation
    {
        private readonly List<T> _pool;

        public StructEnumerableList(List<T> pool) { _pool = pool; }

        /// <summary>
        /// foreach binds to this method by pattern. Returning a struct avoids the allocation that
        /// an IEnumerator would cause.
        /// </summary>
        public StructEnumeratorList<T> GetEnumerator()
        {
            return new StructEnumeratorList<T>(_pool);
        }
    }

    public struct StructEnumeratorList<T>
    {
        private readonly List<T> _pool;
        /// <summary>
        /// _index is one past the current element. 0 means before the first MoveNext, which is why
        /// Current reads _index - 1.
        /// </summary>
        private int _index;

        public StructEnumeratorList(List<T> pool)
        {
            _pool = pool;
            _index = 0;
        }

        public T Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                if (_pool == null || _index == 0)
                    throw new System.InvalidOperationException();

                return _pool[_index - 1];
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            ++_index;
            // The list count is read on every step and there is no version check. Adding or
            // removing items during the loop changes what is visited instead of throwing.
            return _pool != null && _pool.Count >= _index; // second condition implies valid current index for access
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset() { _index = 0; }
    }
}
