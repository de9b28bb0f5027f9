/*
 * Raised when a request is sent through a remote service before its connection decorator is
 * registered; the message names the request's message type.
 */
using Catapult.Network.Connections.Decorator;
using Catapult.Protocol;
using System;

namespace Catapult.Network.Exceptions
{
    public class NetConnectionNotRegisteredException : Exception
    {
        public NetConnectionNotRegisteredException(Message message)
            : base($"{nameof(NetConnectionDecorator)} instance has not been registered with RemoteService yet, unable to send request of type {message.GetTypeName()}. Make sure to register your RemoteService with the NetClient first") { }
    }
}
