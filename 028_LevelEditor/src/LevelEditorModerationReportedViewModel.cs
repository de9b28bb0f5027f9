using System;
using BrisaRa.UI.Core;
using MIVAREX.Utility;

/// <summary>
/// Popup telling the player a level was delisted after being reported; continuing closes it and
/// runs the action it was opened with (entering the level), closing only closes it.
/// </summary>
public class LevelEditorModerationReportedViewModel : ScreenViewModel
{
    public static void OpenPopup(Action onContinue)
    {
        Singleton<UIManager>.Instance.ShowScreen<LevelEditorModerationReportedViewModel>(new ScreenMetaData
        {
            ScreenStack = ScreenStackType.Popup,
            UseScrim = true,
            Data = onContinue,
        });
    }

    public void Continue()
    {
        Action onContinue = MetaData?.Data as Action;
        Singleton<UIManager>.Instance.HideScreen(this);
        onContinue?.Invoke();
    }

    public void Close()
    {
        Singleton<UIManager>.Instance.HideScreen(this);
    }
}
