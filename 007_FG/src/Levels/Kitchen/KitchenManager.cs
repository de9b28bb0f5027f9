/*
 * Runs the kitchen order board. It maps each food asset to a preparation table and shows a window
 * of shuffled recipes, with per-ingredient ticks, on the jumbotrons. Burger visuals preview which
 * recipes the prepared food can satisfy, and they are recomputed whenever a table's content
 * changes. On the server, CheckForCompletedRecipes consumes the food of completed recipes and
 * awards points. Remote calls then make every peer play the completion effects and rotate finished
 * recipes to the back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Network;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Kitchen
{
    /// <summary>
    /// Inspector pairing of a food asset, the table that expects it, and the food type whose count
    /// slot that table feeds.
    /// </summary>
    [Serializable]
    public class PreparationTablePairings
    {
        [SerializeField] public KitchenFoodSO Food;
        [SerializeField] public COMMON_PreparationTableUnit PreparationTable;
        [SerializeField] public KitchenFoodType FoodType;

        public void UpdatePreparationTableUnit()
        {
            PreparationTable.SetExpectedFood(Food, FoodType);
        }
    }

    public class KitchenManager : RMIBehaviour
    {
        [SerializeField] private PreparationTablePairings[] _preparationTablePairings;
        [SerializeField] private List<KitchenRecipeSO> _recipes;
        [SerializeField] private KitchenJumbotronViewModel[] _jumbotrons;
        [SerializeField] private ParticleSystem[] _completedOrderVFXs;
        [SerializeField] private COMMON_Button _processOrderButton;
        [SerializeField] private KitchenFoodVisualisation[] _kitchenFoodVisualisations;
        /// <summary>
        /// When this is off, only the first burger visual is shown and a check completes at most
        /// the highest-scoring recipe. When it is on, all visuals are active and several recipes
        /// can complete together.
        /// </summary>
        [SerializeField]
        [Tooltip("Enable this to permit for multiple checks of recipes. E.g. multiple orders fulfilled at same time with correct amount of ingredients for all.")]
        private bool _checkForMultipleRecipeCompletions = false;
        [SerializeField] private int _jumbotronRecipeDisplayCount = 3;
        [SerializeField] private float _visualisationDelayDuration = 2f;
        /// <summary>
        /// Keyed by food asset. Recipe ingredients are looked up here, so every ingredient needs a
        /// pairing or the lookup throws KeyNotFoundException.
        /// </summary>
        private Dictionary<KitchenFoodSO, COMMON_PreparationTableUnit> _kitchenDictionary =
            new Dictionary<KitchenFoodSO, COMMON_PreparationTableUnit>();
        private List<KitchenRecipeSO> _shuffledRecipes = new List<KitchenRecipeSO>();
        private List<KitchenRecipeSO> _completedRecipesToProcess = new List<KitchenRecipeSO>();
        private List<KitchenRecipeSO> _displayedRecipes = new List<KitchenRecipeSO>();
        private List<bool[]> _displayedCheckMarks = new List<bool[]>();
        private List<KitchenRecipeWithCheckMarks> _displayedRecipesWithCheckMarks = new List<KitchenRecipeWithCheckMarks>();
        private const int InvalidRecipeIndex = -1;
        private const int MaxRecipeIngredientsCount = 4;
        private int _prepareNextRecipeIndex = InvalidRecipeIndex;
        private int _triggerRecipeCompletionVisualsIndex = InvalidRecipeIndex;
        /// <summary>
        /// Prepared expected food per food type, indexed by the type cast to int. Every food type
        /// must therefore cast to a value below MaxRecipeIngredientsCount.
        /// </summary>
        private int[] _foodPrepCount = new int[MaxRecipeIngredientsCount];
        /// <summary>
        /// Set on every peer while the completion visuals play. Table changes still update the
        /// counts but skip the recompute until the delayed routine runs it.
        /// </summary>
        private bool _isDelayingVisualisationUpdate = false;

        protected override void RegisterRemoteMethods()
        {
            _prepareNextRecipeIndex =
                RegisterRemoteMethod(nameof(PrepareNextRecipe), typeof(Action<int>));
            _triggerRecipeCompletionVisualsIndex =
                RegisterRemoteMethod(nameof(TriggerRecipeCompletionVisuals), typeof(Action));
        }

        protected override void Awake()
        {
            base.Awake();
            foreach (PreparationTablePairings pair in _preparationTablePairings)
            {
                // This runs before the subscription below, so the table's initial content event
                // does not reach this manager.
                pair.UpdatePreparationTableUnit();
                // The lambda captures each pair, so the handler knows which food type's count to
                // update.
                pair.PreparationTable.OnContentChangedEvt += () =>
                {
                    PreparationTableContentChanged(pair);
                };
                _kitchenDictionary.Add(pair.Food, pair.PreparationTable);
            }

            for (int i = 0; i < _kitchenFoodVisualisations.Length; i++)
            {
                // Without multiple completions, the later entries are hidden and not initialised
                // here.
                if (_checkForMultipleRecipeCompletions == false && i != 0)
                {
                    _kitchenFoodVisualisations[i].gameObject.SetActive(false);
                }
                else
                {
                    _kitchenFoodVisualisations[i].gameObject.SetActive(true);
                    _kitchenFoodVisualisations[i].InitialiseFoodVisuals();
                }
            }
        }

        private void SetUpDisplayedCheckMarksArray()
        {
            _displayedCheckMarks = new List<bool[]>();
            for (int i = 0; i < _jumbotronRecipeDisplayCount; i++)
            {
                _displayedCheckMarks.Add(new bool[MaxRecipeIngredientsCount]);
            }
        }

        public void SetShuffledRecipes(List<KitchenRecipeSO> recipes)
        {
            _shuffledRecipes = recipes;
            UpdateDisplayedRecipesToJumbotron();
        }

        private void UpdateDisplayedRecipesToJumbotron()
        {
            // Example: with 5 shuffled recipes and a display count of 3, the first three are
            // shown; with 2 recipes, both are shown. Ticks reset whenever the window is rebuilt.
            _displayedRecipes = _shuffledRecipes.GetRange(0, Mathf.Min(_shuffledRecipes.Count, _jumbotronRecipeDisplayCount));
            SetUpDisplayedCheckMarksArray();
            SetJumbotronData();
        }

        private void SetJumbotronData()
        {
            UpdateDisplayedRecipeCheckMarks();
            foreach (KitchenJumbotronViewModel vm in _jumbotrons)
            {
                vm.SetData(_displayedRecipesWithCheckMarks);
            }
        }

        private void UpdateDisplayedRecipeCheckMarks()
        {
            // Builds a fresh list and fresh entries each time, but the tick arrays are the same
            // instances held in _displayedCheckMarks.
            _displayedRecipesWithCheckMarks = new List<KitchenRecipeWithCheckMarks>();
            for (int i = 0; i < _displayedRecipes.Count; i++)
            {
                KitchenRecipeWithCheckMarks entry = new KitchenRecipeWithCheckMarks();
                entry.Recipe = _displayedRecipes[i];
                _displayedRecipesWithCheckMarks.Add(entry);
            }

            for (int i = 0; i < _displayedCheckMarks.Count && i < _displayedRecipesWithCheckMarks.Count; i++)
            {
                // Loops over the shorter of the tick list and the displayed recipes.
                _displayedRecipesWithCheckMarks[i].CheckMarks = _displayedCheckMarks[i];
            }
        }

        /// <summary>
        /// Server only. In single mode the highest-scoring completed recipe is processed. The
        /// placeholder starts at score 0, so a recipe must score above 0 to be picked. In multiple
        /// mode, two or more completions take the count-checked path, while exactly one falls
        /// through to the single path. The food left on every table is thrown afterward in all
        /// cases.
        /// </summary>
        public void CheckForCompletedRecipes()
        {
            if (GameState.IsGameServer)
            {
                _completedRecipesToProcess.Clear();
                KitchenRecipeSO recipeToProcess = ScriptableObject.CreateInstance<KitchenRecipeSO>();
                recipeToProcess.Score = 0;

                foreach (KitchenRecipeSO r in _displayedRecipes)
                {
                    // This only checks that each ingredient's table holds at least one expected
                    // unit. Quantities are counted only in the multiple-completion path.
                    if (IsRecipeCompleted(r))
                    {
                        if (_checkForMultipleRecipeCompletions)
                        {
                            _completedRecipesToProcess.Add(r);
                        }

                        // Strictly greater, so among equal scores the earliest displayed recipe is
                        // kept.
                        if (r.Score > recipeToProcess.Score)
                        {
                            recipeToProcess = r;
                        }
                    }
                }

                if (_checkForMultipleRecipeCompletions && _completedRecipesToProcess.Count > 1)
                {
                    CheckAndProcessMultipleCompletedRecipes();

                }
                else if (recipeToProcess.Score > 0)
                {
                    ServerTriggerRecipeCompletionVisuals();
                    ProcessOrderForRecipe(recipeToProcess);
                    SendPrepareNextRecipeEvent(recipeToProcess);
                }
                ThrowPrepTableUnitFood();
            }
        }

        private void ThrowPrepTableUnitFood()
        {
            foreach (COMMON_PreparationTableUnit unit in _kitchenDictionary.Values)
            {
                unit.ThrowFood();
            }
        }

        private bool IsRecipeCompleted(KitchenRecipeSO recipe)
        {
            foreach (KitchenFoodSO food in recipe.Ingredients)
            {
                if (_kitchenDictionary[food].HasExpectedFood == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each ingredient makes its table consume one processed unit. Points go to the network
        /// object of the process button's LastTriggeringFGCC.
        /// </summary>
        private void ProcessOrderForRecipe(KitchenRecipeSO recipe)
        {
            foreach (KitchenFoodSO food in recipe.Ingredients)
            {
                _kitchenDictionary[food].ProcessOrder();
            }

            GameStateServerActioner.AwardPoints(_processOrderButton.LastTriggeringFGCC.NetObject, recipe.Score);
        }

        /// <summary>
        /// Sends the recipe's position in _shuffledRecipes rather than the asset itself. Every peer
        /// must hold the same order for the index to name the same recipe.
        /// </summary>
        private void SendPrepareNextRecipeEvent(KitchenRecipeSO recipe)
        {
            InvokeMethodEverywhere(_prepareNextRecipeIndex, _shuffledRecipes.IndexOf(recipe));
        }

        /// <summary>
        /// Moves the finished recipe to the end and refreshes the window. Example: shuffled [A, B,
        /// C, D] with 3 shown; finishing B (index 1) gives [A, C, D, B], so A, C and D are shown.
        /// </summary>
        private void PrepareNextRecipe(int index)
        {
            KitchenRecipeSO completedRecipe = _shuffledRecipes[index];
            _shuffledRecipes.RemoveAt(index);
            _shuffledRecipes.Add(completedRecipe);
            UpdateDisplayedRecipesToJumbotron();
        }

        /// <summary>
        /// Greedy fill by score. Recipes are sorted from highest score, the per-type counts are
        /// loaded from the tables, and each recipe is accepted only if enough food remains for all
        /// its ingredients. Example: with 2 meat and 1 cheese, A (score 5) and B (score 3) each
        /// need meat and cheese. A leaves 1 meat and 0 cheese, so B fails on cheese.
        /// </summary>
        private void CheckAndProcessMultipleCompletedRecipes()
        {
            _completedRecipesToProcess.Sort((a, b) => b.Score.CompareTo(a.Score));
            List<KitchenRecipeSO> actualCompletedRecipes = new List<KitchenRecipeSO>();
            foreach (var unit in _kitchenDictionary.Values)
            {
                _foodPrepCount[(int)unit.ExpectedFoodType] = unit.ExpectedFoodCount;
            }
            for (int i = 0; i < _completedRecipesToProcess.Count; i++)
            {
                bool hasEnoughFoodForRecipe = true;
                // Works on a copy, so a recipe that fails partway through leaves the counts
                // untouched.
                int[] tempFoodPrepCount = (int[])_foodPrepCount.Clone();

                for (int j = 0; j < _completedRecipesToProcess[i].Ingredients.Length; j++)
                {
                    int foodTypeIndex = (int)_completedRecipesToProcess[i].Ingredients[j].FoodType;
                    hasEnoughFoodForRecipe = HasEnoughFoodForRecipe(ref tempFoodPrepCount[foodTypeIndex]);
                    if (!hasEnoughFoodForRecipe)
                    {
                        break;
                    }
                }

                if (hasEnoughFoodForRecipe)
                {
                    actualCompletedRecipes.Add(_completedRecipesToProcess[i]);
                    // The accepted copy replaces the field, so _foodPrepCount holds the remaining
                    // counts after this method.
                    _foodPrepCount = tempFoodPrepCount;
                }
            }

            ServerTriggerRecipeCompletionVisuals();
            for (int x = 0; x < actualCompletedRecipes.Count; x++)
            {
                ProcessOrderForRecipe(actualCompletedRecipes[x]);
                SendPrepareNextRecipeEvent(actualCompletedRecipes[x]);
            }  

            _completedRecipesToProcess.Clear();
        }

        /// <summary>
        /// Takes one from the count by reference when any remain. At zero it returns false and
        /// leaves the count at zero.
        /// </summary>
        private bool HasEnoughFoodForRecipe(ref int foodCount)
        {
            if (foodCount > 0)
            {
                foodCount--;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The count for this table's type stays current even during the completion delay, so the
        /// delayed recompute uses the latest value.
        /// </summary>
        private void PreparationTableContentChanged(PreparationTablePairings pair)
        {
            _foodPrepCount[(int)pair.FoodType] = pair.PreparationTable.ExpectedFoodCount;
            if (!_isDelayingVisualisationUpdate)
            {
                CheckFoodInPrepUnitAgainstDisplayedRecipes();
            }           
        }

        /// <summary>
        /// Pairs each recipe with its display slot, then orders the pairs by score from high to
        /// low. The slot key is what indexes the visuals and tick arrays afterward.
        /// </summary>
        private List<KeyValuePair<int, KitchenRecipeSO>> GetOrderedRecipePairings(List<KitchenRecipeSO> recipes)
        {
            List<KeyValuePair<int, KitchenRecipeSO>> temp = new List<KeyValuePair<int, KitchenRecipeSO>>();
            for (int i = 0; i < recipes.Count; i++)
            {
                temp.Add(new KeyValuePair<int, KitchenRecipeSO>(i, recipes[i]));
            }
            temp.Sort((a, b) => b.Value.Score.CompareTo(a.Value.Score));
            return temp;
        }

        /// <summary>
        /// Recomputes the ticks and burger visuals from a copy of the counts, serving
        /// higher-scoring recipes first. Fully covered recipes are handled and removed first. Each
        /// remaining recipe then gets a tick and a topping for every ingredient that still has
        /// food. Needs at least as many burger visuals as displayed recipes, since slot indices
        /// address them even when hidden.
        /// </summary>
        private void CheckFoodInPrepUnitAgainstDisplayedRecipes()
        {
            // Clears all ticks and sizes each array to its recipe's ingredient count before the
            // ticks are set below.
            UpdateDisplayMarkArrayToIngredientLengths();
            List<KeyValuePair<int, KitchenRecipeSO>> recipesToCheck = new List<KeyValuePair<int, KitchenRecipeSO>>();
            recipesToCheck = GetOrderedRecipePairings(_displayedRecipes);
            int[] tempFoodPrepCount = (int[])_foodPrepCount.Clone();
            ProcessIngredientsForCompletedRecipes(ref recipesToCheck, ref tempFoodPrepCount);

            for (int i = 0; i < recipesToCheck.Count; i++)
            {
                bool hasEnoughFoodForRecipe;
                int[] recipeFoodCount = (int[])tempFoodPrepCount.Clone();
                for (int j = 0; j < recipesToCheck[i].Value.Ingredients.Length; j++)
                {
                    int currentFoodIndex = (int)recipesToCheck[i].Value.Ingredients[j].FoodType;
                    // The slot is reloaded from the running totals before each check, so within
                    // one recipe a repeated food type is tested against the same total.
                    recipeFoodCount[currentFoodIndex] = tempFoodPrepCount[currentFoodIndex];
                    hasEnoughFoodForRecipe = HasEnoughFoodForRecipe(ref recipeFoodCount[currentFoodIndex]);
                    UpdateFoodVisualisation(recipesToCheck[i].Key,
                        recipesToCheck[i].Value.Ingredients[j].FoodType, hasEnoughFoodForRecipe);
                    UpdateIngredientRecipeVisualisation(recipesToCheck[i].Key, j,
                        recipesToCheck[i].Value.Ingredients.Length, hasEnoughFoodForRecipe);
                }
                // Partial recipes still consume what they ticked. Example: with 1 meat, and A
                // (score 5) and B (score 3) both partial and both needing meat, A gets the meat
                // tick and B does not.
                tempFoodPrepCount = recipeFoodCount;
            }

            SetJumbotronData();
            if (_isDelayingVisualisationUpdate)
            {
                _isDelayingVisualisationUpdate = false;
            }
        }

        /// <summary>
        /// First pass, in score order: every ingredient is checked against a copy of the counts. If
        /// all are covered, the complete flag is shown, all toppings are added, every ingredient is
        /// ticked and the reduced counts are kept; otherwise the flag is hidden and the counts are
        /// left as they were. Covered recipes are then dropped so the second pass skips them.
        /// </summary>
        private void ProcessIngredientsForCompletedRecipes(ref List<KeyValuePair<int, KitchenRecipeSO>> recipesToCheck,
            ref int[] tempFoodPrepCount)
        {
            List<KeyValuePair<int, KitchenRecipeSO>> recipesToRemove = new List<KeyValuePair<int, KitchenRecipeSO>>();
            for (int i = 0; i < recipesToCheck.Count; i++)
            {
                int[] recipeFoodCount = (int[])tempFoodPrepCount.Clone();
                bool hasEnoughFoodForRecipe = true;
                for (int j = 0; j < recipesToCheck[i].Value.Ingredients.Length; j++)
                {
                    int currentFoodIndex = (int)recipesToCheck[i].Value.Ingredients[j].FoodType;
                    hasEnoughFoodForRecipe &= HasEnoughFoodForRecipe(ref recipeFoodCount[currentFoodIndex]);
                }

                UpdateCompletePattyFlag(recipesToCheck[i].Key, hasEnoughFoodForRecipe);
                if (hasEnoughFoodForRecipe)
                {
                    for (int j = 0; j < recipesToCheck[i].Value.Ingredients.Length; j++)
                    {
                        UpdateFoodVisualisation(recipesToCheck[i].Key,
                            recipesToCheck[i].Value.Ingredients[j].FoodType, true);
                    }

                    UpdateCompleteRecipeVisualisation(recipesToCheck[i].Key,
                        recipesToCheck[i].Value.Ingredients.Length);
                    tempFoodPrepCount = recipeFoodCount;
                    recipesToRemove.Add(recipesToCheck[i]);
                }
            }

            for (int j = 0; j < recipesToRemove.Count; j++)
            {
                recipesToCheck.Remove(recipesToRemove[j]);
            }
        }

        private void UpdateCompletePattyFlag(int pattyIndex, bool showFlag)
        {
            _kitchenFoodVisualisations[pattyIndex].ShouldDisplayFlag(showFlag);
        }

        private void UpdateFoodVisualisation(int index, KitchenFoodType foodType, bool hasTopping)
        {
            if (hasTopping)
            {
                _kitchenFoodVisualisations[index].AddTopping(foodType);
            }
            else
            {
                _kitchenFoodVisualisations[index].RemoveTopping(foodType);
            }
        }

        private void UpdateCompleteRecipeVisualisation(int recipeIndex, int ingredientLength)
        {
            if (_displayedCheckMarks[recipeIndex].Length != ingredientLength)
            {
                _displayedCheckMarks[recipeIndex] = new bool[ingredientLength];
            }
            
            for (int k = 0; k < _displayedCheckMarks[recipeIndex].Length; k++)
            {
                _displayedCheckMarks[recipeIndex][k] = true;
            }
        }

        /// <summary>
        /// Sets one ingredient's tick. If the slot's array length differs from the recipe's, the
        /// array is resized first, which clears any earlier ticks in that slot.
        /// </summary>
        private void UpdateIngredientRecipeVisualisation(int recipeIndex, int ingredientIndex, int ingredientLength,
            bool displayCheckMark)
        {
            if (_displayedCheckMarks[recipeIndex].Length != ingredientLength)
            {
                _displayedCheckMarks[recipeIndex] = new bool[ingredientLength];
            }
            
            _displayedCheckMarks[recipeIndex][ingredientIndex] = displayCheckMark;
        }

        private void ServerTriggerRecipeCompletionVisuals()
        {
            InvokeMethodEverywhere(_triggerRecipeCompletionVisualsIndex);
        }

        /// <summary>
        /// Sets the delay flag and plays the particle effects at once. After
        /// _visualisationDelayDuration seconds the routine resets every burger visual and
        /// recomputes, which clears the flag.
        /// </summary>
        private void TriggerRecipeCompletionVisuals()
        {
            _isDelayingVisualisationUpdate = true;
            StartCoroutine(RecipeCompletionRoutine());
            TriggerCompletedOrderVFX();
        }

        private IEnumerator RecipeCompletionRoutine()
        {
            yield return CoroutineUtils.WaitForSeconds.Get(_visualisationDelayDuration);
            for (int i = 0; i < _kitchenFoodVisualisations.Length; i++)
            {
                _kitchenFoodVisualisations[i].InitialiseFoodVisuals();
            }
            CheckFoodInPrepUnitAgainstDisplayedRecipes();
        }

        private void TriggerCompletedOrderVFX()
        {
            foreach (ParticleSystem vfx in _completedOrderVFXs)
            {
                vfx.Play();
            }
        }

        private void UpdateDisplayMarkArrayToIngredientLengths()
        {
            for (int i = 0; i < _displayedCheckMarks.Count && i < _displayedRecipes.Count; i++)
            {
                _displayedCheckMarks[i] = new bool[_displayedRecipes[i].Ingredients.Length];
            }
        }
    }
}
