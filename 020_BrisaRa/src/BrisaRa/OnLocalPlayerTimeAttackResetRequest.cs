using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent when the local player asks to restart the current time attack run.
    /// </summary>
    public struct OnLocalPlayerTimeAttackResetRequest : IEvent
    {
    }
}
