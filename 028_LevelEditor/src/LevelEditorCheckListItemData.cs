/// <summary>
/// One checklist row: a completion criterion and whether the level currently meets it.
/// </summary>
public struct LevelEditorCheckListItemData
{
    public LevelEditorOptionsSingleton.Criteria Criteria;
    public bool Completed;

    public LevelEditorCheckListItemData(LevelEditorOptionsSingleton.Criteria criteria, bool completed)
    {
        Criteria = criteria;
        Completed = completed;
    }
}
