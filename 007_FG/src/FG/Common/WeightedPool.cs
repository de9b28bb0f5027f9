/*
 * Makes a weighted random choice among a pool's remaining entries. PeekRandomItem adds up the
 * weights of entries that pass criteria into cumulative boundaries. It then scales a random value
 * in [0,1] by the total and picks the first boundary the result does not exceed, leaving the entry
 * in the pool. WeightedPoolSeeded draws its random values from a seeded FGRandom instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
	public class WeightedEntry<T>
	{
		public float	Weight;
		public T		Entry;

		public WeightedEntry(float weight, T entry)
		{
			Weight	= weight;
			Entry	= entry;
		}
	}
	
	public class WeightedPool<T> : GenericObjectPool<WeightedEntry<T>>
	{
		List<float>						_weightBoundaries	= new List<float>();
		List<WeightedEntry<T>>			_validEntries		= new List<WeightedEntry<T>>();

		public T PeekRandomItem(Func<WeightedEntry<T>, bool> criteria, out int itemIndex)
		{
			float totalWeight = 0;
			_weightBoundaries.Clear();
			_validEntries.Clear();

			float randomWeight;
			WeightedEntry<T> entry;
			
			foreach (int i in _remainingItemIndices)
			{
				entry = _objects[i];
				if (criteria(entry))
				{	
					totalWeight += entry.Weight;
					_validEntries.Add(entry);
					_weightBoundaries.Add(totalWeight);
				}
			}

			randomWeight = _randomValue * totalWeight;

			// Weights 1 and 3 give boundaries 1 and 4; a random value of 0.5 gives 2.0, which
			// picks the second entry.
			for (int i = 0; i < _weightBoundaries.Count; ++i)
			{
				if (randomWeight <= _weightBoundaries[i])
				{
					entry = _validEntries[i];
					itemIndex = GetItemIndex(entry);
					return _validEntries[i].Entry;
				}
			}

			// Reached when no entry passes criteria, since the total is then 0 and there are no
			// boundaries.
			UnityEngine.Debug.LogError(string.Format("{0} couldn't get valid entry.", typeof(WeightedPool<T>)));
			itemIndex = -1;
			return default(T);
		}
	}

	public class WeightedPoolSeeded<T> : WeightedPool<T>
	{
		private FGRandom _random;
		protected override float _randomValue
		{
			get { return _random.value; }
		}

		public WeightedPoolSeeded(WeightedEntry<T>[] entries, uint seed)
		{
			_objects = entries;
			Init();
			Seed(seed);
		}

		public void Seed(uint seed)
		{
			_random = FGRandom.Create(seed, 0);
		}
	}
}
