/*
 * Wraps request sending with error handling. Each send goes through an internal
 * DefaultRetryingRequestSender, and a failure is passed to the ErrorHandlingPolicy to find a step
 * that can deal with it. A success is forwarded once and completes the caller's observer, while an
 * error with no matching step is passed straight through. Per-request subscriptions for a running
 * step or a retry delay are kept in two dictionaries keyed by correlation id; the cancel handler
 * in SendRequest disposes and removes them. The retry count starts at zero in SendRequestCore and
 * travels with the request into RunErrorHandlingStep.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Exceptions;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling
{
    using ErrorHandling.Exceptions;
    using Protocol;

    public partial class RequestSenderWithErrorHandling : IRequestSender
    {
        private ErrorHandlingPolicy _policy;
        private IRequestSender _requestSender;
        /// <summary>
        /// Keyed by correlation id, so cancelling one request disposes only that request's pending
        /// step subscription.
        /// </summary>
        private readonly Dictionary<Guid, IDisposable> _stepSubs = new Dictionary<Guid, IDisposable>();
        private readonly Dictionary<Guid, IDisposable> _retryDelaySubs = new Dictionary<Guid, IDisposable>();
        public RequestSenderWithErrorHandling(ErrorHandlingPolicy policy)
        {
            _policy = policy;
            _requestSender = new DefaultRetryingRequestSender();
        }

        public IObservable<Message> SendRequest(Message message, RequestSenderConfig config, Func<Message, IObservable<Message>> sendOperationSpawner, Guid? activityId = default)
        {
            // The id is fixed when SendRequest is called, so every subscription to the returned
            // observable shares it and the same dictionary entries.
            var correlationId = activityId ?? Guid.NewGuid();

            // Observable.Create defers sending until subscription. On cancel, this request's pending
            // error-handling step or retry delay is disposed and cleared.
            return Observable.DoOnCancel(
                Observable.Create<Message>(observer =>
                {
                    return SendRequestCore(message, correlationId, config, sendOperationSpawner, observer);
                }),
                () =>
                {
                    if (_stepSubs.TryGetValue(correlationId, out var stepSub))
                    {
                        stepSub.Dispose();
                        _stepSubs.Remove(correlationId);
                    }

                    if (_retryDelaySubs.TryGetValue(correlationId, out var retryDelaySub))
                    {
                        retryDelaySub.Dispose();
                        _retryDelaySubs.Remove(correlationId);
                    }
                }
            );
        }

        /// <summary>
        /// retryCount defaults to 0 for the first attempt and is passed unchanged to
        /// RunErrorHandlingStep along with the chosen step's type.
        /// </summary>
        private IDisposable SendRequestCore(Message message, Guid activityId, RequestSenderConfig config,
            Func<Message, IObservable<Message>> sendOperationSpawner, IObserver<Message> observer, int retryCount = 0)
        {
            return _requestSender.SendRequest(message, config, sendOperationSpawner, activityId)
                .Subscribe(result =>
                {
                    observer.OnNext(result);
                    observer.OnCompleted();
                }, error =>
                 {
                     // An ErrorResultException carries a server reply, so the lookup uses its
                     // ErrorCode and ServerCode and the step runs against its Result. Any other
                     // exception is matched and run as is.
                     if (error is ErrorResultException errorResultError)
                     {
                         if (_policy.TryFindStepToHandle(message, errorResultError.ErrorCode,
                             errorResultError.ServerCode, out var step))
                         {
                             var stepResult = step.RunStep(message, errorResultError.Result);
                             RunErrorHandlingStep(message, activityId, config, sendOperationSpawner, stepResult, step.GetType(),
                                 observer, retryCount);
                         }
                         else
                         {
                             observer.OnError(error);
                         }
                     }
                     else
                     {
                         if (_policy.TryFindStepToHandle(message, error, out var step))
                         {
                             var stepResult = step.RunStep(message, error);
                             RunErrorHandlingStep(message, activityId, config, sendOperationSpawner, stepResult, step.GetType(),
                                 observer, retryCount);
                         }
                         else
                         {
                             observer.OnError(error);
                         }
                     }
                 });
        }
    }
}
