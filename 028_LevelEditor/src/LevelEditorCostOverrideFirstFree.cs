/*
 * Makes the first few placed copies of an object type cost nothing in the level editor and charges
 * the base cost for every copy after that. Instances whose ObjectData has the same Owner share one
 * static FreeOrCosted pool: they join it in Awake and OnEnable, leave it in OnDisable, and GetCost
 * reads it. The pool keeps a free list and a costed list in placement order, and when a free
 * instance leaves, the oldest costed one is promoted. A pool that becomes empty is removed from
 * the lookup, and Clear drops every pool at once.
 */
using System.Collections.Generic;
using FG.Common;
using ScriptableObjects;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorCostOverrideFirstFree : LevelEditorCostOverride, ILevelEditorOnlyComponent
{
    [SerializeField] private int _freeAmount = 1;

    private FreeOrCosted _freeOrCosted;
    /// <summary>
    /// Stops an instance from registering twice, because Awake adds it to the pool and the OnEnable
    /// that follows also calls AddToCosted.
    /// </summary>
    private bool         _added;
    
    /// <summary>
    /// Static and keyed by owner, so the allowance is shared by all instances of that owner; an
    /// entry lasts until its pool empties or Clear is called.
    /// </summary>
    private static readonly Dictionary<PlaceableObjectData, FreeOrCosted> FreeOrCostedLookup = new();
    
    protected void Awake()
    {
        if (placeable.IsNotNull() && placeable.ObjectData.IsNotNull())
        {
            // Reuses an existing pool, so the _freeAmount of the first instance to create the pool
            // decides the allowance for the whole group.
            if (!FreeOrCostedLookup.TryGetValue(placeable.ObjectData.Owner, out _freeOrCosted))
            {
                FreeOrCostedLookup[placeable.ObjectData.Owner] = _freeOrCosted = new FreeOrCosted(_freeAmount);
            }

            AddToCosted();
        }
    }

    private void OnDisable()
    {
        RemoveFromCosted();
    }

    private void OnEnable()
    {
        AddToCosted();
    }

    private void AddToCosted()
    {
        // Needs _freeOrCosted to have been set in Awake, so an instance whose Awake skipped setup
        // never registers.
        if (_freeOrCosted.IsNotNull() && !_added)
        {
            // Looks the pool up again because RemoveFromCosted may have dropped an emptied pool
            // from the lookup, which would leave _freeOrCosted pointing at a detached pool.
            if (!FreeOrCostedLookup.TryGetValue(placeable.ObjectData.Owner, out _freeOrCosted))
            {
                FreeOrCostedLookup[placeable.ObjectData.Owner] = _freeOrCosted = new FreeOrCosted(_freeAmount);
            }
            _freeOrCosted.Add(this);
            _added = true;
        }
    }

    private void RemoveFromCosted()
    {
        if (_freeOrCosted.IsNotNull() && _added)
        {
            _freeOrCosted.Remove(this);
            _added = false;
            if (_freeOrCosted.IsEmpty())
            {
                FreeOrCostedLookup.Remove(placeable.ObjectData.Owner);
            }
        }
    }
    
    public static void Clear()
    {
        FreeOrCostedLookup.Clear();
    }
    
    public override int GetCost(bool nextCost = false)
    {
        if (placeable.IsNull())
        {
            placeable = GetComponent<LevelEditorPlaceableObject>();
        }

        if (placeable.IsNotNull() && placeable.GetCostHandler().IsNotNull())
        {
            if (_freeOrCosted.IsNotNull())
            {
                // With nextCost, returns what placing one more copy would cost: 0 while free slots
                // remain. Otherwise returns this instance's own cost. Example: with _freeAmount 1
                // and copies A then B placed, A costs 0, B costs BaseCost, and nextCost gives
                // BaseCost.
                return nextCost ? _freeOrCosted.AnyFreeAllocationLeft() ? 0 : placeable.GetCostHandler().BaseCost : _freeOrCosted.IsFree(this) ? 0 : placeable.GetCostHandler().BaseCost;
            }
            else
            {
                // Without its own pool, this instance uses the group's pool if one exists.
                if (FreeOrCostedLookup.TryGetValue(placeable.ObjectData.Owner, out FreeOrCosted freeOrCosted))
                {
                    return freeOrCosted.AnyFreeAllocationLeft() ? 0 : placeable.GetCostHandler().BaseCost;
                }
                else
                {
                    // No pool means no copy is registered yet, so the first copy is free whenever
                    // the allowance is above zero.
                    return _freeAmount > 0 ? 0 : placeable.GetCostHandler().BaseCost;
                }
            }
        }

        return 0;
    }

    private class FreeOrCosted
    {
        private readonly int                               _freeAmount;
        private readonly List<LevelEditorCostOverrideFirstFree> _freeInstances;
        private readonly List<LevelEditorCostOverrideFirstFree> _costedInstances;

        public FreeOrCosted(int freeAmount)
        {
            _freeAmount     = freeAmount;
            _freeInstances  = new List<LevelEditorCostOverrideFirstFree>(freeAmount);
            _costedInstances = new List<LevelEditorCostOverrideFirstFree>(16);
        }

        public void Add(LevelEditorCostOverrideFirstFree item)
        {
            if (_freeInstances.Count < _freeAmount)
            {
                _freeInstances.Add(item);
            }
            else
            {
                _costedInstances.Add(item);
            }
        }

        /// <summary>
        /// Example: free [A] and costed [B, C]; removing A gives free [B] and costed [C]. A
        /// destroyed first costed entry is discarded instead of promoted, which leaves the free
        /// slot open.
        /// </summary>
        public void Remove(LevelEditorCostOverrideFirstFree item)
        {
            if (_costedInstances.Contains(item))
            {
                _costedInstances.Remove(item);
            }
            else if (_freeInstances.Contains(item))
            {
                _freeInstances.Remove(item);
                if (_costedInstances.Count > 0)
                {
                    var firstCosted = _costedInstances[0];
                    if (Helpers.IsNotNull(firstCosted))
                    {
                        _freeInstances.Add(firstCosted);
                    }
                    _costedInstances.RemoveAt(0);
                }
            }
        }

        public bool IsFree(LevelEditorCostOverrideFirstFree item) => _freeInstances.Contains(item);
        
        public bool AnyFreeAllocationLeft() => _freeInstances.Count < _freeAmount;
        
        public bool IsEmpty() => _freeInstances.Count == 0 && _costedInstances.Count == 0;
    }
}
