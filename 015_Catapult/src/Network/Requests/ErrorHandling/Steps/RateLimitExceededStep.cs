/*
 * Error-handling step that claims responses with status code 429, whatever the server code, and
 * fails the returned observable with a RateLimitExceededException instead of producing a result.
 */
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Catapult.Protocol;
using System;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling.Steps
{
    public class RateLimitExceededStep : IErrorHandlingStep
    {
        public short Priority => 0;

        public bool DoesHandle(Message request, int statusCode, int? serverCode)
        {
            return statusCode == 429;
        }

        /// <summary>
        /// Exceptions are never claimed; both RunStep overloads fail the same way regardless of
        /// their input.
        /// </summary>
        public bool DoesHandle(Message request, Exception exception)
        {
            return false;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response)
        {
            return Observable.Throw<ErrorHandlingResult>(new RateLimitExceededException());
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception)
        {
            return Observable.Throw<ErrorHandlingResult>(new RateLimitExceededException());
        }
    }
}
