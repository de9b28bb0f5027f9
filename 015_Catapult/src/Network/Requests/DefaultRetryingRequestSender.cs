using System;
using System.Collections.Generic;
using Catapult.Network.Exceptions;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Requests
{
    /// <summary>
    /// Sends requests and resends them after a policy-given delay until success, a non-retryable
    /// failure, or cancellation.
    /// </summary>
    public class DefaultRetryingRequestSender : IRequestSender
    {
        private readonly Dictionary<Guid, IActiveRequest> _activeRequests;
        private readonly Dictionary<Guid, IDisposable> _retryDelaySubs;

        public DefaultRetryingRequestSender()
        {
            _activeRequests = new Dictionary<Guid, IActiveRequest>(8);
            _retryDelaySubs = new Dictionary<Guid, IDisposable>(8);
        }

        /// <summary>
        /// Send a request through the request manager
        /// </summary>
        /// <param name="message">Message to use for making request</param>
        /// <param name="config">Configuration to use for sending this request</param>
        /// <param name="sendOperationSpawner">Used to spawn an IObservable to send the request, should probably take advantage of <see cref="IConnectionRemoteService"/>.SendRequestAsync to do so</param>
        /// <param name="activityId">Optional, provide an activity ID to use for this request, if <see cref="activityId"/> is null, a random ID is created</param>
        /// <returns>An observable which will publish the response from the server (including the Message.ActivityId) or error info</returns>
        public IObservable<Message> SendRequest(Message message, RequestSenderConfig config,
            Func<Message, IObservable<Message>> sendOperationSpawner, Guid? activityId = null)
        {
            // The id doubles as the dictionary key, so reusing an id still in flight makes Add
            // throw.
            activityId = activityId ?? Guid.NewGuid();
            var request = new ActiveRequest(sendOperationSpawner, config, message, activityId.Value);
            _activeRequests.Add(activityId.Value, request);

            // Each subscription starts its own send chain, so subscribing twice sends the request
            // twice.
            return Observable.Create<Message>(observer => SendRequestCore(request, observer))
                .DoOnCancel(() =>
                {
                    // Only this request's pending retry timer is cancelled here.
                    IDisposable retryDelaySub;
                    if(_retryDelaySubs.TryGetValue(request.ActivityId, out retryDelaySub))
                    {
                        retryDelaySub.Dispose();
                        _retryDelaySubs.Remove(request.ActivityId);
                    }
                });
        }

        /// <summary>
        /// The inner send subscription is returned only for the first attempt; later attempts are
        /// started from the timer and are not tied to this disposable.
        /// </summary>
        private IDisposable SendRequestCore(ActiveRequest request, IObserver<Message> observer)
        {
            return request.Send().Subscribe(result =>
            {
                if(result is IResult resultObj)
                {
                    // Success hands the response on once and completes; the request leaves the
                    // table before observers run.
                    if(resultObj.IsSuccess)
                    {
                        RemoveRequest(request);
                        observer.OnNext(result);
                        observer.OnCompleted();
                    }
                    else if(request.ShouldRetryAfterResult())
                    {
                        Logging.NetworkLogger.Information("Error code encountered making request with id '{id}', will retry request after a delay. Code: {errorCode}",
                            request.ActivityId.ToString(), resultObj.GetErrorCode());
                        RetryRequestAfterDelay(request, observer);
                    }
                    else
                    {
                        RemoveRequest(request);
                        // A failure the policy won't retry becomes an exception carrying the
                        // result and the request that caused it.
                        var ex = ErrorResultException.Create(resultObj, request.RequestMessage);
                        observer.OnError(ex);
                    }
                }
                else
                {
                    // no error handling, the operation spawner will need to handle error handling
                    RemoveRequest(request);
                    observer.OnNext(result);
                    observer.OnCompleted();
                }
            }, error =>
            {
                // Transport exceptions go through the same policy with the same attempt counter as
                // error results.
                if(request.ShouldRetryAfterError(error))
                {
                    Logging.NetworkLogger.Information("Exception encountered making request with id '{id}', will retry request after a delay. Error: {error}",
                        request.ActivityId.ToString(), error);
                    RetryRequestAfterDelay(request, observer);
                }
                else
                {
                    RemoveRequest(request);
                    observer.OnError(error);
                }
            });
        }

        private void RetryRequestAfterDelay(ActiveRequest request, IObserver<Message> observer)
        {
            var retryDelay = request.GetRetryDelay();
            Logging.NetworkLogger.Information("Retrying request with id '{id}' after delay: {delay}", request.ActivityId.ToString(), retryDelay.ToString());

            // Runs on the main thread ignoring time scale, so pausing or slowing game time does
            // not stretch the delay.
            _retryDelaySubs[request.ActivityId] = Observable.Timer(retryDelay, Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ =>
            {
                Logging.NetworkLogger.Information("Retry request: {id}", request.ActivityId.ToString());
                SendRequestCore(request, observer);
            });
        }

        private void RemoveRequest(IActiveRequest request)
        {
            _activeRequests.Remove(request.ActivityId);
            _retryDelaySubs.Remove(request.ActivityId);
        }
    }
}
