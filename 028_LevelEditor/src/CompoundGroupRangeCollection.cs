/*
 * Keeps one inner collection per group range and answers lookups per range. AddItem creates a
 * range's collection only on first use, through the subclass's NewCollection factory. The two
 * concrete subclasses differ only in the inner collection they build, one over HashSet<int> and
 * one over List<int>. Lookups for a range that was never added create nothing: they return null or
 * an empty dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompoundSimpleGroupIntHashCollection : CompoundGroupRangeCollection<CompoundIntCollectionHash, HashSet<int>, int>
{
	protected override CompoundIntCollectionHash NewCollection()
	{
		return new CompoundIntCollectionHash();
	}
}

public class CompoundSimpleGroupIntListCollection : CompoundGroupRangeCollection<CompoundIntCollectionList, List<int>, int>
{
	protected override CompoundIntCollectionList NewCollection()
	{
		return new CompoundIntCollectionList();
	}
}

public abstract class CompoundGroupRangeCollection<W, T, X> where W : CompoundCollection<T, X> where T : ICollection<X>, IEnumerable<X>
{
	private Dictionary<CompoundObjectGroupRange, W> _collectionPerRange = new Dictionary<CompoundObjectGroupRange, W>();

	protected abstract W NewCollection();

	public bool ContainsRange(CompoundObjectGroupRange range)
	{
		return _collectionPerRange.ContainsKey(range);
	}

    public void Clear()
    {
        _collectionPerRange.Clear();
    }

	/// <summary>
	/// For a range never added this returns default, which is null because W must derive from the
	/// CompoundCollection class.
	/// </summary>
	public W GetCollectionForRange(CompoundObjectGroupRange range)
	{
		if (!_collectionPerRange.ContainsKey(range))
		{
			return default;
		}

		return _collectionPerRange[range];
	}

	public void AddItem(CompoundObjectGroupRange range, int key, X value)
	{
		if (!_collectionPerRange.ContainsKey(range))
		{
			_collectionPerRange[range] = NewCollection();
		}

		_collectionPerRange[range].AddItem(key, value);
	}

	/// <summary>
	/// An unknown range gets a new empty dictionary; otherwise the result is whatever the range's
	/// collection builds in GetSortedIntDictionary.
	/// </summary>
	public Dictionary<int, X[]> SortedIntList(CompoundObjectGroupRange range)
	{
		if (!_collectionPerRange.ContainsKey(range))
		{
			return new Dictionary<int, X[]>();
		}

		W collection = _collectionPerRange[range];
		return collection.GetSortedIntDictionary();
	}
}
