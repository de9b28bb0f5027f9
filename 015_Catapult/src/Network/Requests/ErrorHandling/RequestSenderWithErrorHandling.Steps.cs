/*
 * Turns an error-handling step's verdict into either a resend or a failure of the request. Each
 * activity id keeps at most one step subscription in _stepSubs and one pending retry timer in
 * _retryDelaySubs, and an older entry is disposed before its replacement is stored. A retry waits
 * the policy's delay, then calls SendRequestCore again with the retry count raised by one; every
 * failure goes to the request's observer.
 */
using System;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling
{
    using ErrorHandling.Exceptions;
    using Protocol;

    public partial class RequestSenderWithErrorHandling
    {
        /// <summary>
        /// Waits for the step's verdict: a retry resends after the policy's delay while retries are
        /// left; an abort, or running out of retries, fails the request.
        /// </summary>
        private void RunErrorHandlingStep(Message message, Guid activityId, RequestSenderConfig config,
            Func<Message, IObservable<Message>> sendOperationSpawner, IObservable<ErrorHandlingResult> stepResult, Type stepType,
            IObserver<Message> observer, int retryCount)
        {
            // Disposing the earlier step subscription stops an older verdict for this activity
            // from also resending or failing the request.
            if (_stepSubs.TryGetValue(activityId, out var stepSub)) stepSub.Dispose();
            _stepSubs[activityId] = stepResult.Subscribe(result =>
            {
                switch (result)
                {
                    case ErrorHandlingResult.RetryRequest:
                        // The policy is given the number of retries already run; when it refuses,
                        // that count is put in the error.
                        if (!_policy.CanRetry(retryCount))
                        {
                            observer.OnError(new RequestAbortedByErrorHandlingException(stepType,
                                RequestAbortedByErrorHandlingException.AbortReason.RanOutOfRetries, $"retries: {retryCount}"));
                            return;
                        }

                        if (_retryDelaySubs.TryGetValue(activityId, out var retryDelaySub)) retryDelaySub.Dispose();
                        // The delay ignores time scale, so a paused game still resends; a verdict
                        // at count 0 resends with count 1.
                        _retryDelaySubs[activityId] = Observable.Timer(_policy.GetRetryDelay(retryCount), Scheduler.MainThreadIgnoreTimeScale)
                            .Subscribe(_ => SendRequestCore(message, activityId, config, sendOperationSpawner, observer, retryCount + 1));
                        break;
                    case ErrorHandlingResult.AbortRequest:
                        observer.OnError(new RequestAbortedByErrorHandlingException(stepType,
                            RequestAbortedByErrorHandlingException.AbortReason.AbortedByErrorHandlingStep, message.GetTypeName()));
                        break;
                    default:
                        observer.OnError(new RequestAbortedByErrorHandlingException(stepType,
                            RequestAbortedByErrorHandlingException.AbortReason.UnhandledErrorHandlingResult, result.ToString()));
                        break;
                }
            }, observer.OnError);
        }
    }
}
