/*
 * JSON request and response for creating an account through the unauthenticated "account"
 * endpoint; the response describes the new account's id, creation time, roles and ban and deletion
 * flags.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Http;
using Newtonsoft.Json;
using UnityEngine.Scripting;

namespace Catapult.Network.RemoteServices.HttpRequests
{
    public class HttpCreateAccountRequest : IHttpRequest
    {
        public string Endpoint => "account";
        public HttpRequiresAuth RequiresAuth => HttpRequiresAuth.No;

        [JsonProperty("type"), Preserve]
        public string Type { get; set; }

        [Preserve, JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("properties"), Preserve]
        public Dictionary<string, string> Properties { get; set; }
    }

    public class HttpCreateAccountResponse : IHttpResponseBody
    {
        [Preserve]
        public HttpCreateAccountResponse()
        { }

        [Preserve, JsonProperty("id")]
        public string Id { get; private set; }

        [Preserve, JsonProperty("created")]
        public DateTime Created { get; private set; }

        /// <summary>
        /// Nullable, so a missing or null "bucket" stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("bucket"), Preserve]
        public int? Bucket { get; private set; }

        [JsonProperty("roles"), Preserve]
        public string[] Roles { get; private set; }

        [JsonProperty("isBanned"), Preserve]
        public bool IsBanned { get; private set; }

        [Preserve, JsonProperty("shouldLogRequests")]
        public bool ShouldLogRequests { get; private set; }

        /// <summary>
        /// Null when the JSON has no deletion date.
        /// </summary>
        [JsonProperty("deletionDate"), Preserve]
        public DateTime? DeletionDate { get; private set; }

        /// <summary>
        /// Plain int, so an absent "deletionReason" deserializes as 0, which cannot be told apart
        /// from a sent 0.
        /// </summary>
        [JsonProperty("deletionReason"), Preserve]
        public int DeletionReason { get; private set; }

        [JsonProperty("isDeleted"), Preserve]
        public bool IsDeleted { get; private set; }
    }
}
