/*
 * Runs the Button's onClick on a key press, but only while the button is interactable.
 */
using MIVAREX.Utility;
using UnityEngine.UI;

namespace UI
{
    public class OnInputKeyDownClickUIButton : OnInputKeyDownClickGeneric<Button>
    {
        protected override void InvokeComponentImpl()
        {
            if (_uiComponent.interactable)
            {
                GDbg.DebugLog($"Rewired {_rewiredAction} pressed - invoking button onClick");
                _uiComponent.onClick.Invoke();
            }
        }
    }
}
