/*
 * A dictionary of economy boost schedules keyed by string, with lookups for the boost active on a
 * given date.
 */
using System;
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class EconomyBoostSchedulesData : Dictionary<string, CMSEconomyBoostSchedulesSchema>
    {
        public bool TryFindBoostForDate(DateTime targetDate, out CMSEconomyBoostSchedulesSchema outBoost)
        {
            outBoost = FindBoostForDate(targetDate);

            return outBoost != null;
        }

        /// <summary>
        /// Returns the first schedule, in dictionary enumeration order, whose window contains the
        /// date inclusively at both ends, or null if none does. For example, a date equal to EndsAt
        /// still matches.
        /// </summary>
        public CMSEconomyBoostSchedulesSchema FindBoostForDate(DateTime targetDate)
        {
            foreach (var pair in Values)
            {
                if (targetDate >= pair.StartsAt && targetDate <= pair.EndsAt)
                {
                    return pair;
                }
            }

            return null;
        }
    }
}
