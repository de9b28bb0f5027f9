using Events;

/// <summary>
/// Raised when the EOS sign-in and the game-services account check after it have completed.
/// </summary>
public struct OnEOSLoginCompleted : IEvent
{
}
