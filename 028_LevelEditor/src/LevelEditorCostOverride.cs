/*
 * Abstract base for cost components that sit on a LevelEditorPlaceableObject. Subclasses implement
 * GetCost and can read BaseCost from the placeable's cost handler. The nested serializable
 * CostModifier turns a value into a new one by adding or replacing an amount.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(LevelEditorPlaceableObject))]
public abstract class LevelEditorCostOverride : MonoBehaviour
{
    protected int BaseCost
    {
        get
        {
            // Finds the placeable on first use when the serialized reference is not set. Without a
            // placeable or a cost handler, the base cost is 0.
            if (Albenia.Framework.Helpers.IsNull(placeable))
            {
                placeable = GetComponent<LevelEditorPlaceableObject>();
            }
            if (placeable != null)
            {
                var handler = placeable.GetCostHandler(true);
                if (handler != null)
                {
                    return handler.BaseCost;
                }
            }

            return 0;
        }
    }

    [SerializeField]
    protected LevelEditorPlaceableObject placeable;

    public abstract int GetCost(bool nextCost = false);

    [Serializable]
    public class CostModifier
    {
        public enum ModifierType
        {
            Delta = 0,
            Replace = 1,
        }

        [SerializeField]
        private ModifierType _modifierType;
        [SerializeField]
        private int _costModifier;
        /// <summary>
        /// Not set by the constructor, so it stays 0 unless serialized data supplies it.
        /// </summary>
        [SerializeField, HideInInspector]
        private int _stockModifier;

        public CostModifier(ModifierType modifierType, int costModifier)
        {
            _modifierType = modifierType;
            _costModifier = costModifier;
        }

        public int ApplyCostModifier(int value)
        {
            return ApplyModifier(value, _costModifier);
        }

        public int ApplyStockModifier(int value)
        {
            return ApplyModifier(value, _stockModifier);
        }

        private int ApplyModifier(int value, int modifyAmount)
        {
            // Delta adds the amount and Replace swaps it in: on 10 with amount 5, Delta gives 15
            // and Replace gives 5. Any other enum value throws.
            switch (_modifierType)
            {
                case ModifierType.Delta:
                    value += modifyAmount;
                    break;
                case ModifierType.Replace:
                    value = modifyAmount;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return value;
        }
    }
}
