using System;
using System.Collections;
using Catapult.Network.Gateway;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// The date schedules are tested against: now in UTC, moved by the debug time-travel overrides
    /// of the game-services connection when one is set.
    /// </summary>
    public static class ScheduleItemsUtils
    {
        public static DateTime GetCurrentDate()
        {
            var connection = CatapultGatewayConnection.Instance;
            if (connection?.Debug_AbsoluteDateTimeUtcOverride is DateTime absolute)
            {
                return absolute;
            }

            var now = DateTime.UtcNow;
            return connection?.Debug_DateTimeOffsetOverride is TimeSpan offset ? now + offset : now;
        }

        /// <summary>
        /// Waits the given real seconds, then runs onRefresh.
        /// </summary>
        public static IEnumerator WaitForRefresh(float seconds, Action onRefresh)
        {
            yield return new WaitForSecondsRealtime(seconds);
            onRefresh?.Invoke();
        }
    }
}
