/*
 * Holds the fields of a token payload for debug use, mapped by Newtonsoft.Json to the keys
 * playerId, partyPlayerIds, bucketId, attributes, expireAt and nonce. The fields are plain public
 * values with no checks.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FGDebug
{
    public class DebugFNMMSTokenPayload
    {
        [JsonProperty("playerId")]
        public string PlayerId;
        [JsonProperty("partyPlayerIds")]
        public List<string> PartyPlayerIds;
        [JsonProperty("bucketId")]
        public string BucketId;
        [JsonProperty("attributes")]
        public Dictionary<string, string> Attributes;
        [JsonProperty("expireAt")]
        public string ExpireAt;
        [JsonProperty("nonce")]
        public string Nonce;
    }
}
