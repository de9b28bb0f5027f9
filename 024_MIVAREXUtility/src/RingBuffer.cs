/*
 * Fixed-size buffer that keeps the most recent items in push order and overwrites the oldest once
 * full. _begin marks the oldest slot and _end the next slot to write. The array has one spare slot
 * so that equal indices always mean empty.
 */
namespace MIVAREX.Utility
{
    using System;

    public class Ringbuffer<T>
    {
        private uint _begin = 0;
        private uint _end = 0;

        private T[] _collection;

        /// <summary>
        /// Index 0 is the oldest item; positions wrap modulo the array length.
        /// </summary>
        public T this[int i] { get => _collection[((_begin + i) % _collection.Length)]; }

        public T First
        {
            get
            {
                if (Count != 0)
                {
                    return this[0];
                }

                throw new System.IndexOutOfRangeException("Attempting to use First on an empty Ringbuffer");
            }
        }

        public T Last
        {
            get
            {
                if (Count != 0)
                {
                    return this[(int) Count - 1];
                }

                throw new System.IndexOutOfRangeException("Attempting to use Last on an empty Ringbuffer");
            }
        }
        public uint Count
        {
            get
            {
                // When _end has wrapped below _begin, the count spans the end of the array: with a
                // 4-slot array, _begin = 2 and _end = 1 gives (4 - 2) + 1 = 3 items.
                return (_begin > _end) ? (uint) (_collection.Length - _begin) + _end : _end - _begin;
            }
        }

        public int Capacity
        {
            get { return this._collection.Length - 1; }
        }

        public Ringbuffer(int collectionSize)
        {
            this._collection = new T[collectionSize + 1];
            this._begin = 0;
            this._end = 0;
        }

        public void Push(T item)
        {
            this._collection[this._end] = item;
            this._end = IncWrap(_end);
            // Here the buffer was already full, so moving _begin forward drops the oldest item and
            // keeps the spare slot empty.
            if (this._end == this._begin)
            {
                this._begin = IncWrap(this._begin);
            }
        }

        private uint IncWrap(uint val)
        {
            ++val;
            if (val >= this._collection.Length)
            {
                val = 0;
            }
            return val;
        }

        public void Clear()
        {
            var length = this._collection.Length;
            this._collection = new T[length];
            this._begin = 0;
            this._end = 0;
        }
    }
}
