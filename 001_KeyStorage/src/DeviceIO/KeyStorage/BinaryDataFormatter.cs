/*
 * Turns an object graph into a Base64 string with BinaryFormatter and back again, returning the
 * caller's default for empty input. The key upgrader uses it to read values stored in the binary
 * layout.
 */
#pragma warning disable 618 // Suppressing BinaryFormatter obsolete warnings.

using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Debug = UnityEngine.Debug;

namespace DeviceIO.KeyStorage
{
    public class BinaryDataFormatter: IDataFormatter
    {
        /// <summary>
        /// One static formatter is shared by every instance and by both directions.
        /// </summary>
        private static readonly BinaryFormatter binaryFormatter = new BinaryFormatter();

        public string Serialize(object serializableObject)
        {
            string serializedDataString = null;
            using (var memoryStream = new MemoryStream())
            {
                binaryFormatter.Serialize(memoryStream, serializableObject);
                byte[] serializedDataBytes = memoryStream.ToArray();
                serializedDataString = Convert.ToBase64String(serializedDataBytes);
            }

            return serializedDataString;
        }

        public T Deserialize<T>(string serializedData, T defaultReturnValue)
        {
            // Throws FormatException on text that is not Base64; an empty string yields an empty
            // array and so returns the default.
            byte[] bytes = Convert.FromBase64String(serializedData);
            return Deserialize(bytes, defaultReturnValue);
        }

        public T Deserialize<T>(byte[] bytes, T defaultReturnValue)
        {
            if (bytes.Length == 0)
            {
                return defaultReturnValue;
            }

            using (var memoryStream = new MemoryStream(bytes))
            {
                return (T)binaryFormatter.Deserialize(memoryStream);
            }
        }
    }
}
