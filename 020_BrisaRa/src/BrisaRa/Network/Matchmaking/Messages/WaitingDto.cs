/*
 * Holds a waiting message, with a name and a payload giving the state plus total and connected
 * player counts.
 */
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class WaitingDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("payload")]
        public WaitingPayload Payload { get; set; }

        public class WaitingPayload
        {
            [JsonProperty("state")]
            public string State { get; set; }
            
            [JsonProperty("totalPlayers")]
            public int TotalPlayers { get; set; }
            
            /// <summary>
            /// Read alongside TotalPlayers, so the two give how many players are still to connect.
            /// </summary>
            [JsonProperty("connectedPlayers")]
            public int ConnectedPlayers { get; set; }
        }
    }
}
