using System;
using Catapult.Network.Connections;

namespace Catapult.Network.Exceptions
{
    ///  <summary>
    ///  Emitted for a single request when a connection closes whilst data is being sent/processed (after processing has ended it will throw <see cref="NetException"/>)
    ///  </summary>
    public class RequestCancelledByConnectionClosingException : Exception
    {
        /// <summary>
        /// The cause of the close is carried as the inner exception.
        /// </summary>
        public RequestCancelledByConnectionClosingException(Exception connectionCloseReason)
            : base(message: "Request cancelled because connection closed, see inner exception", innerException: connectionCloseReason)
        { }
    }
}
