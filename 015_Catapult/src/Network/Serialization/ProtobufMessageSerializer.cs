/*
 * Serializes through a protobuf type model.
 */
using System.IO;
using ProtoBuf.Meta;

namespace Catapult.Network.Serialization
{
    public class ProtobufMessageSerializer : IMessageSerializer
    {
        private readonly TypeModel _model;

        public ProtobufMessageSerializer(TypeModel model)
        {
            _model = model;
        }

        public byte[] Serialize<T>(T message)
        {
            // ToArray returns a copy sized to the written bytes.
            using (var ms = new MemoryStream())
            {
                _model.Serialize(ms, message);
                return ms.ToArray();
            }
        }

        public T Deserialize<T>(MemoryStream stream)
        {
            // Always reads a Protocol.Message whatever T is, so a T that Message can't be cast to
            // throws at the cast.
            return (T)_model.Deserialize(stream, null, typeof(Protocol.Message));
        }
    }
}
