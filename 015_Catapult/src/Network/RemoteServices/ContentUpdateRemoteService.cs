/*
 * Exposes content-update notifications pushed over the connection as an observable stream,
 * filtered from all incoming messages by type.
 */
using System;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using UniRx;

namespace Catapult.Network.RemoteServices
{
    public class ContentUpdateRemoteService : BaseConnectionRemoteService, IContentUpdateRemoteService
    {
        public IObservable<Message<ContentUpdateNotification>> OnContentUpdateNotificationReceived =>
            OnIncomingMessage<Message<ContentUpdateNotification>>();
    }
}
