/*
 * Handles the debug pad-selection menu. A clicked button's LevelEditor_DEBUG_PadButtonType
 * supplies a platform, which is written into the level editor's navigation UI before the main
 * menu's pad selection is confirmed. Nothing happens when no LevelEditorManager instance exists or
 * the button has no type component.
 */
using FG.Common;
using UnityEngine;

public class LevelEditor_DEBUG_PadSelectController : MonoBehaviour
{
    [SerializeField]
    private LevelEditorMainMenuHandler _mainMenu;

    public void SetPadInput(LevelEditorNavigationUIController.DebugPlatform platform)
    {
        var levelEditorInstance = LevelEditorManager.Instance;
        if (levelEditorInstance)
        {
            // Default confirms at once, without forcing debug symbols or changing the platform.
            if (platform == LevelEditorNavigationUIController.DebugPlatform.Default)
            {
                _mainMenu.OnPadSelectConfirm();
            }
            else
            {
                levelEditorInstance.NavigationUIController.ForceDebugSymbols = true;
                levelEditorInstance.NavigationUIController.platform = platform;

                if (_mainMenu)
                {
                    _mainMenu.OnPadSelectConfirm();
                }
            }
        }
    }

    public void OnButtonClicked(GameObject button)
    {
        var buttonType = button.GetComponent<LevelEditor_DEBUG_PadButtonType>();
        if (buttonType)
        {
            SetPadInput(buttonType.type);
        }
    }
}
