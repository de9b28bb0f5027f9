/*
 * Base for requests that carry no body, fixing the endpoint and auth requirement at construction.
 */
using Catapult.Network.Http;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public abstract class HttpRequestWithEmptyBody : IHttpRequest
    {
        /// <summary>
        /// Get-only, so it cannot change after the constructor runs.
        /// </summary>
        public string Endpoint { get; }
        public HttpRequiresAuth RequiresAuth { get; }

        protected HttpRequestWithEmptyBody(string endpoint, HttpRequiresAuth requiresAuth)
        {
            Endpoint = endpoint;
            RequiresAuth = requiresAuth;
        }
    }
}
