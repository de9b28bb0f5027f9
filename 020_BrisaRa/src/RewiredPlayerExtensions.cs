using Rewired;

public static class RewiredPlayerExtensions
{
    /// <summary>
    /// Checks if any of Rewired's Select OR mouse Fire buttons are down.
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public static bool GetControllerOrMouseButtonDown(this Player player)
    {
        // The mouse check covers button 0 only, and is skipped when Rewired reports no mouse.
        return GetControllerButtonDown(player) || (ReInput.controllers.Mouse != null && ReInput.controllers.Mouse.GetButtonDown(0));
    }

    /// <summary>
    /// Checks if any of Rewired's Select GameAction buttons are down.
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public static bool GetControllerButtonDown(this Player player)
    {
        return player.GetButtonDown(RewiredConsts.Action.UISelect) || player.GetButtonDown(RewiredConsts.Action.UISelect2);
    }

    public static bool GetControllerOrMouseButtonDownOrSelectObjectDown(this Player player)
    {
        return player.GetButtonDown(RewiredConsts.Action.LevelSelected) || player.GetControllerOrMouseButtonDown();
    }

    /// <summary>
    /// This checks held buttons rather than presses on this frame, and also includes LevelSelected.
    /// </summary>
    public static bool GetControllerOrMouseButtonOrSelectedObject(this Player player)
    {
        return player.GetButton(RewiredConsts.Action.LevelSelected) || player.GetButton(RewiredConsts.Action.UISelect) || player.GetButton(RewiredConsts.Action.UISelect2)
            || (ReInput.controllers.Mouse != null && ReInput.controllers.Mouse.GetButton(0));
    }
}
