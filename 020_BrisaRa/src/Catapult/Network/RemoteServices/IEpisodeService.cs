/*
 * Episode service contract. It offers notification streams for round reports and completed
 * episodes, and a call that reports a completed round. That call takes the level id, the finishing
 * position bracket and the content version.
 */
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using System;

namespace Catapult.Network.RemoteServices
{
    public interface IEpisodeService : IConnectionRemoteService
    {
        IObservable<Message<RoundReportDto>> OnRoundReportNotificationReceived
        {
            get;
        }

        IObservable<Message<CompletedEpisodeDto>> OnCompletedEpisodeNotificationReceived
        {
            get;
        }

        IObservable<Result> SendProcessCompletedRound(string levelId, int finishedInPositionBracket, string contentVersion);
    }
}
