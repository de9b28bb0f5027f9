/*
 * View model holding the recipe entries shown on a jumbotron. SetData accepts only a list of
 * KitchenRecipeWithCheckMarks and keeps the caller's list rather than a copy. Every assignment
 * raises a change for RecipeEntries.
 */
using System.Collections.Generic;
using Rennelor.Tools.MVVM;

namespace Levels.Kitchen
{
    public class KitchenJumbotronViewModel : ViewModel
    {
        private List<KitchenRecipeWithCheckMarks> _recipes;

        public List<KitchenRecipeWithCheckMarks> RecipeEntries
        {
            get
            {
                return _recipes;
            }
            set
            {
                _recipes = value;
                RaisePropertyChanged(nameof(RecipeEntries), null, false);
            }
        }

        public override void SetData(object data)
        {
            if (data is List<KitchenRecipeWithCheckMarks> recipes)
            {
                RecipeEntries = recipes;
            }
        }
    }
}
