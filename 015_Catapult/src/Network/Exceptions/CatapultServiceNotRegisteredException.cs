using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when a service Type requested from CatapultNet
    /// </summary>
    public class CatapultServiceNotRegisteredException : Exception
    {
        /// <summary>
        /// The message names the type so a lookup by concrete class instead of interface can be
        /// spotted.
        /// </summary>
        public CatapultServiceNotRegisteredException(Type serviceType)
            : base($"Catapult service type not registered: {serviceType.Name}, if this is an interface make sure you're using the interface as the generic type arg when calling RegisterService<T>()") { }
    }
}
