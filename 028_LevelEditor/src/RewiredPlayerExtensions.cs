using UnityEngine;

/// <summary>
/// Editor reads of a player's confirm input: the reticle's confirm button on a controller, or the
/// left mouse button. "Or select object" also takes the object-menu's select button, and the held
/// form reads the buttons while they are down.
/// </summary>
public static class RewiredPlayerExtensions
{
    private const int ConfirmAction = RewiredConsts.Action.LevelEditorReticle_Confirm_Action;
    private const int SelectObjectAction = RewiredConsts.Action.LevelEditorObjectMenu_LevelEditorMenuSelectObject;

    public static bool GetControllerOrMouseButtonDown(this Rewired.Player player)
    {
        return player.GetButtonDown(ConfirmAction) || Input.GetMouseButtonDown(0);
    }

    public static bool GetControllerOrMouseButtonDownOrSelectObjectDown(this Rewired.Player player)
    {
        return GetControllerOrMouseButtonDown(player) || player.GetButtonDown(SelectObjectAction);
    }

    public static bool GetControllerOrMouseButtonOrSelectedObject(this Rewired.Player player)
    {
        return player.GetButton(ConfirmAction) || Input.GetMouseButton(0) || player.GetButton(SelectObjectAction);
    }
}
