/*
 * Holds reusable connection settings and turns them into a NetConnectionDecorator. It does this by
 * handing NetConnectionDecorator.Create a builder callback that copies these fields into the
 * settings builder. A missing reporting object or buffer pool is created on the first call and
 * stored back into its field, so later connections from the same config share them. Only WebSocket
 * hosts are accepted.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Connections.Decorator;
using Catapult.Network.Exceptions;
using Catapult.Network.Reporting;
using Catapult.Network.Serialization;

namespace Catapult.Network.Connections.Config
{
	/// <summary>
	/// Config that we can configure ahead of time and then use multiple times to build identical connections
	/// </summary>
	public class ConnectionConfig
	{
		/// <summary>
		/// Called once for each connection created, so each connection receives whatever serializer
		/// this provider returns.
		/// </summary>
		public Func<IMessageSerializer> SerializerProvider;
		public ConnectionStatusReporting ConnectionStatusReporting;
		public TimeSpan ConnectTimeout = NetworkConfig.DefaultConnectTimeout;
		public TimeSpan SendTimeout = NetworkConfig.DefaultSendTimeout;
		/// <summary>
		/// When null, the builder is left untouched and the WebSocket connection falls back to its
		/// 45 second default.
		/// </summary>
		public TimeSpan? KeepAliveMessagePeriod = default;
		public TimeSpan? WebSockets_DisconnectAfterPausedForTimeout = NetworkConfig.WebSockets_DefaultDisconnectAfterPausedFor;
		public int WebSockets_ReceiveBufferSize = DefaultBufferSizeInBytes;
		public IBufferPool WebSockets_BufferPool;
		public HashSet<Type> Debug_IgnoredMessageTypesInLog;

		private const int DefaultBufferCount = 2;
		private const int DefaultMegabytesPerBuffer = 1;
		/// <summary>
		/// 1 * 1024 * 1024 = 1,048,576 bytes.
		/// </summary>
		private const int DefaultBufferSizeInBytes = DefaultMegabytesPerBuffer * 1024 * 1024; // 1MB

		public NetConnectionDecorator CreateNetConnection(string serviceName, INetworkHost networkHost, bool requiresAuth = true,
			Action<INetConnectionDecoratorSettingsBuilder> configureConnectionFunc = null)
		{
			if (ConnectionStatusReporting == null)
			{
				ConnectionStatusReporting = ConnectionStatusReporting.WithNullReporter();
			}

			if (WebSockets_BufferPool == null)
			{
				// The pool is sized from WebSockets_ReceiveBufferSize at this first call; changing
				// the size afterwards does not rebuild the stored pool.
				WebSockets_BufferPool = new SingleSizeBufferPool(WebSockets_ReceiveBufferSize, DefaultBufferCount);
			}

			Action<INetConnectionDecoratorSettingsBuilder> buildConnection = builder =>
			{
				builder.WithServer(networkHost)
					.WithTimeouts(ConnectTimeout, SendTimeout)
					.WithSerializer(SerializerProvider());

				builder.WithConnectionReporting(ConnectionStatusReporting.GetContext(serviceName));

				if (KeepAliveMessagePeriod != null)
				{
					builder.WithKeepAliveMessagePeriod(KeepAliveMessagePeriod.Value);
				}

				if (networkHost is WebSocketNetworkHost)
				{
					if (WebSockets_DisconnectAfterPausedForTimeout != null)
					{
						builder.WebSockets_WithDisconnectAfterPausedFor(WebSockets_DisconnectAfterPausedForTimeout.Value);
					}
					
					builder.WithWebSocketConnection(serviceName, requiresAuth, WebSockets_BufferPool, WebSockets_ReceiveBufferSize);
				}
				else
				{
					// Any other host type, HttpNetworkHost included, ends in
					// UnhandledNetworkHostTypeException.
					throw new UnhandledNetworkHostTypeException(networkHost);
				}

				builder.Debug_IgnoreMessageTypesInLog(Debug_IgnoredMessageTypesInLog);
				// Runs last, so the caller's settings can override anything set above.
				configureConnectionFunc?.Invoke(builder);
			};

			return NetConnectionDecorator.Create(buildConnection);
		}
	}
}
