using Catapult.Protocol;
using System;
using System.Diagnostics;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Exception emitted when a request didn't respond before the configured timeout period
    /// See <see cref="NetConnection.Config"/>
    /// </summary>
    public class RequestTimeoutException : TimeoutException
    {
        /// <summary>
        /// The timed-out request is kept only for inspection and is not exposed publicly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Message Request { set; get; }

        public RequestTimeoutException(Message request, Exception innerException)
            : base(
                message: "Timed out waiting for the response to a request",
                innerException: innerException
            ) 
        {
            Request = request;
        }
    }
}
