using BrisaRa.UI.Core;

/// <summary>
/// Overlay shown while the level is being saved; the editor's IO hides it once the save finished.
/// </summary>
public class LevelEditorSavingOverlayViewModel : ScreenViewModel
{
}
