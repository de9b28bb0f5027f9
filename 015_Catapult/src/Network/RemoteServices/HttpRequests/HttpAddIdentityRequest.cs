/*
 * JSON request and response for adding an identity to the account that is authenticated by
 * "identity". The response gives back the new identity's id and type.
 */
using System.Collections.Generic;
using Catapult.Network.Http;
using Newtonsoft.Json;
using UnityEngine.Scripting;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpAddIdentityRequest : IHttpRequest
    {
        public string Endpoint => "identity";
        public HttpRequiresAuth RequiresAuth => HttpRequiresAuth.Yes;

        [Preserve, JsonProperty("type")]
        public string Type { get; set; }

        [Preserve, JsonProperty("token")]
        public string Token { get; set; }

        [Preserve, JsonProperty("properties")]
        public Dictionary<string, string> Properties { get; set; }
    }
    public class HttpAddIdentityResponse : IHttpResponseBody
    {
        /// <summary>
        /// The parameterless constructor and private setters let Newtonsoft build the object and
        /// fill the attributed properties during deserialization.
        /// </summary>
        [Preserve]
        public HttpAddIdentityResponse()
        { }

        [Preserve, JsonProperty("id")]
        public string Id { get; private set; }

        [Preserve, JsonProperty("type")]
        public string Type { get; private set; }
    }
}
