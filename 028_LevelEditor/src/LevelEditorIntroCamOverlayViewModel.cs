using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// Overlay shown during the test-mode intro fly-over: the level's name and goal.
/// </summary>
public class LevelEditorIntroCamOverlayViewModel : ScreenViewModel
{
    public LevelEditorIntroCamOverlayData Data { get; private set; }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorIntroCamOverlayData overlayData))
        {
            GDbg.DebugLogError("LevelEditorIntroCamOverlayViewModel data was not LevelEditorIntroCamOverlayData");
            return;
        }

        Data = overlayData;
        RaiseAllPropertiesChanged();
    }
}
