/*
 * Generic base for remote service decorators that forwards CanSendRequests, Init and
 * OnDisconnected to the wrapped service.
 */
using Catapult.Network.Connections.Decorator;
using Catapult.Network.RemoteServices;

namespace BrisaRa.CatapultServices
{
    public abstract class DecoratorRemoteService<T> : IConnectionRemoteService where T : IConnectionRemoteService
    {
        public bool CanSendRequests => _remoteService.CanSendRequests;
        /// <summary>
        /// Protected so subclasses can forward their remaining members to the same wrapped
        /// instance.
        /// </summary>
        protected T _remoteService;

        public DecoratorRemoteService(T remoteService)
        {
            _remoteService = remoteService;
        }

        public void Init(NetConnectionDecorator owner)
        {
            _remoteService.Init(owner);
        }

        public void OnDisconnected()
        {
            _remoteService.OnDisconnected();
        }
    }
}
