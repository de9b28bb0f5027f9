using System.Collections.Generic;
using Albenia.Framework;
using UnityEngine;

/// <summary>
/// Scriptable to hold a serialized array of values and create a dictionary matching based on cached types
/// </summary>
public class ArrayToDictionaryDefinitionScriptable<T, V, W> : ScriptableObject where V : Object where W : ArrayToDictionaryDefinitionScriptable<T, V, W>.ArrayEntry
{
	[SerializeField] protected W[] _entries;
	
	protected Dictionary<T, V> _directEntryAccessDict = new Dictionary<T, V>();

	/// <summary>
	/// Rebuilds the lookup each time the asset is enabled; Add throws on a duplicate key, so keys
	/// in _entries must be unique.
	/// </summary>
	public void OnEnable()
	{
		_directEntryAccessDict.Clear();

		if (Helpers.IsNull(_entries))
		{
			return;
		}

		foreach (W entry in _entries)
		{
			ArrayEntry arrayEntry = entry;
			_directEntryAccessDict.Add(arrayEntry.GetKey(), arrayEntry.GetValue());
		}
	}

	public bool ContainsValueForType(T key)
	{
		return _directEntryAccessDict.ContainsKey(key);
	}

	public V GetValueForType(T key)
	{
		// Returns null rather than throwing when the key is missing.
		return ContainsValueForType(key) ? _directEntryAccessDict[key] : default(V);
	}

	public interface ArrayEntry
	{
		T GetKey();

		V GetValue();
	}
}
