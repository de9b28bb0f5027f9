/*
 * Holds a player badge, nested inside level metadata, as a JSON-mapped name plate, a nickname and
 * a string-to-string Names map.
 */
using Newtonsoft.Json;

namespace LorroRo.Level.Protocol.AuthTokens
{
    public class PlayerBadgeDto
    {
        private System.Collections.Generic.IReadOnlyDictionary<string, string> _names;

        [JsonProperty("namePlate")]
        public string NamePlate { get; set; }

        [JsonProperty("nickName")]
        public string NickName { get; set; }

        [JsonProperty("names")]
        public System.Collections.Generic.IReadOnlyDictionary<string, string> Names
        {
            // Null becomes a new empty Dictionary kept in the field, so Names is never null.
            get => _names ?? (_names = new System.Collections.Generic.Dictionary<string, string>());
            set => _names = value;
        }
    }
}
