/// <summary>
/// Small data structs: a goal description for testing, an undo option with its description,
/// multiselect flag and two indices, and welcome screen text with completion criteria.
/// </summary>
public struct LevelEditorTestData
{
    public string GoalDescription;
}

public struct LevelEditorUndoOptionData
{
    public string Description;
    public bool MultiSelect;
    public LevelEditorUndoOptionIndices Indices;
}

public struct LevelEditorUndoOptionIndices
{
    public int index;
    public int indexMS;
}

public struct LevelEditorWelcomeScreenData
{
    public string GameModeTitle;
    public string GameModeDescription;
    public LevelEditorOptionsSingleton.Criteria[] CompletionCriteria;
}
