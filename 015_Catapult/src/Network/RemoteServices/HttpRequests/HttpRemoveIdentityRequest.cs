/*
 * Authenticated body-less request whose endpoint is built from an identity type and id.
 */
using Catapult.Network.Http;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpRemoveIdentityRequest : HttpRequestWithEmptyBody
    {
        /// <summary>
        /// Values are concatenated as given: type "x" and id "7" produce "identity/x/7".
        /// </summary>
        public HttpRemoveIdentityRequest(string type, string id) : 
            base("identity/" + type + "/" + id, HttpRequiresAuth.Yes)
        { }
    }
}
