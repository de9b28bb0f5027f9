// Stand-in for Hazel's UDP connection: only the debug simulator slot its connections would read.
using Hazel.DebugExtensions;

namespace Hazel.Udp
{
    public abstract class UdpConnection
    {
        public static NetworkSimulator Debug_NetworkSimulator { get; set; }
    }
}
