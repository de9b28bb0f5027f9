/*
 * Keeps two tallies for the level editor: a count of placed items per stock key, and a map from
 * each registered placeable object to its cost, whose sum becomes the used build points.
 * Build-point values live in IntVariable assets, and writing them raises a Broadcaster event so
 * listeners can refresh. Registering or unregistering an object schedules one coroutine. That
 * coroutine waits until the manager stops restoring and then one more end of frame. It re-reads
 * each live object's cost and stores the total as used points, which also raises the budget bar
 * fraction.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common;
using LevelEditor.Runtime.ScriptableObjects;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

namespace FG.Common
{
[System.Serializable]
public class LevelEditorCostManager : MonoBehaviour
{
    /// <summary>
    /// OverCostAndStock equals OverCost and OverStock combined bitwise (1 | 2 = 3).
    /// </summary>
    public enum ObjectAffordability
	{
		CanAfford = 0,
		OverCost = 1,
		OverStock = 2,
		OverCostAndStock = 3
	}

	[SerializeField] private IntVariable _usedBuildPoints;
	[SerializeField] private IntVariable _previewBuildPoints;
	[SerializeField] private IntVariable _highlightBuildPoints;
	[SerializeField] private IntVariable _totalBuildPoints;

	private bool _displayBuildPointsAsInfinity;
	private bool _debugMode = false;
	
	/// <summary>
	/// Keyed by the cost handler's StockKey, or by the handler's hash code as text when StockKey is
	/// empty, so handlers sharing a StockKey share one count.
	/// </summary>
	private Dictionary<string, int> _placeableCounter = new Dictionary<string, int>();
	/// <summary>
	/// BuildCostInitialCapacity is a const, so it can be used here even though it is declared
	/// below.
	/// </summary>
	private Dictionary<LevelEditorPlaceableObject, int> _buildCosts = new Dictionary<LevelEditorPlaceableObject, int>(BuildCostInitialCapacity);

	private const int BuildCostInitialCapacity = 128;
	/// <summary>
	/// Non-null while a recalculation is pending; RecalcBuildCosts checks it so a second coroutine
	/// is not started.
	/// </summary>
	private Coroutine _recalcBuildCosts;

	public int TotalBuildPoints
	{
		// Reads as 0 when no variable is assigned; the setter still raises the change event in
		// that case.
		get => _totalBuildPoints.IsNotNull() ? _totalBuildPoints.RuntimeValue : 0;
		set
		{
			if (_totalBuildPoints.IsNotNull())
			{
				_totalBuildPoints.RuntimeValue = value;
			}
			Broadcaster.Instance.RaiseEvent(new OnTotalBuildPointsChanged());
		}
	}

	public IntVariable UsedBuildPointsVariable => _usedBuildPoints;
	public IntVariable PreviewBuildPointsVariabe => _previewBuildPoints;
	public IntVariable HighlightBuildPointsVariable => _highlightBuildPoints;
	public IntVariable TotalBuildPointsVariable => _totalBuildPoints;

	/// <summary>
    /// Remove all keys from the placeable counter dictionary
    /// </summary>
    public void ClearAll()
    {
        _placeableCounter.Clear();
    }

    /// <summary>
    /// Remove the key for the passed in PlaceableObjectData from the _placeableCounter dictionary
    /// </summary>
    public void ClearCount(ScriptableObjects.PlaceableObjectData placeableData)
    {
        ScriptableObjects.PlaceableObjectCostHandler handler = placeableData.GetCostHandler();
        // Same key rule as GetCount, Increment and Decrement, so all of them address the same
        // entry.
        string key = (!string.IsNullOrEmpty(handler.StockKey)) ? handler.StockKey : $"{handler.GetHashCode()}";
        if (_placeableCounter.ContainsKey(key))
        {
            _placeableCounter[key] = 0;
            _placeableCounter.Remove(key);
        }
    }

    /// <summary>
    /// Return the amount of tilesets in the scene for the passed in PlaceableObjectData
    /// </summary>
    public int GetCount(ScriptableObjects.PlaceableObjectData placeableData)
    {
        if (placeableData == null)
        {
            GDbg.DebugLogError("LevelEditorCostManager.GetCount: placeableData is null");
            return 0;
        }

        var handler = placeableData.GetCostHandler();
        if (handler == null)
        {
            GDbg.DebugLogError("LevelEditorCostManager.GetCount: handler is null");
            return 0;
        }

        if (_placeableCounter == null)
        {
            GDbg.DebugLogError("LevelEditorCostManager.GetCount: _placeableCounter is null");
            return 0;
        }

        string key = (!string.IsNullOrEmpty(handler.StockKey)) ? handler.StockKey : $"{handler.GetHashCode()}";
        if (_placeableCounter.ContainsKey(key))
        {
            return _placeableCounter[key];
        }

        return 0;
    }

    /// <summary>
    /// Decrements the count by 1 of the existing element in the dictionary
    /// </summary>
    public void Decrement(ScriptableObjects.PlaceableObjectData placeableData)
    {
        if (placeableData.IsNull()) return;
        var placeableCost = placeableData.GetCostHandler();
        string key = (!string.IsNullOrEmpty(placeableCost.StockKey)) ? placeableCost.StockKey : $"{placeableCost.GetHashCode()}";

        // Decrementing a key that was never incremented only logs a warning and leaves the counter
        // unchanged.
        if (!_placeableCounter.ContainsKey(key))
        {
            GDbg.DebugLogWarning("RC:  Decrementing an object that doesn't exist!");
            return;
        }

        if (_placeableCounter.TryGetValue(key, out int count))
        {
			count--;

			// A count that reaches zero is removed rather than stored. For example, 1 becomes 0,
			// the key is deleted, and GetCount then returns 0 through its missing-key path.
			if (count <= 0)
			{
				if (_debugMode)
				{
					GDbg.DebugLog($"RC: {placeableData} {_placeableCounter[key]}");
				}

				_placeableCounter.Remove(key);
			}
			else
			{
				if (_debugMode)
				{	
					GDbg.DebugLog($"RC: {placeableData} {_placeableCounter[key]}");
				}

				_placeableCounter[key] = count;
			}
		}
    }
    
    /// <summary>
    /// Increments the count by 1 of the existing element in the dictionary
    /// </summary>
    public void Increment(ScriptableObjects.PlaceableObjectData placeableData)
    {
        if (placeableData.IsNull()) return;
        var placeableCost = placeableData.GetCostHandler();
        if (placeableCost == null)
        {
            GDbg.DebugLogError($"Missing cost handler for item {placeableData.name}");
            return;
        }

        string key = (!string.IsNullOrEmpty(placeableCost.StockKey))
            ? placeableCost.StockKey
            : $"{placeableCost.GetHashCode()}";

        // The first placement for a key starts at 1; later placements add 1 to the stored count.
        if (key.IsNotNull() && !_placeableCounter.ContainsKey(key))
        {
            _placeableCounter.Add(key, 1);
            if (_debugMode)
            {
                GDbg.DebugLog($"RC: {placeableData} {_placeableCounter[key]}");
            }
        }
        else
        {
            if (_placeableCounter.TryGetValue(key, out int count))
            {
                count++;
                _placeableCounter[key] = count;
                
                if (_debugMode)
                {
                    GDbg.DebugLog($"RC: {placeableData} {_placeableCounter[key]}");
                }
            }
        }
    }

    public bool DisplayBuildPointsAsInfinity
    {
        get => _displayBuildPointsAsInfinity;
        set
        {
            _displayBuildPointsAsInfinity = value;
        }
    }

    public int UsedBuildPoints
    {
       get => _usedBuildPoints.IsNotNull() ? _usedBuildPoints.RuntimeValue : 0;
       set
        {
            if (_usedBuildPoints.IsNotNull())
            {
                // Writes and broadcasts only on an actual change; with no variable assigned the
                // assignment is dropped.
                if (_usedBuildPoints.RuntimeValue != value)
                {
                    SetUsedBuildPoints(value);
                }
            }
        }
    }

    public int PreviewBuildPoints
    {
        get => _previewBuildPoints.IsNotNull() ? _previewBuildPoints.RuntimeValue : 0;
        set 
        {
            if (_previewBuildPoints.IsNotNull())
            {
                if (_previewBuildPoints.RuntimeValue != value)
                {
                    SetPreviewBuildPoints(value);
                }
            }
        }
    }
    
    public int HighlightBuildPoints => _highlightBuildPoints.RuntimeValue;

    private void SetPreviewBuildPoints(int value)
    {
        _previewBuildPoints.RuntimeValue = value;
        Broadcaster.Instance.RaiseEvent(new OnPreviewBuildPointsChanged());
    }

    private void SetUsedBuildPoints(int value)
    {
        _usedBuildPoints.RuntimeValue = value;
        Broadcaster.Instance.RaiseEvent(new OnUsedBuildPointsChanged());
        // Update the build points bar
        float buildPointsPct = Mathf.Clamp01((TotalBuildPoints > 0) ? (float)UsedBuildPoints / (float)TotalBuildPoints : 0);
        Broadcaster.Instance.RaiseEvent(new BudgetResourcesBarChanged(buildPointsPct));
    }

    public void SetHighlightBuildPoints(int value)
    {
        _highlightBuildPoints.RuntimeValue = value;
        Broadcaster.Instance.RaiseEvent(new OnHighlightBuildPointsChanged());
    }

    /// <summary>
    /// Clear both cost dictionaries and recalculate the new total cost of the level.
    /// </summary>
    public void ResetBuildCosts()
    {
	    // The map is emptied before the recalculation is scheduled, so the pass sums only objects
	    // that register again before it runs.
	    _buildCosts.Clear();
	    RecalcBuildCosts();
	    LevelEditorCostOverrideFirstFree.Clear();
    }

    public void RecalcBuildCosts()
    {
	    // Many registrations within one frame collapse into a single pending pass.
	    _recalcBuildCosts = _recalcBuildCosts ?? StartCoroutine(RecalcBuildCostsDelayed());
    }

    private IEnumerator RecalcBuildCostsDelayed()
    {
	    var Wait = Helpers.SafeWaitForEndOfFrame();
		// Wait until we're done restoring.
	    while (LevelEditorManager.Instance.IsRestoring)
	    {
		    yield return Wait;
	    }
		// Catch up.
	    yield return Wait;
	    // Cleared only after the waits, so calls made while waiting join this run. Calls made
	    // after this point start a new one.
	    _recalcBuildCosts = null;
	    int total = 0;
	    // A fresh dictionary is filled instead of editing _buildCosts while enumerating it. Keys
	    // that fail IsNotNull, such as destroyed objects, are dropped from it.
	    Dictionary<LevelEditorPlaceableObject,
		    int> buildCosts = new Dictionary<LevelEditorPlaceableObject, int>(Mathf.Max(_buildCosts.Count, BuildCostInitialCapacity));

	    foreach (var kvp in _buildCosts)
	    {
		    var obj = kvp.Key;
		    if (obj.IsNotNull())
		    {
			    var cost = obj.GetCost();
			    buildCosts[obj] = cost;
			    total += cost;
		    }
	    }

	    _buildCosts = buildCosts;
	    // Goes through the property, so events fire only if the total differs from the stored
	    // value.
	    UsedBuildPoints = total;

	    // The highlighted cost is refreshed here only when multiselect is off.
	    if (!LevelEditorManager.Instance.IsMultiselectEnabled())
	    {
		    LevelEditorManager.Instance.UpdateHighlightedCost();
	    }
    }
    
    public void RegisterBuildCost(LevelEditorPlaceableObject obj)
    {
		// The indexer overwrites the entry, so registering the same object twice keeps one entry.
		// The cost stored here is re-read in the delayed pass.
		_buildCosts[obj] = obj.GetCost();
		RecalcBuildCosts();
    }

    public void UnregisterBuildCost(LevelEditorPlaceableObject obj)
    {
	    // A recalculation is scheduled only when the object was actually registered.
	    if (_buildCosts.Remove(obj))
	    {
		    RecalcBuildCosts();
	    }
    }
}
}
