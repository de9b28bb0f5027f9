using System;

namespace Catapult.Network.Exceptions
{
    /// <summary>
    /// Thrown when a service type is registered a second time.
    /// </summary>
    public class CatapultServiceAlreadyRegisteredException : Exception
    {
        public CatapultServiceAlreadyRegisteredException(Type serviceType)
            : base($"Catapult service type already registered: {serviceType.Name}") { }
    }
}
