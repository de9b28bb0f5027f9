/*
 * Converts objects to and from JSON text with Newtonsoft.Json; both read paths return the caller's
 * default when there is nothing to parse.
 */
using System.Text;
using Debug = UnityEngine.Debug;
using Newtonsoft.Json;

namespace DeviceIO.KeyStorage
{
    public class JsonDataFormatter : IDataFormatter
    {
        public string Serialize(object serializableObject)
        {
            var serializedDataString = JsonConvert.SerializeObject(serializableObject);
            return serializedDataString;
        }

        public T Deserialize<T>(string serializedData, T defaultReturnValue)
        {
            if (string.IsNullOrEmpty(serializedData))
            {
                return defaultReturnValue;
            }

            var deserializedObject = JsonConvert.DeserializeObject<T>(serializedData);
            return deserializedObject;
        }

        public T Deserialize<T>(byte[] bytes, T defaultReturnValue)
        {
            // Bytes are taken as UTF-8 text, so an empty array becomes an empty string and returns
            // the default.
            string serializedData = Encoding.UTF8.GetString(bytes);
            return Deserialize(serializedData, defaultReturnValue);
        }
    }
}
