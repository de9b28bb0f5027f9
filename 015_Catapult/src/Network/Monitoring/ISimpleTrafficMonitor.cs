using System;

namespace Catapult.Network.Monitoring
{
    /// <summary>
    /// A monitor that monitors http requests.
    /// </summary>
    public interface ISimpleTrafficMonitor
    {
        /// <summary>
        /// To be called when a request is queued.
        /// </summary>
        /// <param name="method">The http method.</param>
        /// <param name="requestType">The request type.</param>
        /// <param name="host">The host</param>
        /// <param name="endpoint">The endpoint</param>
        /// <param name="headers">The headers.</param>
        /// <param name="body">The body.</param>
        /// <param name="bodyBytesSize">The size of the body in bytes.</param>
        string HandleRequestQueued(string method, Type requestType, string host, string endpoint, string headers, string body, int bodyBytesSize);
        
        /// <summary>
        /// To be called when a request errors.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="error">The error.</param>
        void HandleRequestError(string requestId, Exception error);

        /// <summary>
        /// To be called when a request has been sent.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        void HandleRequestSent(string requestId);

        /// <summary>
        /// To be called when a successful response arrives.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="responseType">The response type.</param>
        /// <param name="headers">The headers.</param>
        /// <param name="body">The body.</param>
        /// <param name="bodyBytesSize">The size of the body in bytes.</param>
        void HandleSuccessfulResponse(string requestId, Type responseType, string headers, string body, int bodyBytesSize);
        
        /// <summary>
        /// To be called when an error response arrives.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="responseType">The response type.</param>
        /// <param name="headers">The headers.</param>
        /// <param name="body">The error body.</param>
        /// <param name="bodyBytesSize">The size of the body in bytes.</param>
        /// <param name="errorDetails">Details about the error, if any.</param>
        void HandleErrorResponse(string requestId, Type responseType, string headers, string body, int bodyBytesSize, string errorDetails);
    }
}
