/*
 * Exposes a host's address as a single Uri string.
 */
namespace Catapult.Network.Connections.Config
{
    public interface INetworkHost
    {
        string Uri { get; }
    }
}
