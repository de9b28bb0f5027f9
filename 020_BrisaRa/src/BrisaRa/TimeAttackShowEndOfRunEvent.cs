using Events;

namespace BrisaRa
{
    /// <summary>
    /// Sent when a time attack run ends and its end-of-run panel is to be shown.
    /// </summary>
    public struct TimeAttackShowEndOfRunEvent : IEvent
    {
    }
}
