/*
 * An error-handling step that aborts requests failing with ConnectionIsClosedException once the
 * services manager has given up reconnecting, and then shows the give-up popup. It never claims
 * status-code failures, so only the exception overloads do any work.
 */
using System;
using Catapult.Network.Exceptions;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Network.Requests.ErrorHandling.Steps;
using Catapult.Protocol;
using MIVAREX.Utility;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class ConnectionIsClosedErrorHandlingStep : IErrorHandlingStep
    {
        public short Priority => 0;

        public bool DoesHandle(Message request, int statusCode, int? serverCode)
        {
            return false;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response)
        {
            throw new NotSupportedException();
        }

        public bool DoesHandle(Message request, Exception exception)
        {
            // The manager instance is tested through its bool conversion before
            // GaveUpTryingToReconnect is read; other closed-connection errors are left to other
            // steps.
            return exception is ConnectionIsClosedException && (bool) Singleton<CatapultServicesManager>.Instance && Singleton<CatapultServicesManager>.Instance.GaveUpTryingToReconnect;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception)
        {
            // AbortRequest is emitted and the stream completed before the popup is shown. Each
            // subscription shows the popup again, and the returned disposable cancels nothing.
            return Observable.Create<ErrorHandlingResult>(observer =>
            {
                observer.OnNext(ErrorHandlingResult.AbortRequest);
                observer.OnCompleted();
                Singleton<CatapultServicesManager>.Instance.ShowGaveUpTryingToReconnectPopup("catapult_connection_error_title", "catapult_connection_error_description");
                return Disposable.Empty;
            });
        }
    }
}
