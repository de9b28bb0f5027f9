/*
 * Error-handling step for a 401 that also carries server code 109000002; a null or different
 * server code is left to other steps.
 */
using Catapult.Network.Gateway;
using Catapult.Protocol;
using System;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling.Steps
{
    public class UnauthenticatedStep : IErrorHandlingStep
    {
        public short Priority => 0;

        public bool DoesHandle(Message request, int statusCode, int? serverCode)
        {
            return statusCode == 401 && serverCode == 109000002;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response)
        {
            // On each subscription the observer first receives AbortRequest and completion, and
            // only then is the gateway session disconnected and cleared with the reason
            // "Unauthenticated".
            return Observable.Create<ErrorHandlingResult>(
                observer =>
                {
                    observer.OnNext(ErrorHandlingResult.AbortRequest);
                    observer.OnCompleted();

                    CatapultGatewayConnection.Instance.DisconnectAndClearSession("Unauthenticated", true);

                    return Disposable.Empty;
                });
        }

        public bool DoesHandle(Message request, Exception exception)
        {
            return false;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception)
        {
            // Throws synchronously; DoesHandle for exceptions returns false, so this path is not
            // selected.
            throw new NotSupportedException();
        }
    }
}
