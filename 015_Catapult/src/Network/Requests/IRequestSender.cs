using System;
using Catapult.Protocol;
using UniRx;

namespace Catapult.Network.Requests
{
    /// <summary>
    /// A request sender abstraction.
    /// Sends a message via a net connection.
    /// Will timeout if a response takes too long.
    /// Handles retries where applicable.
    /// </summary>
    public interface IRequestSender
    {
        /// <summary>
        /// Sending a request
        /// </summary>
        /// <param name="message">The output message that was sent</param>
        /// <param name="config">The configuration to use when sending the message.</param>
        /// <param name="sendOperationSpawner">A function that will spawn a new send operation.</param>
        /// <param name="activityId">An activity id to be used for logging.</param>
        /// <returns>An observable that will emit the response.</returns>
        IObservable<Message> SendRequest(Message message, RequestSenderConfig config, Func<Message, IObservable<Message>> sendOperationSpawner, Guid? activityId = null);
    }
}
