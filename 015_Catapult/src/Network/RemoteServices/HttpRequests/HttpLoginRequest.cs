/*
 * JSON body for the unauthenticated "login" endpoint, combining identity credentials with user
 * parameters, the client version and its signature, the platform and the content branch.
 */
using System.Collections.Generic;
using Catapult.Network.Http;
using Newtonsoft.Json;
using UnityEngine.Scripting;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpLoginRequest : IHttpRequest
    {
        public string Endpoint => "login";
        public HttpRequiresAuth RequiresAuth => HttpRequiresAuth.No;

        [Preserve, JsonProperty("type")]
        public string Type { get; set; }

        [Preserve, JsonProperty("token")]
        public string Token { get; set; }

        [Preserve, JsonProperty("properties")]
        public Dictionary<string, string> Properties { get; set; }

        /// <summary>
        /// Sent as its own "userParameters" object, apart from the identity "properties".
        /// </summary>
        [Preserve, JsonProperty("userParameters")]
        public Dictionary<string, string> UserParameters { get; set; }

        [Preserve, JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }

        /// <summary>
        /// Sent next to clientVersion.
        /// </summary>
        [Preserve, JsonProperty("clientVersionSignature")]
        public string ClientVersionSignature { get; set; }

        [Preserve, JsonProperty("platform")]
        public string Platform { get; set; }

        [Preserve, JsonProperty("contentBranch")]
        public string ContentBranch { get; set; }
    }
}
