using Events;

/// <summary>
/// The level browser's tag headers were laid out again after their binding changed.
/// </summary>
public readonly struct LevelBrowserTagsRebuildEvent : IEvent
{
}
