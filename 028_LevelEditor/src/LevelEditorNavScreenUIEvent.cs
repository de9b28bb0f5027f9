using Events;

/// <summary>
/// Shows or hides one element of the navigation screen.
/// </summary>
public class LevelEditorNavScreenUIEvent : IEvent
{
    public enum NavScreenUIType
    {
        RESOURCEBAR,
        ESCAPEBUTTON,
        CHECKLIST,
        LIBRARY,
        POWERUPS,
        ADVANCED_NOTIFICATIONS,
        PLAYBUTTON
    }

    public readonly bool Show;
    public readonly NavScreenUIType UIType;

    public LevelEditorNavScreenUIEvent(bool show, NavScreenUIType uiType)
    {
        Show = show;
        UIType = uiType;
    }
}
