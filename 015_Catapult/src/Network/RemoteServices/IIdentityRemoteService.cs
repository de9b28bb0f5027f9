using System;
using Catapult.Network.Http;
using Catapult.Network.RemoteServices.HttpRequests;
using UniRx;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A remote service responsible for handling Http account identity requests.
    /// </summary>
    public interface IIdentityRemoteService : IHttpRemoteService
    {
        /// <summary>
        /// Adds an identity to the current account.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that emits the response.</returns>
        IObservable<HttpResponse<HttpAddIdentityResponse>>  AddIdentity         ( HttpAddIdentityRequest     request        );
        
        /// <summary>
        /// Adds an epic identity to the current account.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that emits the response.</returns>
        IObservable<HttpResponse<HttpAddIdentityResponse>>  AddEpicIdentity     ( HttpAddEpicIdentityRequest request        );
        
        /// <summary>
        /// Removes an identity from the current account.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>An observable that emits the response.</returns>
        IObservable<HttpResponse<HttpEmptyResponseBody>>    RemoveIdentity      ( HttpRemoveIdentityRequest  request        );
    }
}
