// Stand-in for the engine's networking (UNet) system messages, reached as NetworkSystem.<Message> from code that
// imports UnityEngine.Networking: the error message carries the transport's error code.
namespace UnityEngine.Networking
{
    public static class NetworkSystem
    {
        public class ErrorMessage : MessageBase
        {
            public int errorCode;

            public override void Deserialize(NetworkReader reader) => errorCode = reader.ReadUInt16();
            public override void Serialize(NetworkWriter writer) => writer.Write((ushort)errorCode);
        }
    }
}
