using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when the client learns a new required qualifier count for the round.
    /// </summary>
    public struct OnRequiredQualificationProgressUpdated : IEvent
    {
    }
}
