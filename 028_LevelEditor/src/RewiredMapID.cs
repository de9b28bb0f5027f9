/// <summary>
/// Input map categories the level editor's main menu switches to, as Rewired category ids.
/// </summary>
public static class RewiredMapID
{
    /// <summary>The editor's menu navigation map.</summary>
    public const int LevelEditorMap = RewiredConsts.Category.LevelEditorUINavigation;
}
