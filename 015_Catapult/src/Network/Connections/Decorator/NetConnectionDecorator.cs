/*
 * Wraps one INetConnection together with a set of remote services keyed by type. Create runs the
 * caller's configuration on a fresh settings builder and validates it with Build. The constructor
 * then calls the stored connection factory and initializes each preregistered service with this
 * decorator. Connect subscribes to the connection's disconnected event so that every service's
 * OnDisconnected runs when the link drops. Dispose releases both the connection and that
 * subscription.
 */
using System;
using System.Collections.Generic;
using Catapult.Logging;
using Catapult.Network.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.RemoteServices.Registries;
using UniRx;

namespace Catapult.Network.Connections.Decorator
{
	public class NetConnectionDecorator : IDisposable
	{
		private readonly string _hostUri;
		private readonly INetConnection _netConnection;
		/// <summary>
		/// Keyed by the generic type argument used at registration, so GetService must ask for that
		/// same type, not a base or derived one.
		/// </summary>
		private readonly IDictionary<Type, IConnectionRemoteService> _registeredServices;
		private IDisposable _disconnectedSubscription;

		public static NetConnectionDecorator Create(Action<INetConnectionDecoratorSettingsBuilder> configure)
		{
			var builder = new NetConnectionDecoratorSettingsBuilder();
			configure(builder);
			var connection = new NetConnectionDecorator(builder.Build());
			return connection;
		}

		public INetConnection Connection => _netConnection;
		/// <summary>
		/// Reports None when no connection exists.
		/// </summary>
		public NetConnectionState State => _netConnection?.State ?? NetConnectionState.None;
		/// <summary>
		/// True before any connection attempt or after the connection has closed.
		/// </summary>
		public bool IsConnectionIdleOrClosed
		{
			get
			{
				var state = State;
				return state == NetConnectionState.None || state == NetConnectionState.Closed;
			}
		}

		private NetConnectionDecorator(NetConnectionDecoratorSettings config)
		{
			_hostUri = config.Network.ServerHost.Uri;
			_netConnection = config.ConnectionFactory(config);
			// With no remote service added, RemoteServiceRegistry is null and an empty dictionary is used.
			_registeredServices = config.RemoteServiceRegistry?.GetCopyOfServicesDict() ?? new Dictionary<Type, IConnectionRemoteService>();

			foreach (KeyValuePair<Type, IConnectionRemoteService> serviceKeyValue in _registeredServices)
			{
				serviceKeyValue.Value.Init(this);
			}

			if (config.Debug_IgnoredMessageTypesInLog != null)
			{
				_netConnection.Debug_DisableLoggingForMessageTypes(config.Debug_IgnoredMessageTypesInLog);
			}
		}

		public void RegisterService<TService>(TService service) where TService : IConnectionRemoteService
		{
			var serviceType = typeof(TService);
			if (!_registeredServices.ContainsKey(serviceType))
			{
				// Init runs before Add, so if Init throws, the service is not registered.
				service.Init(this);
				_registeredServices.Add(serviceType, service);
			}
			else
			{
				throw new CatapultServiceAlreadyRegisteredException(serviceType);
			}
		}

		public TService GetService<TService>() where TService : IConnectionRemoteService
		{
			if (_registeredServices.TryGetValue(typeof(TService), out var service))
			{
				return (TService)service;
			}

			// A missing service throws rather than returning a default value.
			throw new CatapultServiceNotRegisteredException(typeof(TService));
		}

		public IObservable<Unit> Connect()
		{
			NetworkLogger.Information("Net node is connecting: {id}, address: {host}", Connection.LocalId, _hostUri);
			// Each Connect call disposes the previous subscription before replacing it, so only
			// one HandleDisconnected handler is active.
			_disconnectedSubscription?.Dispose();
			_disconnectedSubscription = Connection.DisconnectedEvent.Subscribe(_ => HandleDisconnected());
			return _netConnection.ConnectAsync();
		}

		public void Update()
		{
			Connection.Update();
		}

		private void HandleDisconnected()
		{
			foreach (var service in _registeredServices)
			{
				// Services are notified in the dictionary's enumeration order, which Dictionary
				// does not guarantee.
				service.Value.OnDisconnected();
			}
		}

		public void Disconnect(string reason)
		{
			// Wraps the reason text in a ManualDisconnectException, and does nothing when there is
			// no connection.
			Connection?.Disconnect(new ManualDisconnectException(reason, false));
		}
		internal void DisconnectDueToIssue(Exception reason)
		{
			// Passes the exception through unchanged, for internal callers reporting a failure.
			Connection?.Disconnect(reason);
		}
		public void Dispose()
		{
			if (Connection != null)
			{
				NetworkLogger.Information("Net node is disposing: {id}", Connection.LocalId);
				Connection.Dispose();
			}
			else
			{
				NetworkLogger.Information("Net node is disposing");
			}

			// Also ends the disconnected subscription, so services stop receiving OnDisconnected
			// from this connection.
			_disconnectedSubscription?.Dispose();
		}
	}
}
