/*
 * An immutable event that wraps a received round report DTO, which only the constructor can
 * assign.
 */
using Events;
using FallGuys.Player.Protocol.Client.Episodes;

namespace Catapult.Network.RemoteServices
{
    public struct RoundReportReceivedEvent: IEvent
    {
        public RoundReportDto RoundReportDto { get; }

        public RoundReportReceivedEvent(RoundReportDto roundReportDto)
        {
            RoundReportDto = roundReportDto;
        }
    }
}
