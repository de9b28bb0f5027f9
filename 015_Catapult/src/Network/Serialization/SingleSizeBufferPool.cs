/*
 * Lends byte arrays of one fixed size, reusing returned ones before allocating new ones.
 */
using System;
using System.Collections.Generic;

namespace Catapult.Network.Serialization
{
    public class SingleSizeBufferPool : IBufferPool
    {
        private readonly int _bufferSize;
        /// <summary>
        /// When set, caps how many buffers may be out at once.
        /// </summary>
        private readonly int? _maxBuffers;
        private readonly Queue<byte[]> _buffers;
        private int _rentedBuffers;
        
        public SingleSizeBufferPool(int bufferSize, int initialCapacity, int? maxBuffers = null)
        {
            _bufferSize = bufferSize;
            _maxBuffers = maxBuffers;
            _buffers = new Queue<byte[]>(initialCapacity);
        }

        public byte[] Take(int size)
        {
            if(size != _bufferSize)
            {
                throw new ArgumentException("The SingleSizeBufferPool only supports the exact size it was created with");
            }

            // Allocation only happens when nothing is queued, so only this branch checks the cap.
            if(_buffers.Count <= 0)
            {
                // The queue is empty here, so this compares the rented count alone. With a max of
                // 2 and two buffers out, a third Take throws.
                if(_maxBuffers.HasValue && _buffers.Count + _rentedBuffers >= _maxBuffers.Value)
                {
                    throw new Exception("Hit max buffer limit of " + _maxBuffers.Value);
                }
                
                _rentedBuffers++;
                return new byte[_bufferSize];
            }

            _rentedBuffers++;
            // Reused buffers keep whatever bytes they held when returned.
            return _buffers.Dequeue();
        }


        public void Return(byte[] buffer)
        {
            if(buffer == null || buffer.Length != _bufferSize)
            {
                throw new ArgumentException($"Unable to return buffer of incorrect size or null value");
            }
            
            _buffers.Enqueue(buffer);
            _rentedBuffers--;
        }
    }
}
