using Catapult.Protocol;

namespace Catapult.Network.Requests.Middleware
{
    /// <summary>
    /// A middleware that handles pre and post requests.
    /// </summary>
    public interface IRequestMiddleware
    {
        /// <summary>
        /// Is invoked before the request is sent.
        /// </summary>
        /// <param name="message">A reference the message.</param>
        void ProcessRequest(ref Message message);

        /// <summary>
        /// Invoked before the response is sent.
        /// </summary>
        /// <param name="response">A reference the message.</param>
        void ProcessResponse(ref Message response);
    }
}
