using System;

namespace Catapult.Network.Requests
{
    /// <summary>
    /// Base class for containing request-specific config overrides
    /// </summary>
    public class RequestConfigOverrides
    {
        /// <summary>
        /// Null means the sender's default timeout applies.
        /// </summary>
        public TimeSpan? SendTimeoutOverride;
    }
}
