/*
 * Remote service contract for analytics: an authenticate call that takes a request sender and its
 * config, and a call that ships a batch of event commands. Both return UniRx observables.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using UniRx;

namespace Catapult.Analytics
{
    public interface IAnalyticsRemoteService : IConnectionRemoteService
    {
        IObservable<Result<AuthenticationResponse>> Authenticate(
            IRequestSender sender, RequestSenderConfig config, AuthenticationRequest request);

        IObservable<Unit> TrackEvents(LogAnalyticsEventsCommand command);
    }
}
