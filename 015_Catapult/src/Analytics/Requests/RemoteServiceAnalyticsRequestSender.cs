/*
 * Adapts the analytics connection manager to IAnalyticsRequestSender. It builds and owns the
 * manager from the same remote service it sends through, and forwards Update and Dispose to it. It
 * opens a connection on demand. Sending is reported as possible only while the remote service can
 * send and the manager has not given up reconnecting.
 */
using System;
using Catapult.Network.Connections;
using Catapult.Network.Connections.Config;
using Catapult.Network.Requests;
using Catapult.Services.Gateway.Protocol.Client;
using UniRx;

namespace Catapult.Analytics.Requests
{
    public class RemoteServiceAnalyticsRequestSender : IAnalyticsRequestSender
    {
        private readonly AnalyticsConnectionManager _connectionManager;
        private readonly IAnalyticsRemoteService _remoteService;

        /// <summary>
        /// Mirrors the manager's GaveUpReconnecting flag, so tracking stays off until that flag
        /// clears.
        /// </summary>
        public bool EventTrackingDisabled => _connectionManager.GaveUpReconnecting;
        public bool CanSend => _remoteService.CanSendRequests && !EventTrackingDisabled;

        public RemoteServiceAnalyticsRequestSender(
            INetworkHost networkHost,
            ConnectionConfig connectionConfig,
            AnalyticsConnectionManager.InactivityConfig inactivityConfig,
            IAnalyticsRemoteService remoteService,
            IReconnectConfig reconnectConfig = null)
        {
            _connectionManager = new AnalyticsConnectionManager(
                    remoteService, networkHost, connectionConfig, inactivityConfig, reconnectConfig);
            _remoteService = remoteService;
        }

        public void ConnectIfNecessary()
        {
            // Returns early while a connection is active or after the manager has given up, so
            // repeated calls are harmless.
            var shouldOpenANewConnection = _connectionManager.IsConnectionIdleOrClosed && !_connectionManager.GaveUpReconnecting;

            if (!shouldOpenANewConnection)
            {
                return;
            }
            
            // The first connection uses BeginConnecting. Later ones, after an idle or lost
            // connection, go through ResetAndReconnect.
            if (!_connectionManager.HasBegunConnecting)
            {
                _connectionManager.BeginConnecting();
            }
            else
            {
                _connectionManager.ResetAndReconnect();
            }
        }
        
        public void Update()
        {
            _connectionManager?.Update();
        }

        public IObservable<Unit> TrackEvents(LogAnalyticsEventsCommand command)
        {
            // Sends straight through the remote service without consulting CanSend or opening a
            // connection itself.
            return _remoteService.TrackEvents(command);
        }

        public void Dispose()
        {
            _connectionManager?.Dispose();
        }
    }
}
