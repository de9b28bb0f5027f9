/*
 * Sets a placeable's build cost from how many carry items it spawns and their type. A static
 * lookup from carry type to cost modifier is first built in Awake from serialized fallback
 * modifiers. The first time a carry type is set, it is rebuilt from the cost handler's CMS data
 * when present, with each key falling back to its serialized modifier. SetCarryType picks the
 * modifier and SetCarrySpawnQuantity stores the count, and both re-register the cost with the
 * editor's cost manager. Awake, SetCarryType and UpdateCost return early outside the level editor.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using LiveOps.Challenges;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;
using Albenia.Framework;

/// <summary>
/// Controls the cost of the placeable based on the number of enabled spawns contained within it.
/// </summary>
public class LevelEditorSpawnBasketCostOverride : LevelEditorCostOverride,
                                                  IParameterCarryQuantityResponder, IParameterCarryTypeResponder, ILevelEditorOnlyComponent
{
    /// <summary>
    /// One serialized entry mapping a carry type to the CMS key for its cost and to the modifier
    /// used when that key is absent. FormerlySerializedAs makes data saved under the name
    /// CostModifier load into FallbackCostModifier.
    /// </summary>
    [Serializable]
    public class LevelEditorCarryCost
    {
        public CarryType CarryType;
        public string CMSKey;

        [FormerlySerializedAs("CostModifier")]
        public CostModifier FallbackCostModifier;

        public LevelEditorCarryCost(CarryType carryType, CostModifier fallbackCostModifier)
        {
            CarryType = carryType;
            FallbackCostModifier = fallbackCostModifier;
        }
    }

    [SerializeField] LevelEditorCarryCost[] _carryCosts = Array.Empty<LevelEditorCarryCost>();
    [Tooltip("Base cost of a Carry Item when it's not configured.")]
    [SerializeField] private CostModifier _baseCostModifier;

    /// <summary>
    /// Static, so all instances share one lookup. Every Awake in the level editor clears and
    /// refills it from that instance's entries and resets the CMS flag. Once any instance builds it
    /// from CMS data, the others skip that step.
    /// </summary>
    private static readonly Dictionary<CarryType, CostModifier> _carryCostLookup = new Dictionary<CarryType, CostModifier>();
    private static bool _costLookupBuiltFromCMSData = false;

    /// <summary>
    /// Carry count from SetCarrySpawnQuantity and modifier from SetCarryType; GetCost applies the
    /// modifier once per item.
    /// </summary>
    private int _currentQuantity;
    private CostModifier _currentCostModifier;

    private void Awake()
    {
        // Outside the level editor the lookup is not built.
        if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }

        BuildCostLookup_Fallback();
    }

    private void BuildCostLookup_Fallback()
    {
        _carryCostLookup.Clear();

        for (int i = 0; i < _carryCosts.Length; i++)
        {
            LevelEditorCarryCost carryCost = _carryCosts[i];
            AddNewCostToLookup(carryCost.CarryType, carryCost.FallbackCostModifier);
        }
        
        _costLookupBuiltFromCMSData = false;
    }

    #region CMS Cost Integration

    /// <summary>
    /// Rebuilds the lookup only when the CMS schema has at least one cost. Keys that are found give
    /// a Delta modifier with the additional cost; the rest keep their serialized fallback. With no
    /// costs the lookup is left as it is and the flag stays false, so the next SetCarryType tries
    /// again.
    /// </summary>
    private void BuildCostLookup_CMS(ScriptableObjects.PlaceableObjectCostHandler costHandler)
    {
        FG.Common.CMS.CMSFraggleBudgetSchema budgetSchema = costHandler.CMSData;
        if (budgetSchema.IsNotNull() && budgetSchema.Costs.IsNotNull() && budgetSchema.Costs.Length > 0)
        {
            _carryCostLookup.Clear();

            for (int i = 0; i < _carryCosts.Length; i++)
            {
                LevelEditorCarryCost carryCost = _carryCosts[i];
                if (costHandler.TryGetAdditionalCostByKey(carryCost.CMSKey, out int additionalCost))
                {
                    AddNewCostToLookup(carryCost.CarryType, new CostModifier(CostModifier.ModifierType.Delta, additionalCost));
                }
                else
                {
                    AddNewCostToLookup(carryCost.CarryType, carryCost.FallbackCostModifier);
                }
            }

            _costLookupBuiltFromCMSData = true;
        }
    }

    #endregion CMS Cost Integration

    /// <summary>
    /// CarryType.None overwrites this instance's base modifier instead of entering the lookup. Any
    /// other type repeated within one build makes Dictionary.Add throw an ArgumentException.
    /// </summary>
    private void AddNewCostToLookup(CarryType carryType, CostModifier costModifier)
    {
        if (carryType == CarryType.None)
        {
            _baseCostModifier = costModifier;
        }
        else
        {
            _carryCostLookup.Add(carryType, costModifier);
        }
    }

    /// <summary>
    /// Starts from BaseCost and applies the current modifier once per carried item, each time to
    /// the previous result. With a quantity of zero or no carry type set yet, BaseCost is returned
    /// unchanged.
    /// </summary>
    public override int GetCost(bool nextCost = false)
    {
        int workingCost = BaseCost;

        if (_currentCostModifier.IsNotNull())
        {
            for (int i = 0; i < _currentQuantity; i++)
            {
                workingCost = _currentCostModifier.ApplyCostModifier(workingCost);
            }
        }
        
        return workingCost;
    }

    /// <summary>
    /// Types missing from the lookup, None included, fall back to the base modifier.
    /// </summary>
    private CostModifier GetCostModifierForType(CarryType carryType)
    {
        if (_carryCostLookup.TryGetValue(carryType, out CostModifier outCostModifier))
        {
            return outCostModifier;
        }

        return _baseCostModifier;
    }

    #region IParameterCarryQuantityResponder

    public void SetCarrySpawnQuantity(int carryNumber)
    {
        // Stores the count even outside the level editor; UpdateCost then re-registers the cost
        // only inside it.
        _currentQuantity = carryNumber;

        UpdateCost();
    }

    #endregion IParameterCarryQuantityResponder

    #region IParameterCarryTypeResponder

    public void SetCarryType(UnityEngine.GameObject carryObject, CarryType carryType)
    {
        if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
        {
            return;
        }

        // The CMS lookup is attempted lazily here, on the first carry type change, using the
        // placeable's cost handler.
        if (!_costLookupBuiltFromCMSData)
        {
            ScriptableObjects.PlaceableObjectCostHandler costHandler = placeable.GetCostHandler(true);
            if (costHandler.IsNotNull())
            {
                BuildCostLookup_CMS(costHandler);
            }
        }

        _currentCostModifier = GetCostModifierForType(carryType);

        UpdateCost();
    }

    private void UpdateCost()
    {
        // Re-registers the placeable's build cost with the editor's cost manager; skipped outside
        // the level editor or when no manager instance exists.
        if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor && LevelEditorManager.Instance.IsNotNull())
        {
            LevelEditorManager.Instance.CostManager.RegisterBuildCost(placeable);
        }
    }

    #endregion IParameterCarryTypeResponder
}
