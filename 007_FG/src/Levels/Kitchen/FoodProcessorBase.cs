/*
 * Base for kitchen stations that track the food units inside a trigger volume. Collider events add
 * units to _foodToProcess and remove them. A unit that is disabled while inside is dropped through
 * its OnDisableEvent. Every change runs the virtual OnContentChanged, which by default raises
 * OnContentChangedEvt; ThrowFood launches the held units on the server.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

namespace Levels.Kitchen
{
    public class FoodProcessorBase : FGBehaviour
    {
        [SerializeField] private ColliderEvents _colliderEvents;
        [SerializeField] private Vector3 _throwForce;
        protected List<COMMON_FoodUnit> _foodToProcess = new List<COMMON_FoodUnit>();
        public Action OnContentChangedEvt;

        public int FoodToProcessCount => _foodToProcess.Count;

        private void Awake()
        {
            // Subscribed here and removed again in OnDestroy, so the handlers are bound for the
            // component's lifetime.
            _colliderEvents.OnTriggerEnterAction += OnBasketTriggerEnter;
            _colliderEvents.OnTriggerExitAction += OnBasketTriggerExit;
        }

        private void OnDestroy()
        {
            _colliderEvents.OnTriggerEnterAction -= OnBasketTriggerEnter;
            _colliderEvents.OnTriggerExitAction -= OnBasketTriggerExit;
        }

        private void OnBasketTriggerEnter(Collider other)
        {
            if (COMMON_FoodUnit.IsValid(other, out COMMON_FoodUnit foodUnit))
            {
                _foodToProcess.Add(foodUnit);
                // Lets a unit that is disabled while inside be removed and reported as a content
                // change.
                foodUnit.OnDisableEvent += HandleFoodOnDisableEvent;

                OnContentChanged();
            }
        }

        private void OnBasketTriggerExit(Collider other)
        {
            if (COMMON_FoodUnit.IsValid(other, out COMMON_FoodUnit foodUnit))
            {
                _foodToProcess.Remove(foodUnit);
                foodUnit.OnDisableEvent -= HandleFoodOnDisableEvent;
                OnContentChanged();
            }
        }

        private void HandleFoodOnDisableEvent(COMMON_FoodUnit food)
        {
            _foodToProcess.Remove(food);
            OnContentChanged();
        }

        protected virtual void OnContentChanged()
        {
            RaiseOnContentChangedEvent();
        }

        protected void RaiseOnContentChangedEvent()
        {
            OnContentChangedEvt?.Invoke();
        }


        /// <summary>
        /// Returns the first unit that is both processed and uses the given food asset, compared by
        /// reference. foodUnit is null when no unit matches.
        /// </summary>
        public bool HasTypeOfFood(KitchenFoodSO food, out COMMON_FoodUnit foodUnit)
        {
            foreach (COMMON_FoodUnit unit in _foodToProcess)
            {
                if (unit.Data == food && unit.IsProcessed)
                {
                    foodUnit = unit;
                    return true;
                }
            }

            foodUnit = null;
            return false;
        }

        public void ThrowFood()
        {
            // Server only. Each held unit gets _throwForce as an instant velocity change, and the
            // list is not cleared here.
            if (GameState.IsGameServer)
            {
                foreach (COMMON_FoodUnit unit in _foodToProcess)
                {
                    unit.Rigidbody.AddForceMT(_throwForce, ForceMode.VelocityChange);
                }
            }
        }
    }
}
