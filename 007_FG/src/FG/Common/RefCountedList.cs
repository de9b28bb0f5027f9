using System.Collections;
using System.Collections.Generic;

namespace FG.Common
{
    /// <summary>
    /// A list of distinct items, each with a count of how often it was added. An item stays until
    /// as many RemoveRef calls as Add calls took its count to zero; Remove drops it at once.
    /// Enumeration and Count cover the distinct items, in the order they were first added.
    /// </summary>
    public class RefCountedList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly Dictionary<T, int> _counts = new Dictionary<T, int>();

        public int Count => _items.Count;

        public bool Contains(T item) => item != null && _counts.ContainsKey(item);

        public int GetReferenceCount(T item)
        {
            return item != null && _counts.TryGetValue(item, out int count) ? count : 0;
        }

        public void Add(T item)
        {
            if (_counts.TryGetValue(item, out int count))
            {
                _counts[item] = count + 1;
            }
            else
            {
                _counts[item] = 1;
                _items.Add(item);
            }
        }

        /// <summary>
        /// Lowers the item's count, removing it when the count reaches zero.
        /// </summary>
        public void RemoveRef(T item)
        {
            if (item == null || !_counts.TryGetValue(item, out int count))
            {
                return;
            }

            if (count > 1)
            {
                _counts[item] = count - 1;
            }
            else
            {
                Remove(item);
            }
        }

        public void Remove(T item)
        {
            if (item != null && _counts.Remove(item))
            {
                _items.Remove(item);
            }
        }

        public void Clear()
        {
            _items.Clear();
            _counts.Clear();
        }

        public List<T>.Enumerator GetEnumerator() => _items.GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
