// Stand-in for Hazel's debug network simulator: it keeps the latency, drop and block settings a debug menu
// sets for each direction; the stand-in's transport does not act on them.
namespace Hazel.DebugExtensions
{
    public class NetworkSimulator
    {
        public class DirectionalSimulator
        {
            public int PacketLatencyMs { get; set; }
            public int PacketLatencyVariationMs { get; set; }
            public int PacketDropPercent { get; set; }
            public bool ShouldBlockMessages { get; set; }
        }

        public DirectionalSimulator Incoming { get; } = new DirectionalSimulator();
        public DirectionalSimulator Outgoing { get; } = new DirectionalSimulator();
    }
}
