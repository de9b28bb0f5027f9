/*
 * Invokes the component on the button-down of the primary action or any extra action. The first
 * poll after enabling is skipped, so the press that enabled the object does not also click it.
 */
using UnityEngine;
#pragma warning disable

namespace UI
{
    public class OnInputKeyDownClickGeneric<T> : OnInputKeyActionGeneric<T> where T : Component
    {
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

            if (_menuPlayer != null)
            {
                if (_menuPlayer.GetButtonDown(_rewiredAction))
                {
                    InvokeComponent();
                }

                // Each extra action is checked on its own, so two matching actions pressed in the
                // same frame invoke the component twice.
                for (int i=0; i<_rewiredActions.Length; ++i)
                {
                    if (_menuPlayer.GetButtonDown(_rewiredActions[i]))
                    {
                        InvokeComponent();
                    }
                }
            }
        }
    }
}
