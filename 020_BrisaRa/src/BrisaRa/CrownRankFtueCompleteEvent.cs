using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised by the crown rank manager once the player has seen the crown ranks introduction; the
    /// season screens then hide their notification pips.
    /// </summary>
    public struct CrownRankFtueCompleteEvent : IEvent
    {
    }
}
