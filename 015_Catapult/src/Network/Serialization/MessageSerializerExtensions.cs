/*
 * Turns a byte segment into a Message without throwing. Any deserialization exception is logged as
 * a warning and reported as false, with a null message.
 */
using System;
using System.IO;
using Catapult.Logging;
using Catapult.Protocol;

namespace Catapult.Network.Serialization
{
    public static class MessageSerializerExtensions
    {
        public static bool TryDeserialize(this IMessageSerializer serializer, ArraySegment<byte> data, out Message message)
        {
            try
            {
                // The stream reads the segment's slice of the underlying array in place, starting
                // at its offset.
                using (var ms = new MemoryStream(data.Array, data.Offset, data.Count))
                {
                    message = serializer.Deserialize<Message>(ms);
                }

                return true;
            }
            catch(Exception ex)
            {
                NetworkLogger.Warning("Failed to deserialize input stream, error: {error}", ex.ToString());
                message = null;
                return false;
            }
        }
    }
}
