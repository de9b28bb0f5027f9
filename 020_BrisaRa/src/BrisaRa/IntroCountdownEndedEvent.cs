using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent when the intro countdown reaches zero and the round begins.
    /// </summary>
    public struct IntroCountdownEndedEvent : IEvent
    {
    }
}
