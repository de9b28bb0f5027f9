/*
 * Keeps the gateway connection alive by listening to the shared CatapultGatewayConnection's
 * disconnect and state-change streams, and deciding for each disconnect error whether to retry,
 * give up or pass a specific server condition to a callback. Init must run first: it subscribes,
 * adds the event hook component and starts the first connect, and Update then pumps the connection
 * every frame. Retries run on a UniRx timer and are counted in _retryCount, which a successful
 * connect resets. Once connected, content update notifications are filtered before reaching
 * OnContentUpdateAvailable, and every disconnect outcome raises a GatewayDisconnectedEvent saying
 * whether a reconnect is pending.
 */
using System;
using Catapult.Events;
using Catapult.Events.Behaviours;
using Catapult.Logging;
using Catapult.Network.Exceptions;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests.ErrorHandling.Exceptions;
using Catapult.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;

namespace Catapult.Network.Gateway
{
    // Class to handle maintaining the connection to the gateway. It will retry the initial connection
    // if that fails
    public class CatapultGatewayConnectionManager : MonoBehaviour
    {
        /// <summary>
        /// Delay between a disconnect and the next connect attempt; Init copies it into
        /// _retryFrequency, so a later change has no effect until Init runs again. With the
        /// defaults, a connection that drops after login gets two retries one second apart before
        /// giving up.
        /// </summary>
        [SerializeField ]
        int _retryConnFrequencyMs = 1000;
        [SerializeField]
        int _maxConsecutiveRetries = 2; // Total connection attempts will be _maxConsecutiveRetries + 1

        /// <summary>
        /// Set only in Init, so disconnect handling depends on Init having run.
        /// </summary>
        private TimeSpan _retryFrequency;
        /// <summary>
        /// Retries since the last successful connect; raised when a retry is scheduled and zeroed
        /// by HandleConnected and ResetAndReconnect.
        /// </summary>
        private int _retryCount;

        private IDisposable _disconnectedSubscription;
        private IDisposable _connectedSubscription;
        private IDisposable _contentUpdateSubscription;

        /// <summary>
        /// The pending retry timer; it is disposed before each new disconnect is handled and on
        /// reset, so at most one retry is waiting at a time.
        /// </summary>
        private IDisposable _retrySubscription;
        /// <summary>
        /// Last notification passed to OnContentUpdateAvailable; ResetAndReconnect does not clear
        /// it, so a repeat of it after reconnecting is still dropped.
        /// </summary>
        private ContentUpdateNotification _lastNotification;

        /// <summary>
        /// True from Init or ResetAndReconnect until the first Connected state; while true, a
        /// disconnect that would normally be retried ends in giving up.
        /// </summary>
        private bool _isInInitialLoginFlow = true;

        /// <summary>
        /// With _maxConsecutiveRetries at 2, counts 0 and 1 allow a retry and a count of 2 gives
        /// up.
        /// </summary>
        private bool CanRetryConnection => _retryCount < _maxConsecutiveRetries;

        /// <summary>
        /// Callbacks are plain delegate fields invoked synchronously from the handlers below;
        /// assigning with = replaces any earlier handler.
        /// </summary>
        public Action<ContentUpdateNotification /*contentUpdateNotification*/> OnContentUpdateAvailable;

        public Action<SessionClosedReason /*sessionClosedError*/> OnSessionClosed;

        public Action OnClientUpgradeRequired;

        // Called when we detect and issue, usually a disconnect, and are about to retry
        public Action<Exception /*error*/> OnReconnectingAfterDisconnect;

        // Called when we detect and issue, usually a disconnect, and are about to give up on retries
        public Action<Exception /*error*/> OnGaveUpTryingToReconnect;

        public Action OnConnected;

        public Action OnClientMaintenanceModeMessageReceived;

        public Action OnAccountIsBanned;

        public Action OnRateLimitExceeded;

        public Action OnServiceUnavailable;

