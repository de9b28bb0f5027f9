/*
 * Keeps the most recent size values in a fixed ring buffer and averages the ones written so far.
 */
using UnityEngine;

namespace FG.Common
{
    public struct CircularAverage
    {
        private readonly float[] _values;
        private          int     _index;
        private readonly int     _size;
        private          int     _count;

        public CircularAverage(int size)
        {
            _values = new float[size];
            _size   = size;

            _index = 0;
            _count = 0;
        }

        public bool Empty => _count == 0;

        public int Count => _count;

        public void Reset()
        {
            for (int i = 0; i < _size; i++) _values[i] = 0f;
            _index = 0;
            _count = 0;
        }

        /// <summary>
        /// Example with size 3: adding 1, 2, 3, 4 leaves slots [4, 2, 3] with Count 3 and Average
        /// 3.
        /// </summary>
        public void Add(float val)
        {
            _values[_index] = val;

            _index++;
            _count = Mathf.Min(_count + 1, _size);

            if (_index >= _size) _index = 0;
        }

        public float Average
        {
            get
            {
                float sum = 0f;
                // Summing slots 0 to Count-1 works because writes start at slot 0, so before
                // wrap-around those are exactly the filled slots. With Count 0 this divides 0 by 0
                // and returns NaN.
                for (int i = 0; i < _count; i++) sum += _values[i];
                return sum / _count;
            }
        }
    }
}
