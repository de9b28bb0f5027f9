namespace Catapult.Network.Http.Middleware
{
    /// <summary>
    /// Http middleware that sits between RequestSender and HttpSender.
    /// </summary>
    public interface IHttpRequestMiddleware
    {
        /// <summary>
        /// Runs after RequestSender but before HttpSender.
        /// This step will be affected by the request timeout.
        /// </summary>
        /// <param name="request">A reference to the current request.</param>
        /// <param name="headerProvider">The header provider.</param>
        /// <typeparam name="TRequest">The request type.</typeparam>
        void ProcessRequest<TRequest>(ref TRequest request, IHttpHeaderProvider headerProvider) where TRequest : IHttpRequest;
        
        /// <summary>
        /// Runs after HttpSender but before RequestSender.
        /// This step will be affected by the request timeout.
        /// </summary>
        /// <param name="response">A reference to the current request.</param>
        /// <typeparam name="TResponseBody">The response body type.</typeparam>
        void ProcessResponse<TResponseBody>(ref HttpResponse<TResponseBody> response) where TResponseBody : IHttpResponseBody;
    }
}
