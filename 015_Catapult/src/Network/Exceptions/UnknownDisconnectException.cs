/*
 * Exception for a disconnect whose cause cannot be determined.
 */
using System;

namespace Catapult.Network.Exceptions
{
    public class UnknownDisconnectException : Exception
    {
        public UnknownDisconnectException()
            : base("Disconnected for unknown reason")
        { }
    }
}
