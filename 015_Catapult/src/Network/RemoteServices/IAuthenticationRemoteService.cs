using System;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using UniRx;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A remote service that handles the authentication process.
    /// </summary>
    public interface IAuthenticationRemoteService : IConnectionRemoteService
    {
        /// <summary>
        /// Authenticates with the server.
        /// </summary>
        /// <param name="sender">The request sender.</param>
        /// <param name="config">The request config.</param>
        /// <param name="request">The authentication request.</param>
        /// <returns>The authentication result.</returns>
        IObservable<Result<AuthenticationResponse>> Authenticate(IRequestSender sender, RequestSenderConfig config, AuthenticationRequest request);
    }
}
