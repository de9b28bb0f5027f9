using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// The how-to / first-time screen; shows the LevelEditorHowToMenuData it is opened with.
/// </summary>
public class LevelEditorHowToScreenViewModel : ScreenViewModel
{
    public LevelEditorHowToMenuData Data { get; private set; }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorHowToMenuData howToData))
        {
            GDbg.DebugLogError("LevelEditorHowToScreenViewModel data was not LevelEditorHowToMenuData");
            return;
        }

        Data = howToData;
        RaiseAllPropertiesChanged();
    }
}
