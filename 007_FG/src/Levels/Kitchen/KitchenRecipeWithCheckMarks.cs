/*
 * A displayed recipe with one tick per ingredient for the jumbotron.
 */
using System;

namespace Levels.Kitchen
{
    [Serializable]
    public class KitchenRecipeWithCheckMarks
    {
        public KitchenRecipeSO Recipe;
        public bool[] CheckMarks;
    }
}
