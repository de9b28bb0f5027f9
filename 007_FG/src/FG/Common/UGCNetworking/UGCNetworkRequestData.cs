/*
 * Bundles what a request needs before it is sent: the MonoBehaviour that runs its coroutine, an
 * optional response handler, and, in the generic subtype, the endpoint parameters.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common.UGCNetworking
{
    public class WebRequestData<TParamsType> : WebRequestDataNoParams where TParamsType : UGCNEndpointParameters
    {
        /// <summary>
        /// This is what the generic send path passes to the request-creation delegate.
        /// </summary>
        [NotNull] public readonly TParamsType requestParams;
        
        public WebRequestData(
            [NotNull] MonoBehaviour owner,
            [NotNull] TParamsType requestParams,
            [CanBeNull] ResponseHandler handler = null)
        : base(owner, handler)
        {
            this.requestParams = requestParams;
        }
    }

    public class WebRequestDataNoParams
    {
        [NotNull] public readonly MonoBehaviour owner;
        /// <summary>
        /// Left writable so MakeRequest can replace it before sending.
        /// </summary>
        [CanBeNull] public ResponseHandler handler;

        public WebRequestDataNoParams(
            [NotNull] MonoBehaviour owner,
            [CanBeNull] ResponseHandler handler = null)
        {
            this.owner = owner;
            this.handler = handler;
        }
    }
}
