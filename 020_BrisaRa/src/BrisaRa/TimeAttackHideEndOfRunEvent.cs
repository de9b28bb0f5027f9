using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent when the time attack end-of-run panel is dismissed.
    /// </summary>
    public struct TimeAttackHideEndOfRunEvent : IEvent
    {
    }
}