        /// <summary>
        /// Subscribes before calling Connect, so the connected or disconnected outcome of this
        /// first attempt reaches the handlers.
        /// </summary>
        public void Init()
        {
            NetworkLogger.Debug(nameof(CatapultGatewayConnectionManager) + ": Init");

            _isInInitialLoginFlow = true;

            // Set up reconnect callback
            _retryFrequency = TimeSpan.FromMilliseconds(_retryConnFrequencyMs);

            // Only transitions into Connected reach HandleConnected; all other state changes are
            // filtered out.
            _disconnectedSubscription = CatapultGatewayConnection.Instance.DisconnectEvent.Subscribe(HandleDisconnected);
            _connectedSubscription = CatapultGatewayConnection.Instance.StateChangedEvent
                .Where(change => change.NewState == CatapultGatewayConnection.State.Connected)
                .Subscribe(HandleConnected);

            // Now Attach Event Handling Behaviours
            AttachEventHookBehaviours();

            // Start connecting
            CatapultGatewayConnection.Instance.Connect(false, null);
        }

        /// <summary>
        /// Adds the hook component only when absent, so the GameObject never holds two of them.
        /// </summary>
        private void AttachEventHookBehaviours()
        {
            // Order is important, must handle events before other monobehaviours in
            // Behaviours folder that rely on them
            if (GetComponent<UnityEventsHookBehaviour>() == null)
            {
                gameObject.AddComponent<UnityEventsHookBehaviour>();
            }
        }

        // If not connected, need to update gatewayConnection manually
        private void Update()
        {
            // Skipped when no connection instance exists.
            CatapultGatewayConnection.Instance?.Update();
        }

        /// <summary>
        /// Requires the connection to be Disconnected. Cancels any pending retry, zeros the count
        /// and re-enters the initial login flow, so a failure of this connect gives up rather than
        /// retrying; the pending update is handed to Connect.
        /// </summary>
        public void ResetAndReconnect(ContentUpdateNotification pendingContentUpdate)
        {
            Assert.IsTrue(CatapultGatewayConnection.Instance.CurrentState ==
                          CatapultGatewayConnection.State.Disconnected,
                "State must be Disconnected");

            NetworkLogger.Debug(nameof(CatapultGatewayConnectionManager) + ": Resetting and reconnecting");

            _retrySubscription?.Dispose();
            _retryCount = 0;
            _isInInitialLoginFlow = true;
            CatapultGatewayConnection.Instance.Connect(false, pendingContentUpdate);
        }

        private void HandleDisconnected(CatapultGatewayConnection.DisconnectDetails details)
        {
            NetworkLogger.Debug(nameof(CatapultGatewayConnectionManager) +
                               ": Disconnect detected, IsInInitialLoginFlow: {IsInInitialLoginFlow}, PreviousState: {PreviousState}, Error: {Error}",
                _isInInitialLoginFlow.ToString(),
                details.PreviousState.ToString(),
                details.Error?.GetType().ToString());

            _retrySubscription?.Dispose();

            var error = details.Error;
            var autoReconnect = false;
            // Only a manual disconnect asking for auto reconnect, or an error of any type not
            // listed, leads on to a reconnect; a null error also falls to default. The listed
            // server conditions call their callback and never retry.
            switch (error)
            {
                case ManualDisconnectException mdException:
                    autoReconnect = mdException.AutoReconnect;
                    break;
                case SessionClosedException sessionClosedError:
                    HandleSessionClosedException(sessionClosedError);
                    break;
                case ForceClientUpgradeException _:
                    HandleForceClientUpgradeException();
                    break;
                case MaintenanceModeException _:
                    HandleMaintenanceModeException();
                    break;
                case AccountIsBannedException _:
                    HandleAccountIsBannedException();
                    break;
                case RateLimitExceededException _:
                    HandleRateLimitExceededException();
                    break;
                case ServiceUnavailableException _:
                    HandleServiceUnavailableException();
                    break;
                default:
                    autoReconnect = true;
                    break;
            }

            // Checked in order: no reconnect wanted, still in initial login, retry budget left,
            // budget spent.
            if (!autoReconnect)
            {
                RaiseDisconnectEvent(error, false);
            }
            else if (_isInInitialLoginFlow)
            {
                NetworkLogger.Debug(
                    $"{nameof(CatapultGatewayConnectionManager)}: Error occured during login or initial state requests (via IGameServicesLoader), giving up");
                OnGaveUpTryingToReconnect?.Invoke(error);
                RaiseDisconnectEvent(error, false);
            }
            else if (CanRetryConnection)
            {
                NetworkLogger.Debug(
                    $"{nameof(CatapultGatewayConnectionManager)}: Retrying with count {{RetryCount}}, after delay {{Delay}}",
                    _retryCount.ToString(),
                    _retryFrequency.ToString());

                // Fires once after _retryFrequency on the main thread, ignoring Time.timeScale, so
                // a game paused through time scale still retries.
                _retrySubscription = Observable
                    .Timer(_retryFrequency, Scheduler.MainThreadIgnoreTimeScale)
                    .Subscribe(HandleRetryDelayFinished);

                // Incremented after scheduling, so the first retry logs a count of 0 and the
                // second logs 1.
                _retryCount++;

                OnReconnectingAfterDisconnect?.Invoke(error);
                // The only branch that reports willReconnect as true.
                RaiseDisconnectEvent(error, true);
            }
            else
            {
                NetworkLogger.Debug(
                    $"{nameof(CatapultGatewayConnectionManager)}: Gave up trying to reconnect, after {{RetryCount}} retries",
                    _maxConsecutiveRetries.ToString());

                OnGaveUpTryingToReconnect?.Invoke(error);
                RaiseDisconnectEvent(error, false);
            }
        }

