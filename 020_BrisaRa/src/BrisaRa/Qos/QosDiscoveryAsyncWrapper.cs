/*
 * Wraps a QoS discovery run so a caller can start it with a timeout and get the found servers
 * through one completion callback. Start sets the wrapper Active, hands the timeout to the
 * discovery and sets a later deadline; Update must then be called repeatedly so it can check that
 * deadline and report a run still going past it. The success and error handlers both return the
 * wrapper to Idle and invoke the callback. Dispose detaches both handlers and resets the
 * discovery.
 */
using System;
using Unity.Networking.QoS;
using UnityEngine;

namespace BrisaRa.Qos
{
    public class QosDiscoveryAsyncWrapper : IDisposable
    {
        private const int DefaultDiscoveryTimeoutSec = 10;

        /// <summary>
        /// The freeze deadline is the timeout times this factor, so a 10 s timeout is reported as
        /// frozen after 12 s.
        /// </summary>
        private const float ReportDiscoveryFrozenTimeoutFactor = 1.2f;

        public string FleetId => _discovery.FleetId;

        public DiscoveryState DiscoveryState => _discovery.State;

        /// <summary>
        /// Starts as an empty array so the callback never receives null.
        /// </summary>
        public QosServer[] Servers { get; private set; } = new QosServer[0];

        private Action<QosServer[]> _onCompletion;

        private DateTime _reportDiscoveryFrozenAt;

        /// <summary>
        /// Never cleared, so the freeze report is sent at most once per wrapper, even across
        /// several Start calls.
        /// </summary>
        private bool _reportedDiscoveryFrozen;

        private State _state;

        private QosDiscovery _discovery;

        private enum State
        {
            Idle,

            Active
        }

        public QosDiscoveryAsyncWrapper(string fleetId)
        {
            string trimmedFleetId = fleetId?.Trim();

            if (string.IsNullOrEmpty(trimmedFleetId))
            {
                throw new ArgumentNullException(nameof(fleetId), "fleetId was null or empty");
            }

            _discovery = new QosDiscovery(trimmedFleetId);
            _discovery.OnSuccess += HandleDiscoverySuccess;
            _discovery.OnError += HandleDiscoveryError;
        }

        public void Start(int discoveryTimeoutSec = 0, Action<QosServer[]> onCompletion = null)
        {
            // A call while a run is Active is ignored with a warning, and the first callback is
            // kept.
            if (_state != State.Idle)
            {
                Debug.LogWarning("QosDiscoveryAsyncWrapper: Attempted to call Start on a QosDiscoveryAsyncWrapper that is already active");
                return;
            }

            // setup state
            discoveryTimeoutSec = discoveryTimeoutSec > 0 ? discoveryTimeoutSec : DefaultDiscoveryTimeoutSec;
            _state = State.Active;
            _onCompletion = onCompletion;
            // A timeout of zero or less falls back to 10 s; then 10 * 1.2 puts the deadline 12 s
            // after now, in UTC.
            _reportDiscoveryFrozenAt = DateTime.UtcNow.AddSeconds(discoveryTimeoutSec * ReportDiscoveryFrozenTimeoutFactor);
            Debug.Log($"QosDiscoveryAsyncWrapper: Start, discoveryTimeoutSec: {discoveryTimeoutSec}, reportDiscoveryFrozenAt: {_reportDiscoveryFrozenAt}");

            // start QosDiscovery
            _discovery.RequestTimeoutSeconds = discoveryTimeoutSec;
            _discovery.Start(null, null);
        }

        public void Update()
        {
            if (_state == State.Idle)
            {
                return;
            }

            if (!_reportedDiscoveryFrozen && DateTime.UtcNow > _reportDiscoveryFrozenAt)
            {
                ReportDiscoveryFrozen();
            }
        }

        private void ReportDiscoveryFrozen()
        {
            // NOTE: by the time we send the report the qos framework might have unfrozen and completed the discovery, so we will see the state as completed now
            _reportedDiscoveryFrozen = true;
            var reportMessage = $"QosDiscoveryAsyncWrapper: reporting QosDiscovery as frozen, it's still running past the timeout. State: {_discovery?.State}";
            Debug.LogError(reportMessage);
            global::FGReporting.SendReport(reportMessage);
        }

        public void Dispose()
        {
            Debug.Log("QosDiscoveryAsyncWrapper: Dispose");
            _onCompletion = null;
            _state = State.Idle;

            if (_discovery != null)
            {
                _discovery.OnSuccess -= HandleDiscoverySuccess;
                _discovery.OnError -= HandleDiscoveryError;
                _discovery.Reset();
            }
        }

        private void HandleDiscoverySuccess(QosServer[] servers)
        {
            Debug.Log($"QosDiscoveryAsyncWrapper: Discovered {servers?.Length} servers");
            _state = State.Idle;

            // A null result keeps the previous array, so callers still see the last known servers.
            Servers = servers ?? Servers;
            _onCompletion?.Invoke(Servers);
        }

        private void HandleDiscoveryError(string error)
        {
            Debug.LogError(error);
            _state = State.Idle;

            // On error the callback gets the servers from the last success, or the empty array if
            // there was none.
            _onCompletion?.Invoke(Servers);
        }
    }
}
