/// <summary>
/// Exit popup contents; LevelEditorStateTest leaves ExitToMainMenu false.
/// </summary>
public struct LevelEditorExitPopupData
{
    public string PopUpTitle;
    public string PopUpDescription;
    public bool ExitToMainMenu;
}
