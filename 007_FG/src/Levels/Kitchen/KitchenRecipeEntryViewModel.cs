/*
 * Holds the display data for one kitchen recipe entry. SetData copies a recipe's score and icon,
 * then pairs each ingredient with the check mark at the same index, and each setter raises change
 * notifications.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace Levels.Kitchen
{
	public class KitchenRecipeEntryViewModel : ViewModel
	{
		private int _score = 0;
		private KitchenFoodWithCheckMark[] _ingredients;
		private Sprite _sprite = null;

		public int Score
		{
			get => _score;
			set
			{
				_score = value;
				RaisePropertyChanged(nameof(Score));
				// ScoreString is derived from _score, so it is notified here too; a score of 5
				// shows as "+5".
				RaisePropertyChanged(nameof(ScoreString));
			}
		}

		public string ScoreString
		{
			get => $"+{_score}";
		}

		public KitchenFoodWithCheckMark[] Ingredients
		{
			get => _ingredients;
			set
			{
				_ingredients = value;
				RaisePropertyChanged(nameof(Ingredients));
			}
		}

		public Sprite Sprite
		{
			get => _sprite;
			set
			{
				_sprite = value;
				RaisePropertyChanged(nameof(Sprite));
			}
		}

		public override void SetData(object data)
		{
			// Data of any other type is ignored, and the current values stay.
			if (data is KitchenRecipeWithCheckMarks)
			{
				var recipeWithCheckMarks = data as KitchenRecipeWithCheckMarks;
				Score = recipeWithCheckMarks.Recipe.Score;
				Sprite = recipeWithCheckMarks.Recipe.Icon;
				SetupFoodWithCheckMarks(recipeWithCheckMarks.Recipe.Ingredients, recipeWithCheckMarks.CheckMarks);
			}
		}

		private void SetupFoodWithCheckMarks(KitchenFoodSO[] ingredients, bool[] checkMarks)
		{
			// checkMarks is read by the same index, so it needs at least as many entries as
			// ingredients.
			var foodWithCheckMarks = new KitchenFoodWithCheckMark[ingredients.Length];

			for (int i = 0; i < ingredients.Length; i++)
			{
				foodWithCheckMarks[i] = new KitchenFoodWithCheckMark();
				foodWithCheckMarks[i].Food = ingredients[i];
				foodWithCheckMarks[i].CheckMark = checkMarks[i];
			}

			// The finished array is assigned once, giving a single Ingredients notification.
			Ingredients = foodWithCheckMarks;
		}
	}
}
