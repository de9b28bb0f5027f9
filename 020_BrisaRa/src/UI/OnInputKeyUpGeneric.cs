/*
 * Invokes the component when a watched action is released, but ignores the release of a button
 * that was already held when this component enabled. One frame after OnEnable, Initialise maps the
 * element ids of enabled joystick maps to the watched actions. It then records the actions of the
 * active controller's buttons held at that moment in _potentialTriggeredActions. InFocusUpdate
 * swallows the first release of each recorded action and invokes the component on later ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
#pragma warning disable

namespace UI
{
    public class OnInputKeyUpGeneric<T> : OnInputKeyActionGeneric<T> where T : Component
    {
        /// <summary>
        /// Entries persist across enables and are removed only when their release is swallowed.
        /// </summary>
        protected HashSet<int> _potentialTriggeredActions = new HashSet<int>();
            
        protected override void OnEnable()
        {
            base.OnEnable();

            // we want to detect potential triggered actions (i.e. any action mapped to the same button
            // that the _rewiredAction (key up) input is mapped to - detection is not reliable until Start,
            // so wait until next frame before initialising
            StartCoroutine(Initialise());
        }

        public override void InFocusUpdate()
        {
            if (_enabledThisFrame)
            {
                _enabledThisFrame = false;
                return;
            }

            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            InvokeIfActionWasNotLocked(_rewiredAction);

            for (int i = 0; i < _rewiredActions.Length; ++i)
            {
                InvokeIfActionWasNotLocked(_rewiredActions[i]);
            }
        }

        private IEnumerator Initialise()
        {
            yield return null;

            // Without a Rewired player nothing is recorded, and releases are never invoked either.
            if (_menuPlayer == null)
            {
                yield break;
            }

            BuildTriggerElementToActionsMap(out var elementToActions, out var triggerElements);
            DetectPotentialTriggeredActions(triggerElements, elementToActions);
        }

        private void BuildTriggerElementToActionsMap(
            out Dictionary<int, HashSet<int>> elementToActions,
            out HashSet<int> triggerElements)
        {
            triggerElements = new HashSet<int>();
            elementToActions = new Dictionary<int, HashSet<int>>();
            foreach (var joystick in _menuPlayer.controllers.Joysticks)
            {
                foreach (var controllerMap in _menuPlayer.controllers.maps.GetMaps(joystick.type, joystick.id))
                {
                    if (!controllerMap.enabled)
                    {
                        continue;
                    }

                    foreach (var elementMap in controllerMap.GetElementMaps())
                    {
                        // Only element maps bound to the primary or an extra action are kept,
                        // collected from every enabled map of every joystick.
                        if (_rewiredAction == elementMap.actionId || _rewiredActions.Contains(elementMap.actionId))
                        {
                            // One element can carry several actions; for example, element 5 bound
                            // to actions A and B gives {5: {A, B}}.
                            AddActionToElement(elementMap.actionId, elementMap.elementIdentifierId, ref elementToActions);
                            triggerElements.Add(elementMap.elementIdentifierId);
                        }
                    }
                }
            }
        }

        private void AddActionToElement(
            int rewiredAction,
            int elementIdentifierId,
            ref Dictionary<int, HashSet<int>> elementToActions)
        {
            if (!elementToActions.ContainsKey(elementIdentifierId))
            {
                elementToActions[elementIdentifierId] = new HashSet<int>();
            }

            elementToActions[elementIdentifierId].Add(rewiredAction);
        }

        private void DetectPotentialTriggeredActions(
            HashSet<int> triggerElements,
            Dictionary<int, HashSet<int>> elementToActions)
        {
            // Held buttons are checked only on the active, or else the assigned, controller, while
            // the map spans all joysticks.
            Controller controller = RewiredUtility.GetActiveControllerOrAssigned(_menuPlayer);
            foreach (ControllerElementIdentifier button in controller.ButtonElementIdentifiers)
            {
                if (!triggerElements.Contains(button.id))
                {
                    continue;
                }

                Controller.Element currentValue = controller.GetElementById(button.id);
                // An element that is not a Controller.Button is not filtered by value, so all of
                // its actions are recorded.
                if (currentValue is Controller.Button && !((Controller.Button)currentValue).value)
                {
                    continue;
                }

                // The lookup is present, because every id in triggerElements was added to
                // elementToActions in the same step.
                foreach (int rewiredAction in elementToActions[button.id])
                {
                    _potentialTriggeredActions.Add(rewiredAction);
                }
            }
        }

        private bool InvokeIfActionWasNotLocked(int rewiredAction)
        {
            if (_menuPlayer != null && _menuPlayer.GetButtonUp(rewiredAction))
            {
                // For example, with A held at enable, the first release of A is swallowed and
                // removed, and the next release invokes.
                if (_potentialTriggeredActions.Contains(rewiredAction))
                {
                    _potentialTriggeredActions.Remove(rewiredAction);
                    return false;
                }
                InvokeComponent();
            }

            // Returns false only when a release was swallowed.
            return true;
        }

        [Conditional("ON_INPUT_KEY_UP_GENERIC_VERBOSE_MODE")]
        private void VerboseLog(string log)
        {
            GDbg.DebugLog(log);
        }
    }
}