        /// <summary>
        /// Publishes the outcome through CatapultEvents for listeners outside this component.
        /// </summary>
        private void RaiseDisconnectEvent(Exception error, bool willReconnect)
        {
            var disconnectEvent = new GatewayDisconnectedEvent(error, willReconnect);
            CatapultEvents.Instance.RaiseEvent(disconnectEvent);
        }

        private void HandleSessionClosedException(SessionClosedException sessionClosedError)
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Detected session closed");

            // The session is cleared before the callback, with a reason string built from the
            // close reason.
            CatapultGatewayConnection.Instance.ClearSession("SessionClosed:" + sessionClosedError.Reason.ToString());

            if (OnSessionClosed != null)
            {
                OnSessionClosed(sessionClosedError.Reason);
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: Nothing is registered to the OnSessionClosing event!");
            }
        }

        private void HandleForceClientUpgradeException()
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Detected required client upgrade");

            if (OnClientUpgradeRequired != null)
            {
                OnClientUpgradeRequired();
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: Nothing is registered to the OnClientUpgradeRequired event!");
            }
        }

        private void HandleMaintenanceModeException()
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Servers are in Maintenance mode");

            if (OnClientMaintenanceModeMessageReceived != null)
            {
                OnClientMaintenanceModeMessageReceived();
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: Nothing is registered to the OnClientMaintenanceModeMessageReceived event!");
            }
        }

        private void HandleAccountIsBannedException()
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Account is banned");

            if (OnAccountIsBanned != null)
            {
                OnAccountIsBanned();
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: Nothing is registered to the OnAccountIsBanned event!");
            }
        }

        private void HandleRateLimitExceededException()
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Service rate limit exceeded");

            if (OnRateLimitExceeded != null)
            {
                OnRateLimitExceeded();
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: Nothing is registered to the OnRateLimitExceeded event!");
            }
        }

        private void HandleServiceUnavailableException()
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Service unavailable");

            if (OnServiceUnavailable != null)
            {
                OnServiceUnavailable();
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: Nothing is registered to the OnServiceUnavailable event!");
            }
        }

        /// <summary>
        /// Retries pass true where Init and ResetAndReconnect pass false; if this attempt fails it
        /// comes back through HandleDisconnected, which carries the retry loop on.
        /// </summary>
        private void HandleRetryDelayFinished(long delay)
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Trying to reconnect");
            CatapultGatewayConnection.Instance.Connect(true, null);
        }

        /// <summary>
        /// Ends the initial login flow and zeros the retry count, so each later disconnect starts
        /// with the full retry budget.
        /// </summary>
        private void HandleConnected(CatapultGatewayConnection.StateChange a)
        {
            NetworkLogger.Debug($"{nameof(CatapultGatewayConnectionManager)}: Connected successfully");

            // Register to Content Updates
            RegisterToContentUpdateNotifications();

            // Now we have successfully completed single login flow
            _isInInitialLoginFlow = false;
            _retryCount = 0;

            OnConnected?.Invoke();
        }

        private void RegisterToContentUpdateNotifications()
        {
            // Subscribes only once; later reconnects keep the first subscription.
            if (_contentUpdateSubscription == null)
            {
                _contentUpdateSubscription =
                    CatapultGatewayConnection.Instance.GatewayConnection
                        .GetService<IContentUpdateRemoteService>()
                        .OnContentUpdateNotificationReceived
                        .Subscribe(HandleContentUpdateNotification);
            }
        }

        /// <summary>
        /// A notification is forwarded only when connected, different from the last one forwarded,
        /// different from the connection's current content version and not a force upgrade that the
        /// connection is set to ignore.
        /// </summary>
        private void HandleContentUpdateNotification(Message<ContentUpdateNotification> message)
        {
            var contentUpdateNotification = message.Body;

            // Ignore notifications until we are fully logged in
            if (CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Connected)
            {
                NetworkLogger.Debug(
                    $"{nameof(CatapultGatewayConnectionManager)}: ContentUpdateNotification was received during login flow in state '{{State}}', ignoring. ContentVersion: {{ContentVersion}}",
                    CatapultGatewayConnection.Instance.CurrentState.ToString(),
                    contentUpdateNotification.ContentVersion);

                return;
            }

            // We monitor active game for Gateway Connect notifications of server side patching, if we get Gateway Connect notification
            // of Server side update incoming kill all local processing until client responds to notification.
            if (AreNotificationsEqual(contentUpdateNotification, _lastNotification))
            {
                // Ignore notifications when version matches 
                return;
            }

            if (contentUpdateNotification.ContentVersion == CatapultGatewayConnection.Instance.ContentVersion)
            {
                NetworkLogger.Debug("CatapultGatewayConnectionManager: ContentUpdateNotification was received with same version we already have, ignoring");
                return;
            }

            // Force upgrade notifications are dropped while this flag is set on the connection.
            if (CatapultGatewayConnection.Instance.IgnoreForceUpgradeContentNotifications &&
                contentUpdateNotification.ForceClientUpgrade)
            {
                NetworkLogger.Debug(
                    $"{nameof(CatapultGatewayConnectionManager)}: ContentUpdateNotification was received with ForceClientUpgrade, ignoring until we next login");
                return;
            }

            NetworkLogger.Debug(
                $"{nameof(CatapultGatewayConnectionManager)}: ContentUpdateNotification was received, raising event. ContentVersion: {{ContentVersion}}",
                contentUpdateNotification.ContentVersion);

            // cache this to ignore it in the next session
            _lastNotification = contentUpdateNotification;

            if (OnContentUpdateAvailable != null)
            {
                OnContentUpdateAvailable(contentUpdateNotification);
            }
            else
            {
                NetworkLogger.Warning(
                    $"{nameof(CatapultGatewayConnectionManager)}: No handler was registered to handle a ContentUpdateNotification! ContentVersion: {{ContentVersion}}",
                    contentUpdateNotification.ContentVersion);
            }
        }

        private void DisposeOfSubscriptions()
        {
            _disconnectedSubscription?.Dispose();
            _connectedSubscription?.Dispose();
            _contentUpdateSubscription?.Dispose();
            _retrySubscription?.Dispose();
        }

        private void OnApplicationQuit()
        {
            // Subscriptions are disposed before Disconnect, so the disconnect caused by quitting
            // never reaches HandleDisconnected or schedules a retry.
            StopAllCoroutines();

            DisposeOfSubscriptions();

            CatapultGatewayConnection.Instance?.Disconnect("OnApplicationQuit");
        }

        private void OnDestroy()
        {
            DisposeOfSubscriptions();
        }

        /// <summary>
        /// Two nulls count as equal and a single null never matches; otherwise URL, version and
        /// etag must all be equal.
        /// </summary>
        private static bool AreNotificationsEqual(ContentUpdateNotification a, ContentUpdateNotification b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }

            return a.ContentUrl == b.ContentUrl &&
                   a.ContentVersion == b.ContentVersion &&
                   a.ContentEtag == b.ContentEtag;
        }
    }
}
