/*
 * Flips the Toggle on a key press while it is interactable; setting isOn raises the Toggle's
 * onValueChanged.
 */
using MIVAREX.Utility;
using UnityEngine.UI;

namespace UI
{
    public class OnInputKeyDownClickUIToggle : OnInputKeyDownClickGeneric<Toggle>
    {
        protected override void InvokeComponentImpl()
        {
            if (_uiComponent.interactable)
            {
                _uiComponent.isOn = !_uiComponent.isOn;
                GDbg.DebugLog($"Rewired {_rewiredAction} pressed - toggled toggle to {_uiComponent.isOn}");
            }
        }
    }
}
