namespace RewiredConsts {
/// <summary>
/// Actions the debug tools and the key rebinding screen read that have no id above; no input
/// configuration ships, so they take the next free ids.
/// </summary>
public static partial class Action {
    
    /// <summary>Double-pressed to toggle the developer menu and the matchmaking debug panel.</summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug", friendlyName = "DebugMenuToggle")]
    public const int Debug_DebugMenuToggle = 243;
    
    /// <summary>The reserved quit-to-desktop key combination that a rebinding conflicts with.</summary>
    [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "QuitToDesktopShift")]
    public const int Default_QuitToDesktopShift = 244;
}
}
