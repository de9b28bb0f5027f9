using System;
using Catapult.Network.Http;
using Catapult.Network.RemoteServices.HttpRequests;
using UniRx;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A remote service responsible for handling Http login requests.
    /// </summary>
    public interface ILoginRemoteService : IHttpRemoteService
    {
        /// <summary>
        /// Logins in with a player id.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that will emit the response.</returns>
        IObservable<HttpResponse<HttpLoginResponse>> Login(HttpLoginRequest request);
        
        /// <summary>
        /// Refreshes the session token.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that will emit the response.</returns>
        IObservable<HttpResponse<HttpLoginResponse>> RefreshSessionToken(HttpRefreshSessionRequest request);
    }
}
