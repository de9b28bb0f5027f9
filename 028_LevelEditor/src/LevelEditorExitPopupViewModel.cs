using BrisaRa.UI.Core;

/// <summary>
/// Popup asking whether to leave; its screen data is a LevelEditorExitPopupData. Confirming raises
/// LevelEditorExitPopupConfirmed with the data's choice, cancelling raises LevelEditorExitPopupCancelled;
/// the state that showed the popup hides it.
/// </summary>
public class LevelEditorExitPopupViewModel : ScreenViewModel
{
    public void Confirm()
    {
        bool exitToMainMenu = MetaData.Data is LevelEditorExitPopupData data && data.ExitToMainMenu;
        Events.Broadcaster.Instance.Broadcast(new LevelEditorExitPopupConfirmed(exitToMainMenu));
    }

    public void Cancel()
    {
        Events.Broadcaster.Instance.Broadcast(new LevelEditorExitPopupCancelled());
    }
}
