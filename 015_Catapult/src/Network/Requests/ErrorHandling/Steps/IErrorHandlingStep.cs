using System;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Requests.ErrorHandling.Steps
{
    /// <summary>
    /// An object that handles error responses from a request based on a priority.
    /// Handlers with lower priority is checked first compared to higher priority.
    /// </summary>
    public interface IErrorHandlingStep
    {
        /// <summary>
        /// The execution priority of the handling step. The onject with lower priority will be executed first when a response is rejected.
        /// </summary>
        short Priority { get; }
        
        /// <summary>
        /// Checks whether this handling step will handle an operation response.
        /// </summary>
        /// <param name="request">The request message.</param>
        /// <param name="statusCode">The operation status code of the response.</param>
        /// <param name="serverCode">The operation server code of the response.</param>
        /// <returns>True if the step will handle a response, otherwise false.</returns>
        bool DoesHandle(Message request, int statusCode, int? serverCode);
        
        /// <summary>
        /// Checks whether this handling step will handle an operation response.
        /// </summary>
        /// <param name="request">The request message.</param>
        /// <param name="response">The operation response.</param>
        /// <returns>True if the step will handle a response, otherwise false.</returns>
        IObservable<ErrorHandlingResult> RunStep(Message request, IResult response);

        /// <summary>
        /// Checks whether this handling step will handle an operation response.
        /// </summary>
        /// <param name="request">The request message.</param>
        /// <param name="exception">The exception thrown during sending the operation request.</param>
        /// <returns>True if the step will handle a response, otherwise false.</returns>
        bool DoesHandle(Message request, Exception exception);

        /// <summary>
        /// Runs on the step with the given exception.
        /// </summary>
        /// <param name="request">The request message.</param>
        /// <param name="exception">The exception thrown during sending the operation request.</param>
        /// <returns>An observable batch of actions to be performed.</returns>
        IObservable<ErrorHandlingResult> RunStep(Message request, Exception exception);
    }
}
