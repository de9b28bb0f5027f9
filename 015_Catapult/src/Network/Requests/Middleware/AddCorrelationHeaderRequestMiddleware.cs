/*
 * Stamps every outgoing request with a CorrelationHeader holding the id fixed at construction, so
 * one instance serves a single activity; responses pass through unchanged.
 */
namespace Catapult.Network.Requests.Middleware
{
    using System;
    using Protocol;
    using Protocol.Headers;

    public class AddCorrelationHeaderRequestMiddleware : IRequestMiddleware
    {
        private Guid _activityId;
        public AddCorrelationHeaderRequestMiddleware(Guid activityId)
        {
            _activityId = activityId;
        }

        public void ProcessRequest(ref Message message)
        {
            message.AttachHeader(new CorrelationHeader(_activityId));
        }

        public void ProcessResponse(ref Message response)
        {

        }
    }
}
