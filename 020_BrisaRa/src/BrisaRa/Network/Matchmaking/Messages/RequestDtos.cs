/*
 * Builds outgoing matchmaking requests. Each serializes as a name plus a payload object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class ExecDto
    {
        /// <summary>
        /// The private fields are still serialized because JsonProperty marks them, and no setter
        /// exists, so the name is fixed per class.
        /// </summary>
        [JsonProperty("name")]
        private string _name = "Exec";
        
        [JsonProperty("payload")]
        private Dictionary<string, object> _payload = new Dictionary<string, object>();

        public ExecDto(string command)
        {
            // Serializes as {"name":"Exec","payload":{"command":command}}.
            _payload.Add("command", command);
        }
    }

    public class ReadyDto
    {
        [JsonProperty("name")]
        private string _name = "Ready";
        
        [JsonProperty("payload")]
        private Dictionary<string, object> _payload = new Dictionary<string, object>();

        public ReadyDto(string matchId, bool ready)
        {
            // Payload gets exactly two keys, matchId and ready, with ready written as a JSON
            // boolean.
            _payload.Add("matchId", matchId);
            _payload.Add("ready", ready);
        }
    }

    public class StatusRequestDto
    {
        [JsonProperty("name")]
        public string Name { get; set; } = "StatusRequest";
        
        /// <summary>
        /// Left empty, this serializes as an empty object, {}.
        /// </summary>
        [JsonProperty("payload")]
        public Dictionary<string, object> Payload { get; set; } = new Dictionary<string, object>();
    }
}
