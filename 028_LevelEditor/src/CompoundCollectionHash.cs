/*
 * Groups values under integer keys, where each key owns a collection built by a subclass's
 * NewCollection. The HashSet version drops repeated values under a key, while the List version
 * keeps them. GetSortedIntDictionary returns a sorted array copy of each key's values.
 */
using System.Collections.Generic;

public abstract class CompoundCollection<T, X> where T : ICollection<X>, IEnumerable<X> 
{
    #region PUBLIC

    protected abstract T NewCollection();

    public bool ContainsKey(int key)
    {
        return _valuesDict.ContainsKey(key);
    }

    public void AddItem(int key, X value)
    {
        if(!_valuesDict.ContainsKey(key))
        {
            // The collection is created on the first add, so a key exists only after a value has
            // been added under it.
            _valuesDict[key] = NewCollection();
        }
        _valuesDict[key].Add(value);
    }

    public Dictionary<int, X[]> GetSortedIntDictionary() 
    {
        Dictionary<int, X[]> returnDict = new Dictionary<int, X[]>();
        foreach(int key in _valuesDict.Keys)
        {
            // Sorting a copy leaves the stored collection in its original order. For example,
            // adding 5, 2, 5 gives [2, 5] for the hash version and [2, 5, 5] for the list version.
            List<X> valueList = new List<X>(_valuesDict[key]);
            valueList.Sort();
            returnDict[key] = valueList.ToArray();
        }

        return returnDict;
    }

    #endregion PUBLIC 

    private Dictionary<int, T> _valuesDict = new Dictionary<int, T>();
}

public class CompoundIntCollectionHash : CompoundCollection<HashSet<int>, int>
{
    protected override HashSet<int> NewCollection()
    {
        return new HashSet<int>();
    }
}

public class CompoundIntCollectionList : CompoundCollection<List<int>, int>
{
    protected override List<int> NewCollection()
    {
        return new List<int>();
    }
}
