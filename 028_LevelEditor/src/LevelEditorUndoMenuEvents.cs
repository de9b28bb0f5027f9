using Events;

/// <summary>
/// The undo/redo list is opened from the build mode.
/// </summary>
public class LevelEditorUndoShow : IEvent
{
}

/// <summary>
/// The undo/redo list is left; CloseUndoMenu says whether its menu closes too.
/// </summary>
public class LevelEditorUndoHide : IEvent
{
    public readonly bool CloseUndoMenu;

    public LevelEditorUndoHide(bool closeUndoMenu)
    {
        CloseUndoMenu = closeUndoMenu;
    }
}
