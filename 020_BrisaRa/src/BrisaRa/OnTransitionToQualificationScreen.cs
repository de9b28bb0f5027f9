using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent when the round is over and the game moves on to the qualification results.
    /// </summary>
    public struct OnTransitionToQualificationScreen : IEvent
    {
    }
}
