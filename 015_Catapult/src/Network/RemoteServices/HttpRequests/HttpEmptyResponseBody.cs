/*
 * Response type for calls with no body; Instance lets callers share one object.
 */
using Catapult.Network.Http;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpEmptyResponseBody : IHttpResponseBody
    {
        public static readonly HttpEmptyResponseBody Instance = new HttpEmptyResponseBody();

        public HttpEmptyResponseBody()
        { }
    }
}
