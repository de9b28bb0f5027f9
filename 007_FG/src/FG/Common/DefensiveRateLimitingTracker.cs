/*
 * Client-side limiter that counts requests in a fixed window. Once the count reaches the maximum,
 * it blocks further requests until one window length has passed. A limit reported by the server
 * can also be set through OnRateLimited.
 */
using System;
using UnityEngine.Assertions;
using UnityEngine;

namespace FG.Common
{
    public class DefensiveRateLimitingTracker : IRateLimitingTracker
    {
        /// <summary>
        /// Reading this property clears an expired limit, so later checks skip the time comparison.
        /// </summary>
        public bool IsRateLimitActive
        {
            get
            {
                if (_rateLimitedUntil == null)
                    return false;

                var nowUtc = DateTime.UtcNow;
                if (nowUtc < _rateLimitedUntil)
                {
                    return true;
                }

                    _rateLimitedUntil = null;
                return false;
            }
        }

        public DefensiveRateLimitingTracker(uint maxRequestsInTimeSpan, TimeSpan timeSpan)
        {
            Assert.IsTrue(maxRequestsInTimeSpan != 0);
            _maxRequestsLimit = maxRequestsInTimeSpan;
            _timeSpanLimit = timeSpan;
        }

        public void OnRequestSent()
        {
            if (IsRateLimitActive)
            {
                Debug.LogError($"[{nameof(DefensiveRateLimitingTracker)}] Rate limiting is active, you should not be sending requests!");
                return;
            }

            var now = DateTime.UtcNow;

            // A new window starts on the first request ever (the MinValue default) or once the
            // current window is older than the time span.
            bool timeSpanElapsed = now - _startedCountingRequestsAt > _timeSpanLimit;
            if (_startedCountingRequestsAt == DateTime.MinValue || timeSpanElapsed)
            {
                _startedCountingRequestsAt = now;
                _numRequestsSentSinceReset = 0;
            }

            ++_numRequestsSentSinceReset;
            
            // Example: with a maximum of 5 per 10 s, the fifth request within one window sets the
            // limit to expire 10 s after that request.
            bool limitReached = _numRequestsSentSinceReset >= _maxRequestsLimit;
            if (limitReached)
                _rateLimitedUntil = now + _timeSpanLimit;
        }

        public void OnRateLimited(DateTime utcUntil)
        {
            _rateLimitedUntil = utcUntil;
        }

        public void Debug_ForceSetRateLimitingActive(bool active)
        {
            // Forcing on uses DateTime.MaxValue, so it never expires; forcing off also resets the
            // window so counting restarts from zero.
            _rateLimitedUntil = active ? DateTime.MaxValue : (DateTime?)null;

            if (!active)
            {
                _startedCountingRequestsAt = DateTime.MinValue;
                _numRequestsSentSinceReset = 0;
            }
        }

        private readonly uint _maxRequestsLimit;
        private readonly TimeSpan _timeSpanLimit;
        private DateTime _startedCountingRequestsAt;
        private int _numRequestsSentSinceReset;
        private DateTime? _rateLimitedUntil;
    }
}
