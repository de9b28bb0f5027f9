/*
 * Authenticated request with no body aimed at the "account" endpoint.
 */
using Catapult.Network.Http;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpDebugDeleteAccountRequest : HttpRequestWithEmptyBody
    {
        public HttpDebugDeleteAccountRequest() : base("account", HttpRequiresAuth.Yes)
        { }
    }
}
