/*
 * Wraps one outgoing message and its send attempts. Each Send runs the message through a
 * correlation-header middleware built from the activity ID, then through the configured
 * middleware, and hands it to the supplied spawner. Each reply goes back through the same
 * middleware in reverse order. The attempt count and the last result feed the retry-policy queries
 * made between attempts.
 */
using System;
using Catapult.Network.Exceptions;
using Catapult.Network.Requests.Middleware;
using Catapult.Protocol;
using UniRx;
using UnityEngine;

namespace Catapult.Network.Requests
{
    public class ActiveRequest : IActiveRequest
    {
        private readonly Func<Message, IObservable<Message>> _sendOperationSpawner;
        private readonly RequestSenderConfig _config;
        private readonly AddCorrelationHeaderRequestMiddleware _correlationHeaderMiddleware;
        private Message _requestMessage;
        /// <summary>
        /// Raised when Send is called, not when its observable is subscribed.
        /// </summary>
        private int _sendAttempts;

        public Guid ActivityId { get; private set; }
        public Message Result { get; private set; }
        public Message RequestMessage => _requestMessage;
        /// <summary>
        /// Zero after the first Send, so the third attempt reports 2 to the retry policy.
        /// </summary>
        private int RetryCount => _sendAttempts - 1;

        public ActiveRequest(Func<Message, IObservable<Message>> sendOperationSpawner, RequestSenderConfig config, Message request, Guid activityId)
        {
            _sendOperationSpawner = sendOperationSpawner;
            _config = config;
            _requestMessage = request;
            ActivityId = activityId;

            _correlationHeaderMiddleware = new AddCorrelationHeaderRequestMiddleware(ActivityId);
        }

        public IObservable<Message> Send()
        {
            // Cleared so ShouldRetryAfterResult answers false until this attempt's reply arrives.
            Result = null;

            // The message is held by ref, so each later Send runs every middleware again on the
            // message as the last attempt left it.
            _correlationHeaderMiddleware.ProcessRequest(ref _requestMessage);
            foreach(var middleware in _config.Middleware)
            {
                middleware.ProcessRequest(ref _requestMessage);
            }

            _sendAttempts++;
            return _sendOperationSpawner(_requestMessage).Select(result => { ProcessResult(ref result); return result; });
        }

        private void ProcessResult(ref Message result)
        {
            // Walking backwards unwinds responses in reverse request order, so the correlation
            // middleware, first going out, runs last coming in.
            for(var i = _config.Middleware.Count - 1; i >= 0; i--)
            {
                _config.Middleware[i].ProcessResponse(ref result);
            }

            _correlationHeaderMiddleware.ProcessResponse(ref result);

            Result = result;
        }

        public bool ShouldRetryAfterResult()
        {
            if(Result is IResult result)
            {
                return _config.RetryPolicy.ShouldRetry(result, RetryCount);
            }

            return false;
        }

        public bool ShouldRetryAfterError(Exception error)
        {
            return _config.RetryPolicy.ShouldRetry(error, RetryCount);
        }

        public TimeSpan GetRetryDelay()
        {
            return _config.RetryPolicy.GetRetryDelay(RetryCount);
        }

        public override string ToString()
        {
            return _requestMessage.ToString();
        }
    }
}
