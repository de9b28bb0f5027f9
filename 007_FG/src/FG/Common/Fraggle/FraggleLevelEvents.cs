/*
 * Broadcaster events for theme changes and for switching the level editor between Explore and
 * Build modes.
 */
using Events;

namespace FG.Common.Fraggle
{
/// <summary>
/// Raised by FraggleCommonManager.SetCurrentThemeInfo. It carries the new theme, which is the
/// default empty one after a level unload.
/// </summary>
public readonly struct LevelThemeChangedEvent : IEvent
{
    public readonly FraggleCommonManager.LevelThemeInfo levelThemeInfo;
    public LevelThemeChangedEvent(in FraggleCommonManager.LevelThemeInfo inLevelThemeInfo)
    {
        this.levelThemeInfo = inLevelThemeInfo;
    }
}

/// <summary>
/// FraggleCommonManager sets its mode to Explore on this event and to Build on the next one. They
/// carry no data.
/// </summary>
public class LevelEditorEnteredExploreModeEvent : IEvent
{
}

public class LevelEditorEnteredBuildModeFromExploreModeEvent : IEvent
{
}
}
