/*
 * HTTP login calls that post either a login request or a session refresh request through the base
 * Post helper.
 */
using Catapult.Network.Http;
using Catapult.Network.RemoteServices.HttpRequests;
using System;

namespace Catapult.Network.RemoteServices
{
    public class LoginRemoteService : BaseHttpRemoteService, ILoginRemoteService
    {
        public LoginRemoteService(HttpRequestHandler requestHandler) : base(requestHandler)
        { }

        public IObservable<HttpResponse<HttpLoginResponse>> Login(HttpLoginRequest request)
        {
            return Post<HttpLoginRequest, HttpLoginResponse>(request, null);
        }

        public IObservable<HttpResponse<HttpLoginResponse>> RefreshSessionToken(
            HttpRefreshSessionRequest request)
        {
            // Decoded into the same response type as Login.
            return Post<HttpRefreshSessionRequest, HttpLoginResponse>(request, null);
        }
    }
}
