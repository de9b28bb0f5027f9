/*
 * Error-handling step that claims responses with status code 505 and turns them into a
 * MaintenanceModeException, delivered as the observable's error rather than as a result.
 */
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Catapult.Protocol;
using System;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling.Steps
{
    public class MaintenanceModeStep : IErrorHandlingStep
    {
        public short Priority => 0;

        public bool DoesHandle(Message request, int statusCode, int? serverCode)
        {
            return statusCode == 505;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response)
        {
            return Observable.Throw<ErrorHandlingResult>(new MaintenanceModeException());
        }

        /// <summary>
        /// Exceptions are never claimed, yet the exception overload of RunStep still fails with the
        /// same maintenance exception if it is called.
        /// </summary>
        public bool DoesHandle(Message request, Exception exception)
        {
            return false;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception)
        {
            return Observable.Throw<ErrorHandlingResult>(new MaintenanceModeException());
        }
    }
}
