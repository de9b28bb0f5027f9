// Stand-in for the engine's networking (UNet) connection: per-channel options are held as set; sends go out at once,
// so no packet waits in a channel queue.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public enum ChannelOption { MaxPendingBuffers = 1, AllowFragmentation = 2, MaxPacketSize = 3 }

    public partial class NetworkConnection
    {
        private readonly Dictionary<(int, ChannelOption), int> m_ChannelOptions = new Dictionary<(int, ChannelOption), int>();

        public int ReliablePacketQueue => 0;
        public int UnreliablePacketQueue => 0;

        public bool SetChannelOption(int channelId, ChannelOption option, int value)
        {
            if (channelId < 0) return false;
            m_ChannelOptions[(channelId, option)] = value;
            return true;
        }
    }
}
