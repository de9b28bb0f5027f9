using Catapult.Network;
using Catapult.Network.Gateway;
using Catapult.Network.RemoteServices;
using Catapult.Network.Time;
using System;
using System.Collections;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Base class that helps with fetching a remote service that needs to be refreshed at a given time.
    /// </summary>
    public class RemoteRefreshService : BaseConnectionRemoteService, IRemoteRefreshService
    {
        /// <summary>
        /// A fallback refresh "next update" delay in case attempting to get the next update
        /// returns null.
        ///
        /// We don't expect this to actually ever be used in practice,
        /// it's more of an extra layer of safety to ensure we don't go insane from
        /// constantly spamming the refresh request if for some reason the next refresh
        /// is in the past.
        /// </summary>
        public static readonly TimeSpan RefreshDelayFallback = TimeSpan.FromDays(1);

        /// <summary>
        /// A minimum amount of time that needs to have passed before we are allowed
        /// to re-trigger a refresh. This does not mean that we will always refresh every
        /// this amount of time, just that we will not refresh faster than this amount of
        /// time.
        /// </summary>
        public static readonly TimeSpan MinTimeBetweenRequests = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Upper bound in seconds for the random offset added to every scheduled refresh.
        /// </summary>
        private const float DefaultMaxJitterTime = 15f;

        private DateTime? _lastUpdate;

        protected ITimeRemoteService _timeService;

        private string _name;
        private float _refreshJitterTime;
        private Func<DateTime?> _getDateForNextUpdate;
        

        public bool ShouldUpdate
        {
            // False until SetupRefreshService has created the timer.
            get => RefreshTimer?.CanRefresh ?? false;
            set
            {
                if (RefreshTimer != null)
                {
                    RefreshTimer.CanRefresh = value;
                }

                Debug.Log($"[RemoteRefreshService_{_name}].ShouldUpdate: {value}");
            }
        }

        /// <summary>
        /// The local time in UTC when we last updated.
        /// </summary>
        public DateTime? LastUpdate
        {
            get => _lastUpdate;
            private set
            {
                _lastUpdate = value;
                // Any new LastUpdate restarts the timer so the wait is recomputed from the new
                // value.
                RefreshTimer?.Restart();
            }
        }

        public RefreshTimer RefreshTimer { get; private set; }

        protected DateTime GetCurrentServerTime() {
            return this._timeService.GetCurrentServerTime();
        }

        /// <summary>
        /// Must run before any refresh; it creates RefreshTimer and enables updating.
        /// </summary>
        protected void SetupRefreshService(string name, Func<DateTime?> getDateForNextUpdate, Func<IEnumerator> onRefresh, Action<Exception> onRefreshError, float maxJitterTime = DefaultMaxJitterTime)
        {
            if (_timeService == null)
            {
                _timeService = CatapultServices.Instance.TimeService;
            }

            _name = name;
            // Picked once per service, so each client keeps a fixed offset between 0 and
            // maxJitterTime seconds.
            _refreshJitterTime = UnityEngine.Random.Range(0, maxJitterTime);
            _getDateForNextUpdate = getDateForNextUpdate;
            RefreshTimer = new RefreshTimer(_name, GetWaitTimeToRefresh, onRefresh, onRefreshError);
            RefreshTimer.SetVerbose(true);
            ShouldUpdate = true;
        }

        protected void RefreshLastUpdate()
        {
            // Uses server time, so the MinTimeBetweenRequests check compares it with server-time
            // next updates.
            LastUpdate = _timeService.GetCurrentServerTime();
            RefreshTimer.Restart();
        }

        /// <summary>
        /// Retrieves the UTC server time for the next scheduled remote service update.
        /// </summary>
        /// <returns>A DateTime representing UTC server time</returns>
        public DateTime GetDateForNextUpdate()
        {
            DateTime nowServerTime = _timeService.GetCurrentServerTime();
            DateTime? nextUpdate = this._getDateForNextUpdate?.Invoke();

            if(nextUpdate == null)
            {
                // In practice, we never expect to hit this code path.
                nextUpdate = nowServerTime + RefreshDelayFallback;
            }

            // This limits how quickly we attempt to re-fetch the item after we get a
            // response. This sort of scenario
            // shouldn't generally happen unless the server response for "time-until-next-refresh"
            // is 0 or in the past (either due to a server error or time desync).
            if(LastUpdate != null && (nextUpdate.Value - LastUpdate.Value) < MinTimeBetweenRequests)
            {
                Debug.Log($"[RemoteRefreshService_{_name}]: Overriding the time until next refresh, it was less than the minimum diff since we last got a response ({nextUpdate.Value - LastUpdate.Value})");
                nextUpdate = nowServerTime + MinTimeBetweenRequests;
            }
            // Add a random amount of time to spread out peoples' refreshes
            nextUpdate = nextUpdate.Value.AddSeconds(_refreshJitterTime);

            // When refreshing is disabled or the gateway is disconnected and the time has already
            // passed, the refresh is pushed back 15 s instead of firing immediately.
            if ((!ShouldUpdate || CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Connected) && nowServerTime > nextUpdate) 
            {
                nextUpdate = nowServerTime + MinTimeBetweenRequests;
                Debug.Log($"[RemoteRefreshService_{_name}]: Next update delayed because ShouldUpdate is false or we aren't connected to Catapult. " +
                    $"ShouldUpdate: {ShouldUpdate}");
            }

            return nextUpdate.Value;
        }

        private TimeSpan GetWaitTimeToRefresh()
        {
            DateTime nextUpdate = GetDateForNextUpdate();
            DateTime now = _timeService.GetCurrentServerTime();

            // Can be negative or zero when the next update is already due.
            return nextUpdate - now;
        }
    }
}
