using System;
using System.Collections.Generic;
using Catapult.Logging;
using Catapult.Network.Connections.Config;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.Registries;
using static Catapult.Network.Reporting.ConnectionStatusReporting;
using Catapult.Network.Serialization;

namespace Catapult.Network.Connections.Decorator
{
    /// <summary>
    /// A builder to create NetConnectionDecoratorSettings.
    /// </summary>
    public interface INetConnectionDecoratorSettingsBuilder
    {
        /// <summary>
        /// Specifies the netework host details
        /// </summary>
        /// <param name="networkHost">The NetworkHost</param>
        /// <returns>the builder</returns>
        INetConnectionDecoratorSettingsBuilder WithServer(INetworkHost networkHost);

        /// <summary>
        /// Specifies the net connection factory.
        /// </summary>
        /// <param name="connectionFactory">The factory.</param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder WithNetConnection(Func<NetConnectionDecoratorSettings, INetConnection> connectionFactory);
        
        /// <summary>
        /// Specifies the timeouts.
        /// </summary>
        /// <param name="connectTimeout">The timeout when attempting to connect.</param>
        /// <param name="sendTimeout">The timeout when attempting to send via the connection.</param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder WithTimeouts(TimeSpan connectTimeout, TimeSpan sendTimeout);
        
        /// <summary>
        /// Specifies the keep alive message period.
        /// </summary>
        /// <param name="keepAliveMessagePeriod">The length of time between sending keep alive messages.</param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder WithKeepAliveMessagePeriod(TimeSpan keepAliveMessagePeriod);

        /// <summary>
        /// Specifies the amount of time paused that the web sockets net connection will disconnect after.
        /// </summary>
        /// <param name="disconnectAfterPausedFor">The length of time.</param>
        /// <returns>the builder.</returns>
        INetConnectionDecoratorSettingsBuilder WebSockets_WithDisconnectAfterPausedFor(TimeSpan disconnectAfterPausedFor);
        
        /// <summary>
        /// Specifies the message serializer.
        /// </summary>
        /// <param name="serializer"></param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder WithSerializer(IMessageSerializer serializer);

        /// <summary>
        /// Specifies the service used to report connection statuses.
        /// </summary>
        /// <param name="connectionStatusReporting">The service.</param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder WithConnectionReporting(Context connectionStatusReporting);
        
        /// <summary>
        /// An action that can be used to register dependencies inside of a remote service.
        /// </summary>
        /// <param name="service">The remote service.</param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder WithRemoteService<TService>(TService service) where TService : IConnectionRemoteService;
        
        /// <summary>
        /// Specifies the remote services.
        /// </summary>
        /// <param name="registry">The registry.</param>
        /// <returns></returns>
        INetConnectionDecoratorSettingsBuilder SetRemoteServiceRegistry(ConnectionRemoteServiceRegistry registry);

        /// <summary>
        /// Messages of specified types will not be logged.
        /// </summary>
        /// <param name="ignoredMessageTypesInLog">The hash set of types to ignore.</param>
        /// <returns>INetConnectionDecoratorSettingsBuilder.</returns>
        INetConnectionDecoratorSettingsBuilder Debug_IgnoreMessageTypesInLog(HashSet<Type> ignoredMessageTypesInLog);
    }
}
