/*
 * Two Exception subclasses that carry only a message, so callers can catch the two
 * connection-ending cases separately by type.
 */
using System;

namespace FG.Common.Network.Exceptions
{
    public class ManuallyClosedConnection : Exception
    {
        public ManuallyClosedConnection(string error) : base(error)
        {
        }
    }

    public class OtherPartyDisconnectedException : Exception
    {
        public OtherPartyDisconnectedException(string error) : base(error)
        {
        }
    }
}
