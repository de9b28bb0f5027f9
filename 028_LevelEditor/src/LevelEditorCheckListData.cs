/// <summary>
/// Wraps the array of checklist items that list the completion criteria.
/// </summary>
public struct LevelEditorCheckListData
{
    public LevelEditorCheckListItemData[] CompletionCriteria;
}
