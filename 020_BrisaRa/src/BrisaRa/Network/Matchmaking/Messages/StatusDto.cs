/*
 * Holds a status message, with a name and a payload reporting the queued player count and the
 * state.
 */
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class StatusDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("payload")]
        public StatusPayload Payload { get; set; }
        
        public class StatusPayload
        {
            /// <summary>
            /// Held as a string here, while QueuedPayload holds the same key as an int.
            /// </summary>
            [JsonProperty("queuedPlayers")]
            public string QueuedPlayers { get; set; }
            
            [JsonProperty("state")]
            public string State { get; set; }
        }
    }
}
