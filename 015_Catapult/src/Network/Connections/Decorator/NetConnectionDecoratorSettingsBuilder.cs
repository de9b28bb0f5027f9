/*
 * Fluent builder that writes every call straight into one NetConnectionDecoratorSettings instance
 * and returns itself for chaining. Calling a setter again replaces the earlier value. Build checks
 * that a server host and a serializer were supplied, then hands back that same instance, so calls
 * made after Build still change it.
 */
using System;
using System.Collections.Generic;
using Catapult.Logging;
using Catapult.Network.Connections.Config;
using Catapult.Network.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.Registries;
using Catapult.Network.Reporting;
using Catapult.Network.Serialization;
using UniRx;

namespace Catapult.Network.Connections.Decorator
{
	public class NetConnectionDecoratorSettingsBuilder : INetConnectionDecoratorSettingsBuilder
	{
		/// <summary>
		/// Created with the builder and never replaced; Build returns this object itself.
		/// </summary>
		private readonly NetConnectionDecoratorSettings _config = new NetConnectionDecoratorSettings();

		public INetConnectionDecoratorSettingsBuilder WithServer(INetworkHost networkHost)
		{
			_config.Network.ServerHost = networkHost;
			return this;
		}

		public INetConnectionDecoratorSettingsBuilder WithSerializer(IMessageSerializer serializer)
		{
			_config.Serializer = serializer;
			return this;
		}

		public INetConnectionDecoratorSettingsBuilder WithConnectionReporting(ConnectionStatusReporting.Context connectionStatusReporting)
		{
			_config.ConnectionStatusReporting = connectionStatusReporting;
			return this;
		}

		public INetConnectionDecoratorSettingsBuilder WithNetConnection(Func<NetConnectionDecoratorSettings, INetConnection> connectionFactory)
		{
			_config.ConnectionFactory = connectionFactory;
			return this;
		}

		/// <summary>
		/// Set connection timeouts (default is 10s connect, 30s send, both set from the ones defined in NetworkConfig)
		/// </summary>
		public INetConnectionDecoratorSettingsBuilder WithTimeouts(TimeSpan connectTimeout, TimeSpan sendTimeout)
		{
			_config.Network.ConnectTimeout = connectTimeout;
			_config.Network.SendTimeout = sendTimeout;
			return this;
		}
		
		/// <summary>
		/// Set Keep-Alive Message Period (default is 45s)
		/// </summary>
		public INetConnectionDecoratorSettingsBuilder WithKeepAliveMessagePeriod(TimeSpan keepAliveMessagePeriod)
		{
			// Also turns keep-alive messages on, in case they had been switched off on the
			// NetworkConfig.
			_config.Network.SendKeepAliveMessages = true;
			_config.Network.KeepAliveMessagePeriod = keepAliveMessagePeriod;
			return this;
		}

		/// <summary>
		/// The amount of time that the game can be paused until the connection is disconnected
		/// (Default is 30s)
		/// </summary>
		public INetConnectionDecoratorSettingsBuilder WebSockets_WithDisconnectAfterPausedFor(TimeSpan disconnectAfterPausedFor)
		{
			_config.Network.WebSockets_DisconnectAfterPausedFor = disconnectAfterPausedFor;
			return this;
		}

		/// <summary>
		/// Creates the registry on first use and then adds the service. A null service throws
		/// ArgumentNullException, and handling of a duplicate is left to the registry's
		/// RegisterService.
		/// </summary>
		public INetConnectionDecoratorSettingsBuilder WithRemoteService<TService>(TService service)
			where TService : IConnectionRemoteService
		{
			if (service == null)
			{
				throw new ArgumentNullException("service can't be null");
			}

			if (_config.RemoteServiceRegistry == null)
			{
				_config.RemoteServiceRegistry = new ConnectionRemoteServiceRegistry();
			}

			_config.RemoteServiceRegistry.RegisterService(service);
			return this;
		}

		/// <summary>
		/// Replaces the whole registry, so services added earlier through WithRemoteService are
		/// dropped. Call this before WithRemoteService when both are used.
		/// </summary>
		public INetConnectionDecoratorSettingsBuilder SetRemoteServiceRegistry(ConnectionRemoteServiceRegistry registry)
		{
			_config.RemoteServiceRegistry = registry;
			return this;
		}

		/// <summary>
		/// Passing null keeps logging on for every message type, because the decorator only applies
		/// a non-null set.
		/// </summary>
		public INetConnectionDecoratorSettingsBuilder Debug_IgnoreMessageTypesInLog(HashSet<Type> ignoredMessageTypesInLog)
		{
			_config.Debug_IgnoredMessageTypesInLog = ignoredMessageTypesInLog;
			return this;
		}

		/// <summary>
		/// Only ServerHost and Serializer are checked; each missing one throws
		/// CatapultConfigurationException with its own message.
		/// </summary>
		public NetConnectionDecoratorSettings Build()
		{
			if (_config.Network.ServerHost == null)
			{
				throw new CatapultConfigurationException("Server Host is not configured");
			}

			if (_config.Serializer == null)
			{
				throw new CatapultConfigurationException("Message Serializer is not configured");
			}

			return _config;
		}
	}
}
