/*
 * Holds a session-assignment message, whose payload carries only the id of the match the client
 * was assigned to.
 */
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class SessionAssignmentDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("payload")]
        public SessionAssignmentPayload Payload { get; set; }
        
        public class SessionAssignmentPayload
        {
            [JsonProperty("matchId")]
            public string MatchId { get; set; }
        }
    }
}
