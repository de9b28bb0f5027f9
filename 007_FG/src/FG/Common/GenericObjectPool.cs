/*
 * Hands out items from a fixed array by index. _remainingItemIndices tracks which array indices
 * are still available, and _itemIndices maps each item back to its index. Init fills both from
 * _objects. Draws take indices out of the remaining list, and ReturnItemToPool or Refresh put them
 * back. _randomValue is the overridable source of random values for draws.
 */
using System.Collections.Generic;
using SRF;
using UnityEngine;

namespace FG.Common
{
	public class GenericObjectPool<T>
	{
		protected T[] _objects;
		public bool Empty
		{
			get { return _remainingItemIndices == null || _remainingItemIndices.Count == 0; }
		}
		public int Count
		{
			get { return _remainingItemIndices.Count; }
		}

		protected virtual float _randomValue
		{
			get { return UnityEngine.Random.value; }
		}

		protected List<int> _remainingItemIndices = new List<int>();
		private Dictionary<T, int> _itemIndices = new Dictionary<T, int>();

		public GenericObjectPool()
		{
		}

		public GenericObjectPool(T[] objects)
		{
			_objects = objects;
			Init();
		}

		public virtual void Init()
		{
			for (int i = 0; i < _objects.Length; i++)
			{
				_remainingItemIndices.Add(i);
				// Dictionary.Add throws on a repeated item, so the array must hold distinct items.
				_itemIndices.Add(_objects[i], i);
			}
		}

		public T PeekItemByIndex(int index)
		{
			return _objects[index];
		}

		public T PopItemByIndex(int index)
		{
			// Removes the first entry equal to index, not the entry at that list position.
			_remainingItemIndices.Remove(index);
			return _objects[index];
		}

		public virtual T PopRandomItem(out int itemIndex)
		{
			int listIndex;
			itemIndex = PopRandomFromList(_remainingItemIndices, out listIndex);
			return _objects[itemIndex];
		}

		public int GetItemIndex(T item)
		{
			return _itemIndices[item];
		}

		private T2 PopRandomFromList<T2>(List<T2> list, out int index)
		{
			// Scales a value in [0,1] to a list position and clamps it, e.g. 1.0 with 4 entries
			// gives 4, clamped to 3.
			index = Mathf.Min((int) ((_randomValue)*list.Count), list.Count - 1);
			return list.Pop(index);
		}

		public void ReturnItemToPool(T item)
		{
			if (_remainingItemIndices.Contains(_itemIndices[item]))
			{
				UnityEngine.Debug.LogWarning(string.Format("Item [{0}] is already in pool.", item));
				return;
			}

			_remainingItemIndices.Add(_itemIndices[item]);
		}

		public void Refresh()
		{
			_remainingItemIndices.Clear();
			for (int i = 0; i < _objects.Length; i++)
			{
				_remainingItemIndices.Add(i);
			}
		}
	}
}
