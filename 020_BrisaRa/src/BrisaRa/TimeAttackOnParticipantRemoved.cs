using Events;

namespace BrisaRa
{
    /// <summary>
    /// Broadcast after a player leaves the time attack participants.
    /// </summary>
    public struct TimeAttackOnParticipantRemoved : IEvent
    {
    }
}
