/*
 * Maps one level's metadata to and from JSON with Newtonsoft.Json, binding each property to an
 * explicit camelCase key. The properties are plain settable values with no validation. Only Tags
 * substitutes an empty collection for null, and the two nullable members let an absent key stay
 * distinct from false or zero.
 */
using Newtonsoft.Json;

namespace LorroRo.Level.Protocol.AuthTokens
{
    public class LevelMetadataDto
    {
        [JsonIgnore]
        private System.Collections.Generic.IReadOnlyCollection<string> _tags;

        [JsonProperty("levelId")]
        public string LevelId { get; set; }

        [JsonProperty("shareCode")]
        public string ShareCode { get; set; }

        [JsonProperty("version")]
        public int Version { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("maxPlayersCount")]
        public int MaxPlayersCount { get; set; }

        /// <summary>
        /// The JSON key here differs from the property name, so the attribute alone decides the
        /// wire key.
        /// </summary>
        [JsonProperty("imageUrl")]
        public string ThumbnailImageUrl { get; set; }

        [JsonProperty("jsonUrl")]
        public string LevelJsonUrl { get; set; }

        [JsonProperty("tags")]
        public System.Collections.Generic.IReadOnlyCollection<string> Tags
        {
            // A null field, whether never set or set to null, is replaced by a cached empty array,
            // so readers never get null.
            get => _tags ?? (_tags = System.Array.Empty<string>());
            set => _tags = value;
        }

        [JsonProperty("playerBadge")]
        public PlayerBadgeDto PlayerBadge { get; set; }

        [JsonProperty("platformId")]
        public string PlatformId { get; set; }

        [JsonProperty("qualificationPercentage")]
        public int? QualificationPercentage { get; set; }

        [JsonProperty("config")]
        public string Configuration { get; set; }

        [JsonProperty("isCompleted")]
        public bool? IsCompleted { get; set; }
    }
}
