using BrisaRa.UI.Core;
using Events;
using MIVAREX.Utility;

/// <summary>
/// The how-to / first-time screen; shows the LevelEditorHowToMenuData it is opened with. Its continue button tells
/// whoever opened it (the first-time tutorial, the options menu) that the player is done with it.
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

    public void Continue()
    {
        Broadcaster.Instance.RaiseEvent(new LevelEditorToggleHowToScreenEvent());
    }
}
