/*
 * Describes one kitchen food item: which processing stations apply to it, its icon and its food
 * type.
 */
using Levels.Kitchen;
using UnityEngine;

[CreateAssetMenu(fileName = "KitchenFoodSO", menuName = "Scriptable Objects/Levels/Kitchen/Food")]
public class KitchenFoodSO : ScriptableObject
{
    /// <summary>
    /// Flags, so one food can need both stations: Cooker | Cutter gives 3.
    /// </summary>
    [System.Flags]
    public enum FoodProcessingTypes
    {
        Cooker = 1 << 0,
        Cutter = 1 << 1,
    }
    public FoodProcessingTypes ProcessingType;
    public Sprite Icon;
    public KitchenFoodType FoodType;
}
