using System.Collections;
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// A read-only view of any collection (a set as well as a list): it reads through to the
    /// collection, so it always shows its current contents.
    /// </summary>
    public class ReadOnlyCollection<T> : IReadOnlyCollection<T>
    {
        private readonly ICollection<T> _collection;

        public ReadOnlyCollection(ICollection<T> collection)
        {
            _collection = collection;
        }

        public int Count => _collection.Count;

        public bool Contains(T item) => _collection.Contains(item);

        public IEnumerator<T> GetEnumerator() => _collection.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _collection.GetEnumerator();
    }
}
