using Events;

namespace BrisaRa
{
    public partial class ClientGameSession
    {
        /// <summary>
        /// Broadcast when the local session starts playing a round.
        /// </summary>
        public struct ClientGameSessionStartedPlaying : IEvent { }

        /// <summary>
        /// Broadcast when a round ends, with the local player's tracked stats and whether the player
        /// came through the round.
        /// </summary>
        public struct ClientGameSessionStatsEvent : IEvent
        {
            public StatTracker SessionStats;
            public bool WasSuccessful;
        }
    }
}
