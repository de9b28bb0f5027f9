using BrisaRa.UI.Core;

/// <summary>
/// Popup shown when publishing failed: retry publishes again, cancel goes back to the settings
/// (both through LevelEditorPublishErrorEvent, which the editor manager listens to).
/// </summary>
public class LevelEditorPublishErrorPopupViewModel : ScreenViewModel
{
    public void Retry()
    {
        MIVAREX.Utility.Singleton<UIManager>.Instance.HideScreen(this);
        Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishErrorEvent(true));
    }

    public void Cancel()
    {
        Events.Broadcaster.Instance.Broadcast(new LevelEditorPublishErrorEvent(false));
    }
}
