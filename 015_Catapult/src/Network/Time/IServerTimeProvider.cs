using System;

namespace Catapult.Network.Time
{
    /// <summary>
    /// A service that provides the current server time.
    /// A local timer is used to estimate the time between requests.
    /// </summary>
    public interface IServerTimeProvider
    {
        /// <summary>
        /// True if a server timestamp was registered. 
        /// </summary>
        bool HasRegisteredTime { get; }
        
        /// <summary>
        /// Registers the server time.
        /// </summary>
        /// <param name="serverTimeUtc">The server time in UTC.</param>
        void RegisterServerTime(DateTime serverTimeUtc);
        
        /// <summary>
        /// Estimates the current server time from the last known request and the elapsed time since.
        /// </summary>
        /// <returns>the estimated current server time in UTC.</returns>
        DateTime CalculateCurrentServerTime();
    }
}
