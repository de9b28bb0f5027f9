using System;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Requests
{
    /// <summary>
    /// Owns a message subject and disposes it with this object.
    /// </summary>
    public class IncomingMessageSubject : IIncomingMessageSubject
    {
        private IDisposable _subscription;

        public Subject<Message> Subject { get; private set; }

        public IncomingMessageSubject()
        {
            Subject = new Subject<Message>();
        }

        public void Dispose()
        {
            // The subscription field is never assigned in this type, so this check normally skips.
            if(_subscription != null)
            {
                _subscription.Dispose();
            }
            
            Subject.Dispose();
        }
    }
}
