using System;

namespace Catapult.Network.Connections
{
    /// <summary>
    /// A config that defines how connections are retried.
    /// </summary>
    public interface IReconnectConfig
    {
        /// <summary>
        /// The maximum number of times we will attempt to reconnect.
        /// </summary>
        int MaxReconnectAttempts { get; }
        
        /// <summary>
        /// Determines if we can reconnect.
        /// </summary>
        /// <param name="reconnectNum">The current reconnection attempt.</param>
        /// <returns>True if we can reconnect</returns>
        bool CanReconnect(int reconnectNum);

        /// <summary>
        /// The length of time we delay before attempting to reconnect.
        /// </summary>
        /// <param name="reconnectNum">The current reconnection attempt.</param>
        /// <returns>The delay before we attempt to reconnect.</returns>
        TimeSpan GetDelay(int reconnectNum);
    }
}
