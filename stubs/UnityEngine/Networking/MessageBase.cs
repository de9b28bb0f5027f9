// Stand-in for the engine's networking (UNet) message base: a message writes itself to and reads itself from a stream.
namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Deserialize(NetworkReader reader) { }
        public virtual void Serialize(NetworkWriter writer) { }
    }
}
