// Stand-in for the engine's networking (UNet) connection: the last send's transport error; sends go out at once, so there is nothing buffered to flush.
namespace UnityEngine.Networking
{
    public partial class NetworkConnection
    {
        public NetworkError lastError { get; internal set; }

        public void FlushChannels() { }
    }
}
