/// <summary>
/// The load screen's file actions, as the level editor UI navigation actions' ids: FileLoad opens
/// the delete prompt, Duplicate copies the selected level, Ok confirms and Cancel backs out.
/// </summary>
public enum LevelEditorAction
{
    FileLoad = RewiredConsts.Action.LevelEditorUINavigation_LevelEditorUINavDeleteLevel,
    Duplicate = RewiredConsts.Action.LevelEditorUINavigation_LevelEditorUINavDuplicateLevel,
    Ok = RewiredConsts.Action.LevelEditorUINavigation_LevelEditorUINavSubmit,
    Cancel = RewiredConsts.Action.LevelEditorUINavigation_LevelEditorUINavCancel,
}
