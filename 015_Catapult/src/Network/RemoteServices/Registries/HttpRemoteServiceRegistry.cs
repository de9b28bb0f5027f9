/*
 * Registry for services that talk over HTTP.
 */
namespace Catapult.Network.RemoteServices.Registries
{
    public class HttpRemoteServiceRegistry : BaseRemoteServiceRegistry<IHttpRemoteService>
    {
    }
}
