using System;
using Catapult.Network.Http;
using Catapult.Network.RemoteServices.HttpRequests;
using UniRx;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A remote service that allows creating and looking up accounts.
    /// </summary>
    public interface IAccountRemoteService : IHttpRemoteService
    {
        /// <summary>
        /// Creates an account.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that will emit the response.</returns>
        IObservable<HttpResponse<HttpCreateAccountResponse>>        CreateAccount           (HttpCreateAccountRequest request            );
        
        /// <summary>
        /// Look up an account.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that will emit the response.</returns>
        IObservable<HttpResponse<HttpLookupAccountResponse>>        LookUpAccount           (HttpLookupAccountRequest request           );

        /// <summary>
        /// Deletes the current account.  Debug only.
        /// </summary>
        /// <param name="request">The request parameter type.</param>
        /// <returns>An observable that will emit the response.</returns>
        IObservable<HttpResponse<HttpEmptyResponseBody>>            Debug_DeleteAccount     (HttpDebugDeleteAccountRequest request       );
    }
}
