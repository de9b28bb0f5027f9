namespace BrisaRa
{
    /// <summary>
    /// Actions the key rebinding screen checks by name. Up and Down are the two poles of the
    /// vertical movement axis and Left and Right those of the horizontal one, so each pair shares
    /// its axis's action id.
    /// </summary>
    public enum ActionID
    {
        Up = RewiredConsts.Action.Default_Move_Vertical,
        Down = RewiredConsts.Action.Default_Move_Vertical,
        Left = RewiredConsts.Action.Default_Move_Horizontal,
        Right = RewiredConsts.Action.Default_Move_Horizontal,
        QuitToDesktopShift = RewiredConsts.Action.Default_QuitToDesktopShift,
    }
}
