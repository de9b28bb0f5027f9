/*
 * Keeps PriorityQueueNode items in an array ordered by ascending Priority, so Peek and Dequeue
 * return the lowest priority first. The array is read as a ring through _head, _tail and _size,
 * but each Enqueue first compacts it so _head is 0, stores the node and sorts the whole array with
 * empty slots last. Dequeue only clears the head slot and advances _head, so removal needs no
 * sort. CheckIfNeedToGrow and SetCapacity handle both growth and compaction.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A priority queue that keeps its items sorted by ascending priority.
/// </summary>
[Serializable]
public class PriorityQueue<T>
{
    /// <summary>
    /// Grows when forced or when every slot is taken, to twice (length + minItemsToGrow) and at
    /// least length + 4. Example: length 0 grows to 4, length 4 to 8, and length 4 with
    /// minItemsToGrow 5 to 18. The long cast keeps the multiplication by 200 from overflowing int.
    /// </summary>
    private void CheckIfNeedToGrow(bool forceGrow = false, int minItemsToGrow = 0)
    {
        if (forceGrow || _size == _array.Length)
        {
            var newCapacity = (int)((_array.Length + minItemsToGrow) * (long)GrowFactor / 100);
            if (newCapacity < _array.Length + MinimumGrow)
                newCapacity = _array.Length + MinimumGrow;
            SetCapacity(newCapacity);
        }
    }

    /// <summary>
    /// Nulls compare greater than any node, so empty slots gather at the end and nodes fill the
    /// front in ascending Priority. Array.Sort is not stable, so nodes of equal priority may come
    /// out in any order.
    /// </summary>
    private void SortWithNullValuesAtTheEnd()
    {
        Array.Sort(_array, (a, b) => (a == null) ? 1 : (b == null) ? -1 : a.CompareTo(b));
    }

    /// <summary>
    /// Ordering looks only at Priority, while equality, which Contains relies on, needs both
    /// Priority and Value to match.
    /// </summary>
    public class PriorityQueueNode : IComparable, IEquatable<PriorityQueueNode>
    {
        public int Priority;
        public T Value;

        public PriorityQueueNode(int priority, T value)
        {
            Priority = priority;
            Value = value;
        }

        /// <summary>
        /// The unchecked cast throws for any other type; the queue's sort comparer handles nulls
        /// before this runs.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Priority.CompareTo(((PriorityQueueNode)obj).Priority);
        }

        public bool Equals(PriorityQueueNode other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Priority == other.Priority
                   && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a derived node type never equals a
            // base one.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((PriorityQueueNode)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets Priority * 397 wrap instead of throwing in a checked context
                // before the XOR with the value's hash.
                return (Priority * 397) ^ EqualityComparer<T>.Default.GetHashCode(Value);
            }
        }
    }

    /// <summary>
    /// _head is the index of the next node to dequeue, _tail the next free slot and _size the node
    /// count.
    /// </summary>
    internal PriorityQueueNode[] _array;
    internal int _head;
    internal int _tail;
    internal int _size;
    /// <summary>
    /// GrowFactor is a percentage, so 200 doubles the array; MinimumGrow is the least number of
    /// slots added.
    /// </summary>
    internal const int MinimumGrow = 4;
    internal const int GrowFactor = 200;

    /// <summary>
    /// Starts with a zero-length array, which the first Enqueue grows to 4.
    /// </summary>
    public PriorityQueue()
    {
        _array = Array.Empty<PriorityQueueNode>();
    }

    public PriorityQueue(int capacity)
    {
        if (capacity < 0)
            throw new ArgumentOutOfRangeException(nameof(capacity), capacity, "[PriorityQueue] Non-negative number required.");
        _array = new PriorityQueueNode[capacity];
    }

    /// <summary>
    /// Nulls only the slots holding nodes so the array keeps no references; the else branch covers
    /// a wrapped range running from _head to the end and from 0 to _tail.
    /// </summary>
    public void Clear()
    {
        if (_size != 0)
        {
            if (_head < _tail)
            {
                Array.Clear(_array, _head, _size);
            }
            else
            {
                Array.Clear(_array, _head, _array.Length - _head);
                Array.Clear(_array, 0, _tail);
            }
            _size = 0;
        }
        _head = 0;
        _tail = 0;
    }

    public void Enqueue(PriorityQueueNode item)
    {
        // Growth comes first so the slot at _tail is free.
        CheckIfNeedToGrow();
        // Compaction is needed because the sort covers the whole array; with live nodes behind a
        // nonzero _head, the sorted order would no longer start at _head.
        if (_head != 0)
            SetCapacity(_array.Length);
        _array[_tail] = item;
        SortWithNullValuesAtTheEnd();
        // After the sort _tail still points one past the last node, because the nulls moved to the
        // end.
        MoveNext(ref _tail);
        ++_size;
    }

    /// <summary>
    /// Grows once for the whole batch, writes the nodes after the current ones and sorts once at
    /// the end.
    /// </summary>
    public void Enqueue(PriorityQueueNode[] items)
    {
        if (_size + items.Length > _array.Length)
        {
            CheckIfNeedToGrow(forceGrow: true, minItemsToGrow: items.Length);
        }
        if (_head != 0)
            SetCapacity(_array.Length);
        for (int i = 0; i < items.Length; i++)
        {
            _array[_tail] = items[i];
            MoveNext(ref _tail);
            ++_size;
        }
        SortWithNullValuesAtTheEnd();
    }

    /// <summary>
    /// Takes the lowest-priority node and nulls its slot so the array no longer holds it.
    /// </summary>
    public PriorityQueueNode Dequeue()
    {
        if (_size == 0)
        {
            ThrowForEmptyPriorityQueue();
        }

        var removedItem = _array[_head];
        _array[_head] = null;
        MoveNext(ref _head);
        _size--;

        return removedItem;
    }

    /// <summary>
    /// Removes nodes in ascending priority by calling Dequeue repeatedly; asking for more than
    /// Count throws before any node is removed.
    /// </summary>
    public PriorityQueueNode[] Dequeue(int numberToDequeue)
    {
        if (Count < numberToDequeue)
        {
            ThrowForDequeuingElementsFromQueue();
        }

        var result = new PriorityQueueNode[numberToDequeue];
        if (numberToDequeue >= 0)
        {
            for (int i = 0; i < numberToDequeue; i++)
            {
                result[i] = Dequeue();
            }
        }

        return result;
    }

    private void ThrowForEmptyPriorityQueue() => throw new InvalidOperationException("Priority Queue empty.");

    private void ThrowForDequeuingElementsFromQueue() => throw new InvalidOperationException("Not enough elements to dequeue.");

    /// <summary>
    /// Advances an index by one, wrapping to 0 at the end of the array.
    /// </summary>
    private void MoveNext(ref int index)
    {
        int nextIndex = index + 1;
        index = (nextIndex == _array.Length) ? 0 : nextIndex;
    }

    public PriorityQueueNode Peek()
    {
        if (IsEmpty)
        {
            ThrowForEmptyPriorityQueue();
        }

        return _array[_head];
    }

    /// <summary>
    /// Array.IndexOf uses the node's Equals, so a different instance with the same Priority and
    /// Value counts as contained.
    /// </summary>
    public bool Contains(PriorityQueueNode item)
    {
        if (_size == 0)
        {
            return false;
        }

        if (_head < _tail)
        {
            return Array.IndexOf(_array, item, _head, _size) >= 0;
        }

        return Array.IndexOf(_array, item, _head, _array.Length - _head) >= 0
               || Array.IndexOf(_array, item, 0, _tail) >= 0;
    }

    /// <summary>
    /// Copies the live nodes, wrapped or not, to the front of a new array; calling it with the
    /// current length only compacts. _tail becomes 0 when the array is exactly full, as the next
    /// free slot wraps.
    /// </summary>
    private void SetCapacity(int capacity)
    {
        var newarray = new PriorityQueueNode[capacity];
        if (_size > 0)
        {
            if (_head < _tail)
            {
                Array.Copy(_array, _head, newarray, 0, _size);
            }
            else
            {
                Array.Copy(_array, _head, newarray, 0, _array.Length - _head);
                Array.Copy(_array, 0, newarray, _array.Length - _head, _tail);
            }
        }

        _array = newarray;
        _head = 0;
        _tail = (_size == capacity) ? 0 : _size;
    }

    public bool IsEmpty => _size == 0;
    public int Count => _size;
}
