/*
 * Holds a queued matchmaking message: the queue state, the ticket id, the number of players in the
 * queue, the estimated wait and a status map.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class QueuedDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("payload")]
        public QueuedPayload Payload { get; set; }
        
        public class QueuedPayload
        {
            [JsonProperty("state")]
            public string State { get; set; }
            
            [JsonProperty("ticketId")]
            public string TicketId { get; set; }
        
            [JsonProperty("queuedPlayers")]
            public int QueuedPlayers { get; set; }
        
            /// <summary>
            /// The wait is in seconds, held as a double, so fractions are kept.
            /// </summary>
            [JsonProperty("estimatedWaitSec")]
            public double EstimatedWaitSec { get; set; }
        
            /// <summary>
            /// Free-form string-to-string map. No keys are checked here.
            /// </summary>
            [JsonProperty("status")]
            public Dictionary<string, string> Status { get; set; }
        }
    }
}
