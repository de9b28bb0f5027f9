/*
 * Suspends game menu input while the SRDebugger panel is open. On every visibility change it shows
 * or hides the debugger screen view model. On show, it finds each enabled MenuInputHandler and
 * SwitchableViewRewiredNavigation in the scene, disables it and remembers it in a list. On hide,
 * it re-enables just those remembered components.
 */
using BrisaRa.UI;
using BrisaRa;
using UnityEngine;
using SRDebugger;
using System.Collections.Generic;

public class SRDebuggerFocusHandler : MonoBehaviour
{
    /// <summary>
    /// Each list holds only components this class disabled, so components that were already off
    /// stay off after the panel closes.
    /// </summary>
    private List<MenuInputHandler> _inputHandlers = new List<MenuInputHandler>();
    private List<SwitchableViewRewiredNavigation> _switchableViewNavs = new List<SwitchableViewRewiredNavigation>();

    private void Start()
    {
        // Register the delegate for when the SRDebugger panel is visible or hidden, so we can set appropriate focus handling and input
        if (SRDebug.Instance != null)
        {
            // Subscribes only if a debugger instance exists at Start; an instance created later
            // never reaches this handler.
            SRDebug.Instance.PanelVisibilityChanged += OnDebugPanelVisibilityChanged;
        }
    }

    private void OnDebugPanelVisibilityChanged(bool isVisible)
    {
        if (isVisible)
        {
            SRDebuggerScreenViewModel.Show();
            DisableInputComponents(_inputHandlers);
            DisableInputComponents(_switchableViewNavs);
        }
        else
        {
            SRDebuggerScreenViewModel.Hide();
            EnableInputComponents(_inputHandlers);
            EnableInputComponents(_switchableViewNavs);
        }
    }

    private void DisableInputComponents<T>(List<T> enabledInputHandlers) where T : MonoBehaviour
    {
        // Get the components of type T
        T[] inputHandles = FindObjectsOfType<T>();

        // Clear the prior enabled behaviours (just in case)
        enabledInputHandlers.Clear();

        // Disable components
        if (inputHandles != null)
        {
            foreach (T handler in inputHandles)
            {
                if (handler.enabled)
                {
                    // Records only components enabled at this moment, so hiding the panel restores
                    // the earlier state.
                    enabledInputHandlers.Add(handler);

                    handler.enabled = false;
                }
            }
        }
    }

    private void EnableInputComponents<T>(List<T> enabledInputHandlers) where T : MonoBehaviour
    {
        if (!enabledInputHandlers.IsNullOrEmpty())
        {
            foreach (T inputHandler in enabledInputHandlers)
            {
                // Unity's null check skips components destroyed while the panel was open.
                if (inputHandler != null)
                {
                    inputHandler.enabled = true;
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes only when a debugger instance still exists.
        if(SRDebug.HasInstance)
        {
            SRDebug.Instance.PanelVisibilityChanged -= OnDebugPanelVisibilityChanged;
        }
    }
}
