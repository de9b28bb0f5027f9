/*
 * Shuffles the configured recipes with the seeded random generator and hands the result to every
 * kitchen manager. Returns a log message that lists the new order, one recipe per line.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

namespace Levels.Kitchen
{
    public class TurkeyManager : SeededRandomisable
    {
        [SerializeField] private List<KitchenRecipeSO> _recipes;
        [SerializeField] private List<KitchenManager> _kitchenManagers;

        public override string HandleRandomisation(FGRandom rand)
        {
            // This is the serialized list itself, not a copy, so the shuffle reorders _recipes and
            // every manager receives that same list instance.
            List<KitchenRecipeSO> recipeShuffle = _recipes;
            rand.Shuffle(recipeShuffle);

            foreach (KitchenManager kitchenManager in _kitchenManagers)
            {
                kitchenManager.SetShuffledRecipes(recipeShuffle);
            }
            return $"[TurkeyManager] - Shuffled available recipes with seeded random:" +
                $"\n{GetShuffledRecipeStrings(recipeShuffle)}";
        }

        private string GetShuffledRecipeStrings(List<KitchenRecipeSO> shuffledRecipes)
        {
            string recipeStrings = "";
            for (int i = 0; i < shuffledRecipes.Count; i++)
            {
                recipeStrings += shuffledRecipes[i].ToString();
                recipeStrings += "\n";
            }
            return recipeStrings;
        }
    }
}
