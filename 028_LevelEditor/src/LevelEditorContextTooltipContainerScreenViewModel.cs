using BrisaRa.UI.Core;

/// <summary>
/// Screen holding the build-mode context prompts; shown and hidden by LevelEditorNavigationUIController.
/// </summary>
public class LevelEditorContextTooltipContainerScreenViewModel : ScreenViewModel
{
}
