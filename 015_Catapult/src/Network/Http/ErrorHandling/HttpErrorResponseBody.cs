using Newtonsoft.Json;

namespace Catapult.Network.Http.ErrorHandling
{
    /// <summary>
    /// The error model a server reply carries when a request fails.
    /// </summary>
    public struct HttpErrorResponseBody
    {
        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
