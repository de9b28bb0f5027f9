/// <summary>
/// Holds the level name and goal strings for the intro camera overlay.
/// </summary>
public struct LevelEditorIntroCamOverlayData
{
    public string LevelName;
    public string LevelGoal;
}
