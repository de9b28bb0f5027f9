using System;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;

namespace Catapult.Network.RemoteServices
{
    /// <summary>
    /// A remote service that will fetch automatically fetch content when any of the user's player recipes have been updated.
    /// </summary>
    public interface IContentUpdateRemoteService : IConnectionRemoteService
    {
        /// <summary>
        /// Happens when content update notification is received.
        /// </summary>
        IObservable<Message<ContentUpdateNotification>> OnContentUpdateNotificationReceived { get; }
    }
}
