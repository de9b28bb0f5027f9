/*
 * Preparation table that watches for one expected food asset. It tells an indicator and its
 * listeners whether a processed unit of that asset is present, and how many processed units of the
 * expected type it holds. ProcessOrder consumes one such unit. Every path recomputes the flag and
 * the count before the content event fires.
 */
using FG.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Levels.Kitchen
{
    public class COMMON_PreparationTableUnit : FoodProcessorBase
    {
        [SerializeField] private Image _expectedFoodIcon;
        [SerializeField] private COMMON_ContentIndicator _contentIndicator;

        private KitchenFoodSO _expectedFood = null;
        private KitchenFoodType _expectedFoodType;
        private int _expectedFoodCount = 0;

        public KitchenFoodType ExpectedFoodType => _expectedFoodType;
        public int ExpectedFoodCount => _expectedFoodCount;

        public bool HasExpectedFood { get; private set; }

        /// <summary>
        /// The flag and the count are refreshed before the base call raises the event, so listeners
        /// such as the manager read current values.
        /// </summary>
        protected override void OnContentChanged()
        {
            HasExpectedFood = _expectedFood && HasTypeOfFood(_expectedFood, out _);
            _contentIndicator.SetData(HasExpectedFood);
            UpdateExpectedFoodCountFromProcessList();
            base.OnContentChanged();
        }

        public void SetExpectedFood(KitchenFoodSO kitchenFoodSO, KitchenFoodType kitchenFoodType)
        {
            _expectedFood = kitchenFoodSO;
            _expectedFoodIcon.sprite = _expectedFood?.Icon;
            _expectedFoodType = kitchenFoodType;
            OnContentChanged();
        }

        public void ProcessOrder()
        {
            // Takes the first processed unit that matches the expected asset. It is removed from
            // the list before being destroyed, so the recount below no longer includes it.
            if (HasTypeOfFood(_expectedFood, out COMMON_FoodUnit foodUnit))
            {
                _foodToProcess.Remove(foodUnit);
                foodUnit.RequestDestroy();
                HasExpectedFood = _expectedFood && HasTypeOfFood(_expectedFood, out _);
                _contentIndicator.SetData(HasExpectedFood);
                UpdateExpectedFoodCountFromProcessList();
                // Raised directly, not through OnContentChanged; the flag is recomputed above
                // before listeners are notified.
                RaiseOnContentChangedEvent();
            }
        }

        /// <summary>
        /// Counts units by food type and processed state, not by the assigned asset. The result can
        /// therefore differ from what HasExpectedFood checks.
        /// </summary>
        private void UpdateExpectedFoodCountFromProcessList()
        {
            _expectedFoodCount = 0;
            foreach (COMMON_FoodUnit foodUnit in _foodToProcess)
            {
                if (IsExpectedProcessedFoodType(foodUnit))
                {
                    _expectedFoodCount += 1;
                }
            }
        }

        private bool IsExpectedProcessedFoodType(COMMON_FoodUnit food)
        {
            return food.Data.FoodType == _expectedFoodType && food.IsProcessed;
        }
    }
}
