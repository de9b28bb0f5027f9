/*
 * Sends the player boot request with the default config and a new error-handling request sender,
 * then returns the observable result.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.PlayerBoot;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class PlayerBootService : BaseConnectionRemoteService, IPlayerBootService
    {
        public IObservable<Result> Load()
        {
            var message = new PlayerBootRequest().ToMessage();

            return SendRequest(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message);
        }

        /// <summary>
        /// Builds a new sender with the default error-handling policy on every call.
        /// </summary>
        private IRequestSender CreateRequestSender()
        {
            var errorHandlingPolicy = CatapultServicesManager.CreateDefaultErrorHandlingPolicy();
            return new RequestSenderWithErrorHandling(errorHandlingPolicy);
        }
    }
}
