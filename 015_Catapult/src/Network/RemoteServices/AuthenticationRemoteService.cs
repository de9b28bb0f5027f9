/*
 * Sends an authentication request over a connection sender: the request is turned into a protocol
 * message and passed, along with the caller's sender and config, to the base class's typed send
 * helper.
 */
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using System;

namespace Catapult.Network.RemoteServices
{
    public class AuthenticationRemoteService : BaseConnectionRemoteService, IAuthenticationRemoteService
    {
        public IObservable<Result<AuthenticationResponse>> Authenticate(
            IRequestSender sender,
            RequestSenderConfig config,
            AuthenticationRequest request)
        {
            return SendRequest<AuthenticationRequest, AuthenticationResponse>(sender, config, request.ToMessage());
        }
    }
}
