using Events;

namespace BrisaRa
{
    /// <summary>
    /// Raised when every member of the party is ready, so the main menu starts matchmaking for the
    /// whole party.
    /// </summary>
    public class StartPartyMatchmaking : IEvent
    {
        public StartPartyMatchmaking() { }
    }
}
