using System.Runtime.CompilerServices;
using UnityEngine;

namespace Albenia.Framework
{
    /// <summary>
    /// Readonly struct to avoid heap allocation when using foreach loop on arrays (struct enumerator returns garbage).
    /// readonly struct to avoid heap allocation for underlying pool.
    /// NOTE: pool can still be nulled by user, checked against in overall MoveNext method.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public readonly struct StructEnumerableArray<T> // readonly for stack based optimisation
    {
        private readonly T[] _pool;

        public StructEnumerableArray(T[] pool) { _pool = pool; }

        /// <summary>
        /// foreach finds this method by pattern, so the struct enumerator is used directly without
        /// boxing.
        /// </summary>
        public StructEnumeratorArray<T> GetEnumerator()
        {
            return new StructEnumeratorArray<T>(_pool);
        }
    }

    public struct StructEnumeratorArray<T>
    {
        private readonly T[] _pool;
        /// <summary>
        /// _index is one past the current element. 0 means MoveNext has not run yet, which is why
        /// Current reads _index - 1.
        /// </summary>
        private int _index;

        public StructEnumeratorArray(T[] pool)
        {
            _pool = pool;
            _index = 0; 
        }

        public T Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Reading Current before the first MoveNext, or on a null array, throws instead of
                // returning a default value.
                if (_pool == null || _index == 0)
                    throw new System.InvalidOperationException();

                return _pool[_index - 1];
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            ++_index;
            // A null array behaves as an empty one, so a foreach over it runs zero times.
            return _pool != null && _pool.Length >= _index; // second condition implies valid current index for access
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Reset() { _index = 0; }
    }
}
