using System;
using Catapult.Network.Connections.Decorator;
using UniRx;

namespace Catapult.Network.Gateway
{
    /// <summary>
    /// A service loader.
    /// </summary>
    public interface IGameServicesLoader : IDisposable
    {
        /// <summary>
        /// Initializes all services.
        /// </summary>
        void CreateServices();

        /// <summary>
        /// Registers all services to the connection.
        /// </summary>
        /// <param name="connection">The decorated connection.</param>
        void RegisterServices(NetConnectionDecorator connection);

        /// <summary>
        /// Loads any services that support it. 
        /// </summary>
        /// <returns>An observable that emits when all loading is complete.</returns>
        IObservable<Unit> LoadServices();
    }
}
