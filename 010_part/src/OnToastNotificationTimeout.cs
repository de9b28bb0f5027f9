using Events;

/// <summary>
/// Raised when a toast notification's display time runs out, so the next queued toast can show.
/// </summary>
public struct OnToastNotificationTimeout : IEvent
{
}
