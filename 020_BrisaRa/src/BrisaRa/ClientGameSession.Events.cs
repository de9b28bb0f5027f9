using Events;

namespace BrisaRa
{
    public partial class ClientGameSession
    {
        /// <summary>
        /// Broadcast when the local session starts playing a round.
        /// </summary>
        public struct ClientGameSessionStartedPlaying : IEvent { }
    }
}
