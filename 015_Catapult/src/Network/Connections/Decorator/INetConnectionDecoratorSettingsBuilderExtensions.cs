/*
 * Adds a WithWebSocketConnection builder step that stores a factory rather than a connection. The
 * factory runs later, when the NetConnectionDecorator constructor calls it with the finished
 * settings. It then builds a WebSocketConnection from those settings plus the service name, auth
 * flag, buffer pool and buffer size given here.
 */
using System;
using Catapult.Logging;
using Catapult.Network.Connections.Config;
using Catapult.Network.Connections.WebSockets;
using Catapult.Network.Reporting;
using Catapult.Network.Serialization;

namespace Catapult.Network.Connections.Decorator
{
	public static class INetConnectionDecoratorSettingsBuilderExtensions
	{
		public static INetConnectionDecoratorSettingsBuilder WithWebSocketConnection(this INetConnectionDecoratorSettingsBuilder builder,
			string serviceName,
			bool requiresAuth,
			IBufferPool bufferPool,
			int bufferSize)
		{
			return builder.WithNetConnection(config =>
			{
				var wsHost = config.Network.ServerHost as WebSocketNetworkHost;
				if (!wsHost.IsSecure) {
					NetworkLogger.Warning("Creating an unsecure WebSocketConnection using the ws:// protocol (instead of wss://)"); 	
				}

				// A null period on the settings falls back to 45 seconds.
				TimeSpan keepAliveMessagePeriod = config.Network.KeepAliveMessagePeriod ?? NetworkConfig.WebSockets_DefaultKeepAliveMessagePeriod;
				// The Guid hash is cast to uint, so a negative hash wraps to a large value and
				// every int maps to an id.
				var connectionId = (uint)Guid.NewGuid().GetHashCode();
				// Each connection gets its own new SystemWebSocketClient.
				var webSocketConnection = new WebSocketConnection(config.Network.ServerHost,
					serviceName,
					connectionId,
					config.Serializer,
					config.ConnectionStatusReporting,
					bufferPool,
					bufferSize,
					requiresAuth,
					config.Network.ConnectTimeout,
					config.Network.SendTimeout,
					config.Network.TrackSendTimeoutsFor,
					config.Network.SendKeepAliveMessages,
					keepAliveMessagePeriod,
					config.Network.WebSockets_DisconnectAfterPausedFor,
					new SystemWebSocketClient());
				return webSocketConnection;
			});
		}
	}
}
