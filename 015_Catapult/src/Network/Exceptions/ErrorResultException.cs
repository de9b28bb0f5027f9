using Catapult.Logging;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using System;
using System.Diagnostics;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when Rain responds to a request with an error result
    /// These can be processed in your code by catching this exception for individual requests
    /// </summary>
    public class ErrorResultException : Exception
    {
        /// <summary>
        /// The innermost codes are stored privately and hidden from the debugger; only the
        /// top-level codes are public.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int RootErrorCode { set; get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? RootServerCode { set; get; }
        
        public Message Request { get; private set; }

        public IResult Result { get; private set; }

        public int ErrorCode { get; private set; }
        
        public int? ServerCode { get; private set; }

        /// <summary>
        /// Core constructor, used when parsing a result with an error value
        /// </summary>
        /// <param name="message">Human readable message of the error</param>
        /// <param name="errorCode">Message-specific error code</param>
        /// <param name="serverCode">Code emitted by the server to indicate what went wrong when processing a request</param>
        /// <param name="request">Request that was sent to the server</param>
        /// <returns>Error Response Exception</returns>
        private ErrorResultException(string message, IResult result, int errorCode, int rootErrorCode, int? serverCode, int? rootServerCode, Message request = null)
            : base(message)
        {
            Request = request;
            Result = result;
            ErrorCode = errorCode;
            RootErrorCode = rootErrorCode;
            ServerCode = serverCode;
            RootServerCode = rootServerCode;
        }

        /// <summary>
        /// Create a new exception object based on the error information within the specified result
        /// optionally associating the request (creates a better debug experience, but not required)
        /// </summary>
        /// <param name="result">Response received from the server</param>
        /// <param name="request">Request sent</param>
        public static ErrorResultException Create(IResult result, Message request = null)
        {
            // Codes default to -1 and null when result.Error is null, so the exception can still
            // be built.
            GetDetailsFromErrorDescription(
                result.Error,
                out int errorCode,
                out int rootErrorCode,
                out int? serverCode,
                out int? rootServerCode
            );

            // Every request field is null-conditional, so a missing request leaves blanks in the
            // message instead of throwing.
            var message = $"ErrorResultException: Type: {request?.GetTypeName()} " +
                          $"ActivityId: {request?.GetCorrelationId()} RequestId: {request?.GetRequestId()} " +
                          $"ErrorCode: ({errorCode}) {result.Error?.ErrorString} ServerCode: {serverCode} Message: {result.Error?.Message}";
            
            
            return new ErrorResultException(message, result, errorCode, rootErrorCode, serverCode, rootServerCode, request);
        }
        
        /// <summary>
        /// For some reason the rain error description object has nested errors, once you get to the innermost
        /// one you'll have more detailed error messages
        /// </summary>
        /// <param name="error">Top level rain error object</param>
        /// <param name="errorCode">Error code sent for top-level error</param>
        /// <param name="rootErrorCode">Error code sent for the innermost error</param>
        /// <param name="serverCode">Server code sent for top-level error</param>
        /// <param name="rootServerCode">Server code sent for the innermost error</param>
        private static void GetDetailsFromErrorDescription(ErrorDescription error, out int errorCode, out int rootErrorCode, out int? serverCode, out int? rootServerCode)
        {
            // These defaults remain when error is null: both codes are -1 and both server codes
            // are null.
            errorCode = rootErrorCode = -1;
            rootServerCode = serverCode = default(int?);
            
            if(error == null)
            {
                NetworkLogger.Warning("Created an ErrorResultException with a null ErrorDescription");
                return;
            }
            
            // Top level error
            errorCode = error.ErrorCode;
            
            // The root server code starts as the top-level one, so with no nesting both values
            // match.
            if (error.Details != null)
            {
                serverCode = error.Details.ServerCode;
                rootServerCode = serverCode;
            }

            // Go through nested error till we get to the innermost then return that error
            while (error != null)
            {
                rootErrorCode = error.ErrorCode;
                
                // Stopping at an error without Details keeps that error's code as the root.
                if (error.Details != null)
                {
                    rootServerCode = error.Details.ServerCode;
                    error = error.Details.Inner;
                }
                else
                {
                    // The top level message is all we have (this is most common)
                    break;
                }
            }
        }
    }
}
