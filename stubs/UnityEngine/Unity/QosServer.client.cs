// Stand-in: the region and location a discovered QoS server belongs to, as the game's ping results name them.
namespace Unity.Networking.QoS
{
    public partial struct QosServer
    {
        public string regionid;
        public long locationid;
    }
}
