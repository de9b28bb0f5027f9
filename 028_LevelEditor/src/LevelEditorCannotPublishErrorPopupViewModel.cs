using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// Popup telling the player the level cannot be published yet (its checklist is not complete).
/// </summary>
public class LevelEditorCannotPublishErrorPopupViewModel : ScreenViewModel
{
    public static void ShowMenu()
    {
        Singleton<UIManager>.Instance.ShowScreen<LevelEditorCannotPublishErrorPopupViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Popup
        });
    }

    public void CloseMenu()
    {
        Singleton<UIManager>.Instance.HideScreen(this);
    }
}
