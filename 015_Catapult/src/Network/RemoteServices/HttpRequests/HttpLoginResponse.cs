/*
 * Defines the JSON bodies of the login exchange: the login response, the session refresh request,
 * and a body that carries only a content version. The login response holds the account, the
 * session token, the content location and the client feature flags. JsonProperty maps each
 * property to its JSON name. Preserve stops Unity's code stripping from removing accessors that
 * serialization reaches only by reflection.
 */
using System.Collections.Generic;
using Catapult.Network.Http;
using Newtonsoft.Json;
using UnityEngine.Scripting;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpLoginResponse : IHttpResponseBody
    {
        [Preserve, JsonProperty("accountId")]
        public string AccountId { get; set; }

        [Preserve, JsonProperty("token")]
        public string Token { get; set; }

        [Preserve, JsonProperty("contentETag")]
        public string ContentETag { get; set; }

        [Preserve, JsonProperty("contentVersion")]
        public string ContentVersion { get; set; }

        [Preserve, JsonProperty("contentUrl")]
        public string ContentUrl { get; set; }

        [Preserve, JsonProperty("identities")]
        public Dictionary<string, string> Identities { get; set; }

        [Preserve, JsonProperty("additionalProperties")]
        public Dictionary<string, string> AdditionalProperties { get; set; }

        [Preserve, JsonProperty("clientFeatures")]
        public Dictionary<string, bool> ClientFeatures { get; set; }
    }

    public class HttpRefreshSessionRequest : IHttpRequest
    {
        /// <summary>
        /// The refresh is addressed to the login/refresh endpoint and is flagged as needing
        /// authentication.
        /// </summary>
        public string Endpoint => "login/refresh";

        public HttpRequiresAuth RequiresAuth => HttpRequiresAuth.Yes;

        [Preserve, JsonProperty("contentVersion")]
        public string ContentVersion { get; set; }

        [Preserve, JsonProperty("clientVersionSignature")]
        public string ClientVersionSignature { get; set; }
    }

    /// <summary>
    /// Unlike the other types here, it implements neither the request interface nor the
    /// response-body interface; it only carries a content version.
    /// </summary>
    public class HttpContentUpdateRequiredResponse
    {
        [Preserve, JsonProperty("contentVersion")]
        public string ContentVersion { get; set; }
    }
}
