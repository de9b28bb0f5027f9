/*
 * Serializable kitchen food kinds: Cheese, Lettuce, Meat and Tomato.
 */
using System;

namespace Levels.Kitchen
{
    [Serializable]
    public enum KitchenFoodType
    {
        Cheese, Lettuce, Meat, Tomato
    }
}
