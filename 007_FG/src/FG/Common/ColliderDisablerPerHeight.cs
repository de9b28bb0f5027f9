using System;
using System.Collections.Generic;
using Events;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// The ColliderDisablerPerHeight can be used to set a height level at which a group of given colliders will be enabled or disabled
    /// (e.g. P14 world_1_boss_game_show_minimaze_ladder has ~100 tubes that are disabled below a certain height, based on currently assigned player level)
    /// </summary>
    public class ColliderDisablerPerHeight : FGBehaviour
    {
        public enum ComponentDisablerPerHeightCondition
        {
            Under,
            Above
        }

        [SerializeField]
        private List<Collider> _colliders = new List<Collider>();

        [SerializeField]
        private ComponentDisablerPerHeightCondition _condition;

        [SerializeField]
        private float _height;

        /// <summary>
        /// Picked once in OnEnable, so changing the condition with SetCondition only takes effect
        /// after the next enable.
        /// </summary>
        private Func<bool> ShouldBeEnabledExpression;

        /// <summary>
        /// Starts true on the assumption that colliders begin enabled; if they start disabled while
        /// this is true, they stay disabled until the expected state changes.
        /// </summary>
        private bool _currentlyEnabled = true;

        private void OnEnable()
        {
            // Define the expression method which dictates if the colliders are meant to be Enabled or not
            // This method will be read and assigned here instead of being read at the value-check step
            // because we are only reading 1 condition type per prefab, and not all condition types every frame

            switch (_condition)
            {
                case ComponentDisablerPerHeightCondition.Under:
                    // "Under" disables below the height, so colliders are enabled while strictly
                    // above it; at exactly the height they are disabled.
                    ShouldBeEnabledExpression = IsAboveThreshold;
                    break;
                case ComponentDisablerPerHeightCondition.Above:
                    // "Above" mirrors this: enabled only while strictly below the height.
                    ShouldBeEnabledExpression = IsBelowThreshold;
                    break;
            }

            // Registration with the scheduler is what drives CheckIfShouldEnable each frame;
            // without it nothing toggles.
            Broadcaster
                .Instance
                .RaiseEvent(new ColliderDisablerPerHeightSchedular.ColliderDisablerPerHeightRegistration(this));
        }

        private void OnDisable()
        {
            Broadcaster
                .Instance
                .RaiseEvent(new ColliderDisablerPerHeightSchedular.ColliderDisablerPerHeightDeregistration(this));
        }

        /// <summary>
        ///     This method is meant to be check for each instance every frame. It checks the state defined in
        ///     ShouldBeEnabledExpression and toggles it's components if needed.
        /// </summary>
        public void CheckIfShouldEnable()
        {
            // Assumes OnEnable has assigned the expression; calling this before that throws.
            bool shouldBeEnabled = ShouldBeEnabledExpression();

            // If our current state already matches the expected state, we skip doing anything to save performance
            if (shouldBeEnabled == _currentlyEnabled) return;

            // Set the state accordingly to the local calculator method
            foreach (Collider col in _colliders) {
                // Colliders added after the last toggle keep their own state until the expected
                // state changes again.
                col.enabled = shouldBeEnabled;
            }
            
            _currentlyEnabled = shouldBeEnabled;
        }


        /// <summary>
        ///     Method for the "Under" component disabler state. This method should tell the Schedular if the condition
        ///     requirement has been met
        /// </summary>
        private bool IsAboveThreshold()
        {
            return CachedTransform.position.y > _height;
        }

        /// <summary>
        ///     Method for the "Above" component disabler state. This method should tell the Schedular if the condition
        ///     requirement has been met
        /// </summary>
        private bool IsBelowThreshold()
        {
            return CachedTransform.position.y < _height;
        }


        public void AddColliders(Collider[] colliders)
        {
            _colliders.AddRange(colliders);
        }

        public void SetHeight(float height)
        {
            _height = height;
        }

        public void SetCondition(ComponentDisablerPerHeightCondition condition)
        {
            _condition = condition;
        }
    }
}
