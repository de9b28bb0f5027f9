using System;

namespace Catapult.Network.Requests
{
    /// <summary>
    /// An acrive request.
    /// </summary>
    public interface IActiveRequest
    {
        /// <summary>
        /// The activity id. 
        /// </summary>
        Guid ActivityId { get; }
    }
}
