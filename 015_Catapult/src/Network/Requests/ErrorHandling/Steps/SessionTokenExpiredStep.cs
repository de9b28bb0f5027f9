/*
 * Error-handling step for status code 440: it ends the request and drops the gateway session
 * through the shared connection instance.
 */
using Catapult.Network.Gateway;
using Catapult.Protocol;
using System;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling.Steps
{
    public class SessionTokenExpiredStep : IErrorHandlingStep
    {
        public short Priority => 0;

        public bool DoesHandle(Message request, int statusCode, int? serverCode)
        {
            return statusCode == 440;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response)
        {
            // Nothing runs until subscription; each subscriber receives AbortRequest and
            // completion synchronously before the disconnect call, so subscribing again
            // disconnects again.
            return Observable.Create<ErrorHandlingResult>(
                observer =>
                {
                    observer.OnNext(ErrorHandlingResult.AbortRequest);
                    observer.OnCompleted();

                    CatapultGatewayConnection.Instance.DisconnectAndClearSession("SessionTokenExpired", true);

                    return Disposable.Empty;
                });
        }

        public bool DoesHandle(Message request, Exception exception)
        {
            return false;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception)
        {
            // Never selected, since DoesHandle for exceptions returns false; calling it throws at
            // once instead of returning an observable.
            throw new NotSupportedException();
        }
    }
}
