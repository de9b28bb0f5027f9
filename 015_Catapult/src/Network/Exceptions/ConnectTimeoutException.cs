using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Emitted when an attempt to connect to a server times out
    /// </summary>
    public class ConnectTimeoutException : TimeoutException
    {
        /// <summary>
        /// Keeps the underlying failure as the inner exception; callers can catch either this or
        /// TimeoutException.
        /// </summary>
        public ConnectTimeoutException(Exception innerException)
            : base(
                message: "Timed out whilst trying to connect to the server",
                innerException: innerException
            )
        { }
    }
}
