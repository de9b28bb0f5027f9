/*
 * Builds a burger visual from a fixed set of ingredient objects. Toppings are switched on or off
 * by food type. After every change the active ingredients are restacked upward from the bottom bun
 * in a fixed order: meat, cheese, lettuce, tomato, then the top bun last. A separate flag object
 * marks a completed burger.
 */
using UnityEngine;

namespace Levels.Kitchen
{
    public class KitchenFoodVisualisation : MonoBehaviour
    {
        [SerializeField] private GameObject _bottomBun;
        [SerializeField] private GameObject _completeFlagObj;
        [SerializeField] private KitchenIngredientVisualisation _meatVisuals;
        [SerializeField] private KitchenIngredientVisualisation _cheeseVisuals;
        [SerializeField] private KitchenIngredientVisualisation _lettuceVisuals;
        [SerializeField] private KitchenIngredientVisualisation _tomatoVisuals;
        [SerializeField] private KitchenIngredientVisualisation _topBunVisuals;

        /// <summary>
        /// Local y of the bottom bun, captured in Awake. Every restack starts from this value, so
        /// repeated calls don't drift.
        /// </summary>
        private float _startYPos;

        private void Awake()
        {
            _startYPos = _bottomBun.transform.localPosition.y;
        }

        /// <summary>
        /// Resets to an empty burger: the fillings and the flag are hidden, both buns are shown,
        /// and the top bun sits straight above the bottom bun.
        /// </summary>
        public void InitialiseFoodVisuals()
        {
            _cheeseVisuals.gameObject.SetActive(false);
            _lettuceVisuals.gameObject.SetActive(false);
            _meatVisuals.gameObject.SetActive(false);
            _tomatoVisuals.gameObject.SetActive(false);
            _completeFlagObj.SetActive(false);
            _bottomBun.SetActive(true);
            _topBunVisuals.gameObject.SetActive(true);
            ManageVisualToppings();
        }

        public void AddTopping(KitchenFoodType topping)
        {
            ToggleToppingAndUpdateVisuals(topping, true);
        }

        public void RemoveTopping(KitchenFoodType topping)
        {
            ToggleToppingAndUpdateVisuals(topping, false);
        }

        public void ShouldDisplayFlag(bool showFlag)
        {
            _completeFlagObj.SetActive(showFlag);
        }

        private void ToggleToppingAndUpdateVisuals(KitchenFoodType topping, bool enabled)
        {
            // Types other than these four change nothing, but the stack is still rebuilt.
            switch (topping)
            {
                case KitchenFoodType.Cheese:
                    _cheeseVisuals.gameObject.SetActive(enabled);
                    break;
                case KitchenFoodType.Lettuce:
                    _lettuceVisuals.gameObject.SetActive(enabled);
                    break;
                case KitchenFoodType.Meat:
                    _meatVisuals.gameObject.SetActive(enabled);
                    break;
                case KitchenFoodType.Tomato:
                    _tomatoVisuals.gameObject.SetActive(enabled);
                    break;
            }

            ManageVisualToppings();
        }

        /// <summary>
        /// The order of these checks fixes the stacking order, whatever order the toppings were
        /// added in; hidden ingredients take no space.
        /// </summary>
        private void ManageVisualToppings()
        {
            float yOffset = _startYPos;
            if (_meatVisuals.gameObject.activeSelf)
            {
                CalculateAndGetIngredientPosition(_meatVisuals, ref yOffset);
            }

            if (_cheeseVisuals.gameObject.activeSelf)
            {
                CalculateAndGetIngredientPosition(_cheeseVisuals, ref yOffset);
            }

            if (_lettuceVisuals.gameObject.activeSelf)
            {
                CalculateAndGetIngredientPosition(_lettuceVisuals, ref yOffset);
            }

            if (_tomatoVisuals.gameObject.activeSelf)
            {
                CalculateAndGetIngredientPosition(_tomatoVisuals, ref yOffset);
            }

            CalculateAndGetIngredientPosition(_topBunVisuals, ref yOffset);
        }

        /// <summary>
        /// Places one ingredient and advances the running height. It first adds the absolute
        /// BottomOffset to reach the placement point, then adds TopOffset for the next piece.
        /// Example: starting at 0 with meat BottomOffset -0.1 and TopOffset 0.2, the meat sits at
        /// 0.1 and the next piece starts from 0.3.
        /// </summary>
        private void CalculateAndGetIngredientPosition(KitchenIngredientVisualisation ingredientVisuals,
            ref float yOffset)
        {
            Vector3 pos = ingredientVisuals.transform.localPosition;
            yOffset += Mathf.Abs(ingredientVisuals.BottomOffset);
            pos.y = yOffset;
            ingredientVisuals.transform.localPosition = pos;
            yOffset += ingredientVisuals.TopOffset;
        }
    }
}
