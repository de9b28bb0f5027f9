/*
 * Registry for services that talk over a network connection.
 */
namespace Catapult.Network.RemoteServices.Registries
{
    public class ConnectionRemoteServiceRegistry : BaseRemoteServiceRegistry<IConnectionRemoteService>
    {
    }
}
