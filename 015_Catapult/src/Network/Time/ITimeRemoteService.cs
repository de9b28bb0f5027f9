using System;
using Catapult.Network.RemoteServices;

namespace Catapult.Network.Time
{
    /// <summary>
    /// A remote service that receives notifications to register the server time.
    /// </summary>
    public interface ITimeRemoteService : IConnectionRemoteService
    {
        /// <summary>
        /// Sets the current server time in UTC.
        /// </summary>
        /// <param name="serverTimeUtc">The server time in UTC.</param>
        void SetCurrentServerTime(DateTime serverTimeUtc);
        
        /// <summary>
        /// Gets the current server time in UTC.
        /// </summary>
        /// <returns>The estimated time in UTC.</returns>
        DateTime GetCurrentServerTime();

        /// <summary>
        /// Gets the current server time in Unix Timestamp.
        /// </summary>
        /// <returns>The estimated time in Unix Timestamp.</returns>
        long GetCurrentServerTimeInUnixTimestamp();
    }
}
