/*
 * Signals an INetworkHost that the code does not handle; the message embeds the host's string
 * form.
 */
using System;
using Catapult.Network.Connections.Config;


namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Exception caused when a new
    /// </summary>
    public class UnhandledNetworkHostTypeException : Exception
    {
        public UnhandledNetworkHostTypeException(INetworkHost networkHost)
            : base($"INetworkHost of type '{networkHost}' is not handled")
        {
        }
    }
}
