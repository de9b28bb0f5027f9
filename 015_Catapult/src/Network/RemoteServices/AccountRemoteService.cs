/*
 * Exposes account creation, lookup and a debug deletion as HTTP calls that return observable
 * responses; each method forwards its request object unchanged to the matching verb helper of the
 * base class, passing null as the second argument.
 */
using Catapult.Network.Http;
using Catapult.Network.RemoteServices.HttpRequests;
using System;

namespace Catapult.Network.RemoteServices
{
    public class AccountRemoteService : BaseHttpRemoteService, IAccountRemoteService
    {
        public AccountRemoteService(HttpRequestHandler requestHandler) : base(requestHandler) { }

        public IObservable<HttpResponse<HttpCreateAccountResponse>> CreateAccount(
            HttpCreateAccountRequest request)
        {
            // Creation is sent as PUT, not POST.
            return Put<HttpCreateAccountRequest, HttpCreateAccountResponse>(request, null);
        }

        public IObservable<HttpResponse<HttpLookupAccountResponse>> LookUpAccount(
            HttpLookupAccountRequest request)
        {
            return Post<HttpLookupAccountRequest, HttpLookupAccountResponse>(request, null);
        }

        public IObservable<HttpResponse<HttpEmptyResponseBody>> Debug_DeleteAccount(
            HttpDebugDeleteAccountRequest request)
        {
            return Delete<HttpDebugDeleteAccountRequest>(request, null);
        }
    }
}
