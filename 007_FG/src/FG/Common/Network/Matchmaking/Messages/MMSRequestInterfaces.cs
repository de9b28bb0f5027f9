/*
 * JSON shapes for matchmaking error messages, mapped by Newtonsoft attributes: an outer object
 * with a name and a payload, and the payload holds a code string and a reason string.
 */
using MIVAREX.Utility;
using Rennelor.Strings;
using Newtonsoft.Json;

namespace FG.Common.Network.Matchmaking.Messages
{
    public class MMSErrorDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }
    }

    public class ErrorMessageDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("payload")]
        public MMSErrorDto Payload { get; set; }
    }
}
