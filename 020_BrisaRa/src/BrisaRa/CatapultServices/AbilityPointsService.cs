/*
 * Sends a debug command that overrides the player's ability points history count with the given
 * value, and returns the server's result as an observable.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.AbilityPoints;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class AbilityPointsService : BaseConnectionRemoteService
    {
        public IObservable<Result> SetAbilityPointsHistoryCount(int count)
        {
            Message<DebugOverridePointsHistoryCommand> message = new DebugOverridePointsHistoryCommand
            {
                NewPointsHistoryCount = count
            }.ToMessage();
            // Uses the default sender and config; the caller gets only a Result, with no response
            // body.
            return SendRequest<DebugOverridePointsHistoryCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, message);
        }
    }
}
