using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when CatapultGatewayConnection encounters an issue with runtime validation
    /// (i.e its Config object)
    /// </summary>
    public class CatapultConfigurationException : Exception
    {
        /// <summary>
        /// The message is used exactly as supplied.
        /// </summary>
        public CatapultConfigurationException(string error)
            : base(message: error) { }
    }
}
