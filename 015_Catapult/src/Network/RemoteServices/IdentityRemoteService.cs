/*
 * Identity calls over HTTP that delegate to the base class's Put and Delete helpers, each
 * returning an observable HTTP response.
 */
using Catapult.Network.Http;
using Catapult.Network.RemoteServices.HttpRequests;
using System;

namespace Catapult.Network.RemoteServices
{
    public class IdentityRemoteService : BaseHttpRemoteService, IIdentityRemoteService
    {
        public IdentityRemoteService(HttpRequestHandler requestHandler) : base(requestHandler)
        { }

        public IObservable<HttpResponse<HttpAddIdentityResponse>> AddIdentity(HttpAddIdentityRequest request)
        {
            // Both add variants decode into the same HttpAddIdentityResponse.
            return Put<HttpAddIdentityRequest, HttpAddIdentityResponse>(request, null);
        }

        public IObservable<HttpResponse<HttpAddIdentityResponse>> AddEpicIdentity(
            HttpAddEpicIdentityRequest request)
        {
            return Put<HttpAddEpicIdentityRequest, HttpAddIdentityResponse>(request, null);
        }

        public IObservable<HttpResponse<HttpEmptyResponseBody>> RemoveIdentity(HttpRemoveIdentityRequest request)
        {
            // The response is typed as HttpEmptyResponseBody because no body is expected.
            return Delete(request, null);
        }
    }
}
