/*
 * Describes a playlist entry by kind, identifier and levels, held as LevelMetadataDto items.
 * Through StringEnumConverter, the kind is written and read as the lowercase EnumMember strings.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace LorroRo.Level.Protocol.AuthTokens
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PlaylistType {
        /// <summary>
        /// Unknown is 0, the value a PlaylistType holds when never assigned.
        /// </summary>
        [EnumMember(Value = "unknown")]
        Unknown = 0,

        [EnumMember(Value = "level")]
        Level = 1,

        [EnumMember(Value = "playlist")]
        Playlist = 2
    }

    public class PlaylistDto
    {
        private System.Collections.Generic.IReadOnlyCollection<LevelMetadataDto> _levels;

        [JsonProperty("type")]
        public PlaylistType Type { get; set; }

        [JsonProperty("id")]
        public string Identifier { get; set; }

        [JsonProperty("levels")]
        public System.Collections.Generic.IReadOnlyCollection<LevelMetadataDto> Levels
        {
            // Null becomes a cached empty array, so Levels is never null.
            get => _levels ?? (_levels = System.Array.Empty<LevelMetadataDto>());
            set => _levels = value;
        }
    }
}
