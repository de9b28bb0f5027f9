/*
 * JSON body that links an identity through the unauthenticated "identity/epic" endpoint, carrying
 * a generic token and properties alongside separate Epic token and properties; Preserve keeps
 * these reflection-only properties from being stripped.
 */
using System.Collections.Generic;
using Catapult.Network.Http;
using Newtonsoft.Json;
using UnityEngine.Scripting;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpAddEpicIdentityRequest : IHttpRequest
    {
        public string Endpoint => "identity/epic";
        public HttpRequiresAuth RequiresAuth => HttpRequiresAuth.No;

        [Preserve, JsonProperty("type")]
        public string Type { get; set; }

        [Preserve, JsonProperty("token")]
        public string Token { get; set; }

        [Preserve, JsonProperty("properties")]
        public Dictionary<string, string> Properties { get; set; }

        [Preserve, JsonProperty("epicToken")]
        public string EpicToken { get; set; }

        [Preserve, JsonProperty("epicProperties")]
        public Dictionary<string, string> EpicProperties { get; set; }
    }
}
