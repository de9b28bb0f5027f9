namespace Catapult.Network.Connections
{
    using System;

    using Catapult.Logging;
    using Catapult.Network.Connections.Config;
    using Catapult.Network.Connections.Decorator;
    using Catapult.Network.Exceptions;

    using UniRx;
    using UnityEngine;

    /// <summary>
    /// Manages the connection to a specific Catapult service, includes logic for automatically attempting to reconnect after an unexpected error
    /// </summary>
    public abstract class BaseConnectionManager : IDisposable
    {
        public delegate void OnDisconnectedDelegate(Exception error, bool willReconnect);

        private readonly string _serviceName;

        private readonly Config.INetworkHost _networkHost;
        private readonly bool _requiresAuth;
        private readonly ConnectionConfig _config;
        private readonly IReconnectConfig _reconnectConfig;

        /// <summary>
        /// The attempt limit is checked before the error itself, so hitting the limit is reported
        /// even for errors that would otherwise allow a reconnect.
        /// </summary>
        private ReconnectResult CanReconnect(Exception error)
        {
            if (!_reconnectConfig.CanReconnect(_reconnectCount))
            {
                return ReconnectResult.No_HitReconnectLimit;
            }

            return CanReconnectAfterError(error);
        }

        /// <summary>
        /// Only a manual disconnect that opted out of auto-reconnect stops reconnecting here; every
        /// other error retries until the limit.
        /// </summary>
        protected virtual ReconnectResult CanReconnectAfterError(Exception error)
        {
            if (error is ManualDisconnectException { AutoReconnect: false })
            {
                return ReconnectResult.No_NonFatal;
            }
            return ReconnectResult.Yes;
        }

        /// <summary>
        /// Returning false lets a subclass keep certain errors from using up reconnect attempts,
        /// after the first one.
        /// </summary>
        protected virtual bool ShouldIncrementReconnectCount(Exception error)
        {
            return true;
        }

        private UniRx.CompositeDisposable _subscriptions = new UniRx.CompositeDisposable();
        protected NetConnectionDecorator _netConnection;

        private int _reconnectCount = 0;

        public bool HasBegunConnecting { get; private set; }

        public NetConnectionState State => _netConnection?.State ?? NetConnectionState.None;
        public bool IsConnectionIdleOrClosed => _netConnection?.IsConnectionIdleOrClosed ?? true;
        public bool GaveUpReconnecting { get; private set; }

        public OnDisconnectedDelegate OnDisconnected;
        public Action OnGaveUpReconnecting;

        protected enum ReconnectResult
        {
            Yes,
            No_HitReconnectLimit,
            No_NonFatal,
            No_Fatal,
        }

        public BaseConnectionManager(string serviceName, INetworkHost networkHost, bool requiresAuth, ConnectionConfig config, IReconnectConfig reconnectConfig)
        {
            _serviceName = serviceName;
            _networkHost = networkHost;
            _requiresAuth = requiresAuth;
            _config = config;
            _reconnectConfig = reconnectConfig ?? ReconnectConfig.Default;
        }

        /// <summary>
        /// Runs only once; later calls log a warning and return, and ResetAndReconnect is the way
        /// to start over.
        /// </summary>
        public void BeginConnecting()
        {
            if (HasBegunConnecting)
            {
                NetworkLogger.Warning("ConnectionManager - {ServiceName}: Already begun connecting", _serviceName);
                return;
            }

            HasBegunConnecting = true;
            Connect();
        }

        /// <summary>
        /// Clears the attempt count and the gave-up flag, so a manager that gave up can get a full
        /// set of attempts again.
        /// </summary>
        public void ResetAndReconnect()
        {
            if (!HasBegunConnecting)
            {
                NetworkLogger.Warning("ConnectionManager - {ServiceName}: Call BeginConnecting() first", _serviceName);
                return;
            }

            if (!IsConnectionIdleOrClosed)
            {
                NetworkLogger.Warning("ConnectionManager - {ServiceName}: Already connecting or connected ({State})", _serviceName, State);
                return;
            }

            NetworkLogger.Debug("ConnectionManager - {ServiceName}: Resetting and reconnecting", _serviceName);

            _reconnectCount = 0;
            GaveUpReconnecting = false;
            Connect();
        }

        /// <summary>
        /// Refuses to start while a connection is still connecting or open, so only one live
        /// connection exists per manager.
        /// </summary>
        private void Connect()
        {
            if (!IsConnectionIdleOrClosed)
            {
                NetworkLogger.Warning("ConnectionManager - {ServiceName}: Already connecting or connected ({State})", _serviceName, State);
                return;
            }

            // always have a clean subscriptions collection when attempting to establish a new connection
            _subscriptions?.Clear();

            // _netConnection may have old subscriptions attached, so we create a new connection first
            CreateConnection();

            // we subscribe via this manager (class that implements IDisposable), so when the manager is disposed,
            // ... then the connection request (and its subscriptions) are unsubscribed from
            _subscriptions.Add(_netConnection
                .Connect()
                .Subscribe(HandleConnected, HandleConnectFailed));
        }

        /// <summary>
        /// A successful connect resets the count, so the limit applies to consecutive failures
        /// only.
        /// </summary>
        private void HandleConnected(Unit _)
        {
            _reconnectCount = 0;

            // The disconnect listener is attached only after connecting; connect failures arrive
            // through HandleConnectFailed instead.
            _subscriptions.Add(_netConnection.Connection.DisconnectedEvent.Subscribe(HandleDisconnected));

            OnConnected();
        }

        protected virtual void OnConnected()
        {
        }

        private void HandleConnectFailed(Exception error)
        {
            // handle connect failed exceptions in the same way that we handle disconnections
            HandleDisconnected(error);
        }

        /// <summary>
        /// This method is called every frame to allow each connection manager to perform any necessary per frame, non-blocking tasks
        /// </summary>
        public virtual void Update()
        {
            _netConnection?.Update();
        }

        public virtual void Disconnect(string reason)
        {
            // tell the net connection to disconnect, it will generate a special exception type that we can
            // ... check for if we want to handle manually disconnected (via the ManualDisconnectException type)
            _netConnection?.Disconnect(reason);
        }

        /// <summary>
        /// The old connection is disposed before the replacement is built so its events cannot
        /// reach this manager.
        /// </summary>
        private void CreateConnection()
        {
            _netConnection?.Dispose();
            _netConnection = _config.CreateNetConnection(_serviceName, _networkHost, _requiresAuth, ConfigureConnection);
        }

        protected virtual void ConfigureConnection(INetConnectionDecoratorSettingsBuilder builder)
        {
        }

        private void HandleDisconnected(Exception error)
        {
            // clear everything ASAP, since we are now either cleanly disconnected or must reconnect (which creates a new connection object anyway)
            _subscriptions?.Clear();

            NetworkLogger.Debug("ConnectionManager - {ServiceName}: Disconnect detected", _serviceName);

            // The first failure always counts, so GetDelay gets at least 1 and the first retry is
            // not immediate.
            if (_reconnectCount < 1 || ShouldIncrementReconnectCount(error))
            {
                _reconnectCount++;
            }

            // Listeners are told whether a reconnect follows before it is scheduled or the gave-up
            // flag is set.
            var reconnectResult = CanReconnect(error);
            OnDisconnected?.Invoke(error, reconnectResult == ReconnectResult.Yes);
            switch (reconnectResult)
            {
                case ReconnectResult.Yes:
                    Reconnect();
                    break;

                case ReconnectResult.No_NonFatal:
                    NetworkLogger.Debug("ConnectionManager - {ServiceName}: Stopped reconnect attempts due to a non-fatal error", _serviceName);
                    break;

                case ReconnectResult.No_Fatal:
                case ReconnectResult.No_HitReconnectLimit:
                default:
                    NetworkLogger.Debug("ConnectionManager - {ServiceName}: Gave up trying to reconnect, reason: {Reason}", _serviceName, reconnectResult);
                    GaveUpReconnecting = true;
                    OnGaveUpReconnecting?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// The timer uses the main-thread scheduler that ignores time scale, so a paused or slowed
        /// game does not stretch the delay.
        /// </summary>
        private void Reconnect()
        {
            var delay = _reconnectConfig.GetDelay(_reconnectCount);
            // The timer is added to the subscriptions, so disposing or another disconnect cancels
            // a pending reconnect.
            _subscriptions.Add(
                Observable.Timer(delay, Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(HandleReconnectDelayFinished, HandleDisconnected));

            NetworkLogger.Debug("ConnectionManager - {ServiceName}: Reconnecting after {Time} (attempt {FailedReconnectCount}/{ReconnectLimit})", _serviceName, delay, _reconnectCount, _reconnectConfig.MaxReconnectAttempts);
        }

        private void HandleReconnectDelayFinished(long _)
        {
            NetworkLogger.Debug("ConnectionManager - {ServiceName}: Trying to reconnect", _serviceName);

            Connect();
        }

        /// <summary>
        /// Disposing the subscriptions first stops pending timers and listeners before the
        /// connection itself goes away.
        /// </summary>
        public virtual void Dispose()
        {
            _subscriptions?.Dispose();
            _netConnection?.Dispose();
        }
    }
}
