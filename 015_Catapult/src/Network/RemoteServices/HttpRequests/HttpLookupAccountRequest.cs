/*
 * JSON request and response for looking up an account from identity credentials through the
 * unauthenticated "lookup/account" endpoint. The response returns an account id and a support id.
 */
using System.Collections.Generic;
using Catapult.Network.Http;
using Newtonsoft.Json;
using UnityEngine.Scripting;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpLookupAccountRequest : IHttpRequest
    {
        public string Endpoint => "lookup/account";
        public HttpRequiresAuth RequiresAuth => HttpRequiresAuth.No;

        [JsonProperty("type"), Preserve]
        public string Type { get; set; }

        [JsonProperty("token"), Preserve]
        public string Token { get; set; }

        [JsonProperty("properties"), Preserve]
        public Dictionary<string, string> Properties { get; set; }
    }
    public class HttpLookupAccountResponse : IHttpResponseBody
    {
        /// <summary>
        /// Preserved parameterless constructor plus private setters let Newtonsoft populate the
        /// response.
        /// </summary>
        [Preserve]
        public HttpLookupAccountResponse()
        { }

        [JsonProperty("accountId"), Preserve]
        public string AccountId { get; private set; }

        [JsonProperty("supportId"), Preserve]
        public string SupportId { get; private set; }
    }
}
