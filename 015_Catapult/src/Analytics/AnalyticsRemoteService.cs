/*
 * Connects analytics to the connection layer. Authentication is sent as a request whose response
 * arrives as an observable Result, while event batches are sent as one-way messages that return
 * only an observable of Unit.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using UniRx;

namespace Catapult.Analytics
{
    public class AnalyticsRemoteService : BaseConnectionRemoteService, IAnalyticsRemoteService
    {
        public IObservable<Result<AuthenticationResponse>> Authenticate(IRequestSender sender,
            RequestSenderConfig config, AuthenticationRequest request)
        {
            return SendRequest<AuthenticationRequest, AuthenticationResponse>(sender, config, request.ToMessage());
        }

        public IObservable<Unit> TrackEvents(LogAnalyticsEventsCommand command)
        {
            return SendOneWayMessage(command.ToMessage());
        }
    }
}
