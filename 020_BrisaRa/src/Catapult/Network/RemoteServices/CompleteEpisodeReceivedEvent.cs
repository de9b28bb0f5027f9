/*
 * An immutable event that carries a received completed-episode DTO, which only the constructor can
 * set through the getter-only property.
 */
using Events;
using FallGuys.Player.Protocol.Client.Episodes;

namespace Catapult.Network.RemoteServices
{
    public struct CompleteEpisodeReceivedEvent: IEvent
    {
        public CompletedEpisodeDto CompleteEpisodeDto { get; }

        public CompleteEpisodeReceivedEvent(CompletedEpisodeDto completeEpisodeDto)
        {
            CompleteEpisodeDto = completeEpisodeDto;
        }
    }
}
