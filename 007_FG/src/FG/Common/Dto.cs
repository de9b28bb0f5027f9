/*
 * Maps a round-pool JSON payload onto typed objects through Newtonsoft.Json key names: a pool
 * holds an id, refresh time, caching settings and levels, each level pairing a snapshot with a
 * token.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FG.Common
{   
    [Serializable]
    public class RoundPoolDto : CreativeModeJSONObject<RoundPoolDto>
    {
        /// <summary>
        /// The JSON key comes from PropertyName, not the C# name, so renaming a property leaves the
        /// payload format unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "refresh_time_utc")]
        public DateTime RefreshTimeUtc { get; set; }

        [JsonProperty(PropertyName = "levels")]
        public List<RoundPoolLevelDto> Levels { get; set; }

        [JsonProperty(PropertyName = "caching")]
        public CachingDto Caching { get; set; }
    }

    [Serializable]
    public class RoundPoolLevelDto : CreativeModeJSONObject<RoundPoolLevelDto>
    {
        [JsonProperty(PropertyName = "snapshot")]
        public LevelSnapshotDto Snapshot { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
