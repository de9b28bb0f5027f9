using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// Shows the share code of a level just published (a LevelEditorPublishCodeData); confirming raises
/// LevelEditorShareCodeConfirmed, after which the editor manager returns to the settings.
/// </summary>
public class LevelEditorPublishSuccessViewModel : ScreenViewModel
{
    public string LevelCode { get; private set; }
    public bool IsComplete { get; private set; }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorPublishCodeData codeData))
        {
            GDbg.DebugLogError("LevelEditorPublishSuccessViewModel data was not LevelEditorPublishCodeData");
            return;
        }

        LevelCode = codeData.LevelCode;
        IsComplete = codeData.IsComplete;
        RaiseAllPropertiesChanged();
    }

    public void Confirm()
    {
        Events.Broadcaster.Instance.Broadcast(new LevelEditorShareCodeConfirmed());
    }
}
