/*
 * Raised when error handling stops a request; its message combines the step type, one of three
 * abort reasons and free-form info.
 */
using System;

namespace Catapult.Network.Requests.ErrorHandling.Exceptions
{
    public class RequestAbortedByErrorHandlingException : Exception
    {
        public enum AbortReason
        {
            RanOutOfRetries,
            AbortedByErrorHandlingStep,
            UnhandledErrorHandlingResult,
        }

        /// <summary>
        /// Kept private, so only this class can read the step type.
        /// </summary>
        private Type StepType { set; get; }

        public RequestAbortedByErrorHandlingException(Type stepType, AbortReason reason, string info)
            : base($"Request aborted by error handling step '{stepType}', reason: {reason}, info: {info}")
        {
            StepType = stepType;
        }
    }
}
