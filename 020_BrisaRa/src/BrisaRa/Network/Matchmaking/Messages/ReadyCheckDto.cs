/*
 * Holds a ready-check matchmaking message, with the match, check state, time limit, the player's
 * own answer and player counts. A nested converter maps the status string to and from the
 * ReadyCheckStatus enum.
 */
using System;
using Newtonsoft.Json;

namespace BrisaRa.Network.Matchmaking.Messages
{
    public class ReadyCheckDto
    {
        [JsonProperty("name")] 
        public string Name { get; set; }

        [JsonProperty("payload")]
        public ReadyCheckPayload Payload { get; set; }
        
        public class ReadyCheckPayload
        {
            [JsonProperty("state")]
            public string State { get; set; }
            
            [JsonProperty("matchId")]
            public string MatchId { get; set; }
            
            /// <summary>
            /// The converter lets a lowercase JSON string such as "passed" fill the enum.
            /// </summary>
            [JsonProperty("status")]
            [JsonConverter(typeof(ReadyCheckStatusConverter))]
            public ReadyCheckStatus Status { get; set; }
            
            [JsonProperty("durationSec")]
            public int DurationSec { get; set; }
            
            [JsonProperty("ready")]
            public bool Ready { get; set; }
            
            [JsonProperty("responded")]
            public bool Responded { get; set; }
            
            [JsonProperty("totalPlayers")]
            public int TotalPlayers { get; set; }
            
            [JsonProperty("readyPlayers")]
            public int ReadyPlayers { get; set; }
            
            [JsonProperty("unreadyPlayers")]
            public int UnreadyPlayers { get; set; }
        }

        public class ReadyCheckStatusConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(ReadyCheckStatus);
            }

            /// <summary>
            /// Casts the token's value to string and parses it with case ignored, so "timed_out"
            /// becomes TIMED_OUT. A string that names no member makes Enum.Parse throw
            /// ArgumentException, and a null value makes it throw ArgumentNullException.
            /// </summary>
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var stringValue = (string)reader.Value;
                return Enum.Parse(typeof(ReadyCheckStatus), stringValue, true);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes the member name in lowercase, for example TIMED_OUT as "timed_out", which
                // ReadJson reads back to the same member.
                writer.WriteValue(value.ToString().ToLower());
            }
        }

        public enum ReadyCheckStatus
        {
            ACTIVE,
            FAILED,
            PASSED,
            TIMED_OUT
        }
    }
}
