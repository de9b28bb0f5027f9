/// <summary>
/// Raised while testing a level when the player fails the test (for example falls into the slime).
/// </summary>
public class LevelEditorTestFailedEvent : Events.IEvent
{
}

/// <summary>
/// Raised while testing a level when the player reaches the end zone.
/// </summary>
public class LevelEditorTestCompleteEvent : Events.IEvent
{
}
