/*
 * Turns a 401 reply that carries one specific server code into an AccountIsBannedException,
 * delivered as the error of the returned observable. It never claims exceptions, so only the
 * status-code path reaches it. Its Priority of 0 sets where it sits once the builder sorts the
 * steps.
 */
namespace Catapult.Network.Requests.ErrorHandling.Steps
{
    using System;
    using Catapult.Protocol;
    using ErrorHandling;
    using ErrorHandling.Exceptions;
    using Network.Exceptions;
    using UniRx;

    public class AccountIsBannedStep : IErrorHandlingStep
    {
        private const int LOGGED_IN_BANNED_ONLINE_CODE = 201000017;

        public short Priority => 0;

        public bool DoesHandle(Message request, int statusCode, int? serverCode)
        {
            // A 401 without a server code is not handled here.
            return statusCode == 401 && serverCode.HasValue && serverCode.Value == LOGGED_IN_BANNED_ONLINE_CODE;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, IResult response)
        {
            return Observable.Throw<ErrorHandlingResult>(new AccountIsBannedException());
        }


        public bool DoesHandle(Message request, Exception exception)
        {
            return false;
        }

        public IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception)
        {
            return Observable.Throw<ErrorHandlingResult>(new AccountIsBannedException());
        }
    }
}
