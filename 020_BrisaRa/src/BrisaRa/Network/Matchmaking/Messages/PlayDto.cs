/*
 * Holds a "Play" style matchmaking message, with a name and a payload carrying a session id and
 * match id, mapped to JSON keys by Newtonsoft attributes.
 */
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class PlayDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("payload")]
        public PlayPayload Payload { get; set; }
        
        public class PlayPayload
        {
            [JsonProperty("sessionId")]
            public string SessionId { get; set; }
            
            [JsonProperty("matchId")]
            public string MatchId { get; set; }
        }
    }
}
