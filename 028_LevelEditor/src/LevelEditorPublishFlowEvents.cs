using Events;

/// <summary>
/// The skip-test prompt of the publish flow is dismissed (the test ended or was left).
/// </summary>
public class LevelEditorCancelSkipTestEvent : IEvent
{
}

/// <summary>
/// The player confirmed the share code shown after publishing.
/// </summary>
public class LevelEditorShareCodeConfirmed : IEvent
{
}

/// <summary>
/// The publish error popup was answered: Retry publishes again, otherwise the flow is left.
/// </summary>
public class LevelEditorPublishErrorEvent : IEvent
{
    public readonly bool Retry;

    public LevelEditorPublishErrorEvent(bool retry)
    {
        Retry = retry;
    }
}
