/*
 * Shows the countdown to a challenge refresh time. UpdateRemainingTime stores the target, fetches
 * the time service if it has not been fetched yet, and refreshes at once, including the expiration
 * and reveal times passed to the base class. After that, Update re-checks the display unit no more
 * often than every _timeRefreshPeriod seconds of real time. The base class performs the time
 * calculation itself.
 */
using Catapult.Network.Time;
using BrisaRa.CatapultServices;
using Rennelor.Tools.Utils;
using System;
using UnityEngine;

namespace BrisaRa.Challenges
{
    public class ChallengesRemainingTimeViewModel : RemainingTimeViewModel
    {
        [SerializeField]
        private float _timeRefreshPeriod = 0.8f;

        private float _lastTimeRefresh;

        private DateTime? _refreshTime = null;
        private ITimeRemoteService _timeService;

        public void UpdateRemainingTime(DateTime? refreshTime)
        {
            InitialiseServices();

            _refreshTime = refreshTime;
            RefreshRemainingTime(true);
        }

        private void InitialiseServices()
        {
            if (_timeService == null)
            {
                _timeService = CatapultServices.CatapultServices.Instance?.TimeService;
            }
        }

        protected void Update()
        {
            base.Update(); //From parent -> Peform Time Calculation

            // Nothing runs until UpdateRemainingTime has supplied a target and the time service
            // has been found.
            if (_timeService == null || _refreshTime == null)
            {
                return;
            }

            if (Time.realtimeSinceStartup > _lastTimeRefresh + _timeRefreshPeriod)
            {
                RefreshRemainingTime();
            }
        }

        private void RefreshRemainingTime(bool refreshTime = false)
        {
            _lastTimeRefresh = Time.realtimeSinceStartup;
            // A null target gives zero, and a target already past is clamped to zero.
            TimeSpan t = (_refreshTime - _timeService.GetCurrentServerTime()) ?? TimeSpan.Zero;
            if (t < TimeSpan.Zero)
            {
                t = TimeSpan.Zero;
            }

            string id;
            // Picks the largest unit that has at least one whole step. For example, 90 minutes
            // selects hours, and 59 seconds selects seconds.
            if (t.TotalDays >= 1) id = "remaining_time_days";
            else if (t.TotalHours >= 1) id = "remaining_time_hours";
            else if (t.TotalMinutes >= 1) id = "remaining_time_minutes";
            else id = "remaining_time_seconds";

            // The localised format is set again only when the unit changes, not on every tick.
            if (_currentFormat == null || _currentFormat != id)
            {
                _currentFormat = id;
                SetTextFormatFromLocalisedId(_currentFormat, false);
            }

            // Only the explicit refresh from UpdateRemainingTime resets the expiration and reveal
            // times; the periodic refresh changes just the format.
            if (refreshTime && _refreshTime != null)
            {
                SetExpirationTime(((DateTime)_refreshTime));
                SetRevealTime(_timeService.GetCurrentServerTime());
            }
        }
    }
}
