using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// The splash shown when the editor opens a level: the game mode's title, description and the
/// criteria the level must meet (a LevelEditorWelcomeScreenData).
/// </summary>
public class LevelEditorWelcomeScreenViewModel : ScreenViewModel
{
    public LevelEditorWelcomeScreenData Data { get; private set; }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorWelcomeScreenData welcomeData))
        {
            GDbg.DebugLogError("LevelEditorWelcomeScreenViewModel data was not LevelEditorWelcomeScreenData");
            return;
        }

        Data = welcomeData;
        RaiseAllPropertiesChanged();
    }
}
