using System.IO;
using Catapult.Protocol;

namespace Catapult.Network.Serialization
{
    /// <summary>
    /// A message serializer abstraction.
    /// </summary>
    public interface IMessageSerializer
    {
        /// <summary>
        /// Serializes an object into a byte array.
        /// </summary>
        /// <param name="message">The message to be serialized.</param>
        /// <typeparam name="T">The type of message, which must be a message or composite message.</typeparam>
        /// <returns>A byte array containing the serialized data.</returns>
        byte[] Serialize<T>(T message);
        
        /// <summary>
        /// Deserializes the object being read off the stream.
        /// </summary>
        /// <param name="stream">A byte stream containing the serialized message.</param>
        /// <typeparam name="T">The type of message, which must be a message or composite message.</typeparam>
        /// <returns>The deserialized message.</returns>
        T Deserialize<T>(MemoryStream stream);
    }
}
