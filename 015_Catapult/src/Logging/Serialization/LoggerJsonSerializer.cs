using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Catapult.Logging.Serialization
{
    public class LoggerJsonSerializer : IJsonSerializer
    {
        public JsonSerializerSettings Settings { get; private set; }

        public LoggerJsonSerializer()
        {
#if DEBUG
            Settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = TypeNameHandling.Auto
            };

            Settings.Converters.Add(new StringEnumConverter());
#endif
        }

        public string SerializeObject(object value)
        {
            var formattedMessage = JsonConvert.SerializeObject(value, Settings);
            return formattedMessage;
        }
    }
}
