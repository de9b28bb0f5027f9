using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// Build-mode navigation screen; exposes the LevelEditorNavScreenData it is given for binding.
/// </summary>
public class LevelEditorNavigationScreenViewModel : ScreenViewModel
{
    public LevelEditorNavScreenData Data { get; private set; }

    public override void SetData(object data)
    {
        if (!(data is LevelEditorNavScreenData navData))
        {
            GDbg.DebugLogError("LevelEditorNavigationScreenViewModel data was not LevelEditorNavScreenData");
            return;
        }

        Data = navData;
        RaiseAllPropertiesChanged();
    }
}
