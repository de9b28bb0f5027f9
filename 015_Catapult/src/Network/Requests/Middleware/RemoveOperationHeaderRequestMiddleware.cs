/*
 * Strips the OperationHeader from each outgoing request and leaves responses untouched.
 */
namespace Catapult.Network.Requests.Middleware
{
    using Protocol;
    using Protocol.Headers;

    public class RemoveOperationHeaderRequestMiddleware : IRequestMiddleware
    {
        public void ProcessRequest(ref Message message)
        {
            message.RemoveHeader<OperationHeader>();
        }

        public void ProcessResponse(ref Message response)
        {
        }
    }
}
