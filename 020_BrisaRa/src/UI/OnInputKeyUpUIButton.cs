/*
 * Runs the Button's onClick when the action is released, but only while the button is
 * interactable.
 */
using MIVAREX.Utility;
using UnityEngine.UI;

namespace UI
{
    public class OnInputKeyUpUIButton : OnInputKeyUpGeneric<Button>
    {
        protected override void InvokeComponentImpl()
        {
            if (_uiComponent.interactable)
            {
                GDbg.DebugLog($"Rewired {_rewiredAction} released - invoking button onClick");
                _uiComponent.onClick.Invoke();
            }
        }
    }
}
