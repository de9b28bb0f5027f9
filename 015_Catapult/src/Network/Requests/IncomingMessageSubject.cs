/*
 * Feeds messages from the current connection's received-operation stream into one long-lived
 * Subject. Because the Subject is subscribed as an observer, completion or error from that stream
 * also ends the Subject.
 */
using System;
using Catapult.Network.Connections;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Requests
{
    public class IncomingMessageSubject : IIncomingMessageSubject
    {
        private IDisposable _subscription;

        public Subject<Message> Subject { get; private set; }

        public IncomingMessageSubject()
        {
            Subject = new Subject<Message>();
        }

        public void SubscribeToConnection(INetConnection connection)
        {
            // Dropping the old subscription means only the latest connection feeds the Subject.
            _subscription?.Dispose();
            _subscription = connection.OperationReceivedEvent.Subscribe(Subject);
        }

        public void Dispose()
        {
            if(_subscription != null)
            {
                _subscription.Dispose();
            }
            
            Subject.Dispose();
        }
    }
}
