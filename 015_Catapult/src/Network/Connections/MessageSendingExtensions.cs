/*
 * Typed wrappers over request sending: each CallAsync sends the message through SendRequestAsync
 * and casts each emitted reply to Result<TReply> when a reply payload is expected, or to a plain
 * Result when it is not.
 */
namespace Catapult.Network.Connections
{
    using Catapult.Network.Requests;
    using Catapult.Protocol;

    using System;

    using UniRx;

    public static class MessageSendingExtensions
    {
        public static IObservable<Result<TReply>> CallAsync<TRequest, TReply>(this INetConnection connection, Message<TRequest> message, RequestConfigOverrides configOverrides = null)
        {
            return connection.SendRequestAsync(message, configOverrides).Cast<Result<TReply>>();
        }

        public static IObservable<Result> CallAsync<TRequest>(this INetConnection connection, Message<TRequest> message, RequestConfigOverrides configOverrides = null)
        {
            return connection.SendRequestAsync(message, configOverrides).Cast<Result>();
        }
    }
}
