using Events;

/// <summary>
/// Raised when a toast notification is shown (IsShowing true) or hidden (false).
/// </summary>
public struct OnToastNotificationDisplay : IEvent
{
    public bool IsShowing;
}
