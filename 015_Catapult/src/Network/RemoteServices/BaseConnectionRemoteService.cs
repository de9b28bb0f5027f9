/*
 * Wraps one pluggable network connection so subclasses can send request/response calls, send
 * one-way messages and observe incoming pushed messages by type. Init must run before anything
 * goes out: it stores the connection decorator and hooks the long-lived incoming-message subject
 * to that connection. Until then, every send path hands back an observable that fails with
 * NetConnectionNotRegisteredException instead of throwing at the call site. Request calls go
 * through an IRequestSender, which receives the message, its config and a delegate that performs
 * the actual connection call.
 */
using System;
using Catapult.Network.Connections;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Exceptions;
using Catapult.Network.Requests;
using Catapult.Network.Utils;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using UniRx;

namespace Catapult.Network.RemoteServices
{
    public abstract class BaseConnectionRemoteService : IConnectionRemoteService
    {
        protected INetConnection Connection => _netConnection?.Connection;
        /// <summary>
        /// False both before Init and while the wrapped connection is in any state other than
        /// Connected.
        /// </summary>
        public bool CanSendRequests => Connection?.State == NetConnectionState.Connected;

        private NetConnectionDecorator _netConnection;
        private IIncomingMessageSubject _incomingMessageSubject;

        protected BaseConnectionRemoteService()
        {
            // Created once per instance and kept across later Init calls, so subscribers from
            // OnIncomingMessage keep their subject.
            _incomingMessageSubject = new IncomingMessageSubject();
        }

        public virtual void Init(NetConnectionDecorator owner)
        {
            // A second Init disposes the connection held so far before switching to the new owner.
            if (_netConnection != null)
            {
                // cannot reuse remote service with a new connection at the moment
                Connection.Dispose();
            }

            _netConnection = owner;
            _incomingMessageSubject.SubscribeToConnection(Connection);
        }

        protected IObservable<TMessage> OnIncomingMessage<TMessage>() where TMessage : Message
        {
            // Every subscriber shares the single subject and sees only messages whose runtime type
            // matches TMessage.
            return _incomingMessageSubject.Subject.OfType<Message, TMessage>();
        }

        protected virtual IObservable<Result<TResponse>> SendRequest<TRequest, TResponse>(IRequestSender sender,
            RequestSenderConfig config, Message<TRequest> message)
        {
            // The null check sits inside the delegate, so it is evaluated when the sender runs the
            // call rather than when this method is called; results are cast to Message for the
            // sender's untyped pipeline and back afterwards.
            return sender.SendRequest(message, config, (msg) =>
            {
                if (_netConnection == null)
                {
                    return CreateThrowObservableForNullClient<Message>(message);
                }

                return Connection.CallAsync<TRequest, TResponse>((Message<TRequest>) msg,
                    config.RequestConfigOverrides).Cast<Result<TResponse>, Message>();
            }).Cast<Message, Result<TResponse>>();
        }

        protected virtual IObservable<Result> SendRequest<TRequest>(IRequestSender sender, RequestSenderConfig config,
            Message<TRequest> message)
        {
            return sender.SendRequest(message, config, (msg) =>
            {
                if (_netConnection == null)
                {
                    return CreateThrowObservableForNullClient<Message>(message);
                }

                return Connection.CallAsync<TRequest>((Message<TRequest>) msg,
                    config.RequestConfigOverrides).Cast<Result, Message>();
            }).Cast<Message, Result>();
        }

        protected IObservable<Unit> SendOneWayMessage(Message message, RequestConfigOverrides overrides = null)
        {
            // Checked eagerly here, yet the failure is still returned as an observable rather than
            // thrown.
            if (_netConnection == null)
            {
                return CreateThrowObservableForNullClient<Unit>(message);
            }

            return Connection.Send(message, OperationType.OneWay, overrides);
        }

        private IObservable<TResponse> CreateThrowObservableForNullClient<TResponse>(Message message)
        {
            // Delivers the error through OnError, so callers handle it like any other failed
            // network call.
            return Observable.Throw<TResponse>(new NetConnectionNotRegisteredException(message));
        }

        /// <summary>
        /// Empty hook for subclasses to reset their own state.
        /// </summary>
        public virtual void OnDisconnected()
        {
        }
    }
}
