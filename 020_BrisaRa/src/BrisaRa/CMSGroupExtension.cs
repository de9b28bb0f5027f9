/*
 * Filters a dictionary of CMS data groups down to the entries whose schedule windows match a time
 * condition at the current date. Each public method reads the current date once, wraps one
 * WindowOfTime test (active, active or upcoming, expired, inactive) in a predicate and passes it
 * to GetScheduleItems. That shared method finds the CMS data and picks the schedule list keyed by
 * the CMSGroup attribute on T. It then hands the matching itself to
 * ScheduleItemExtensions.FilterByScheduleItems.
 */
namespace BrisaRa
{
    using System;
    using System.Collections.Generic;
    using FallGuys.Scheduling.Config;
    using FallGuys.Scheduling.Resolution;
    using FG.Common.CMS;
    using Rennelor.Tools.ParsingUtils;
    using MIVAREX.Utility;
    using Scripts.Util.Attributes;
    using ScheduleItemExtensions = FallGuys.Scheduling.Resolution.Extensions.ScheduleItemExtensions;

    public static class CMSGroupExtension
    {
        public static IEnumerable<IScheduled<T>> GetActiveItems<T>
        (this IReadOnlyDictionary<string, T> itemsById, FallGuysCMSData cmsData = null)
            where T : CMSDataGroup
        {
            DateTime date = ScheduleItemsUtils.GetCurrentDate();
            // The date is read once, before the lambda is built, so every window in one call is
            // tested against the same instant rather than a moving clock.
            System.Predicate<WindowOfTime> predicate = (WindowOfTime time) => time.IsActiveAt(date);

            return GetScheduleItems(itemsById, predicate, cmsData);
        }

        public static IEnumerable<IScheduled<T>> GetActiveAndUpcomingItems<T>
        (this IReadOnlyDictionary<string, T> itemsById, FallGuysCMSData cmsData = null)
            where T : CMSDataGroup
        {
            DateTime date = ScheduleItemsUtils.GetCurrentDate();
            // Unlike GetActiveItems, this also keeps windows that have not started yet at the
            // captured date.
            System.Predicate<WindowOfTime> predicate = (WindowOfTime time) => time.IsActiveOrUpcomingAt(date);

            return GetScheduleItems(itemsById, predicate, cmsData);
        }

        public static IEnumerable<IScheduled<T>> GetExpiredItems<T>
        (this IReadOnlyDictionary<string, T> itemsById, FallGuysCMSData cmsData = null)
            where T : CMSDataGroup
        {
            DateTime date = ScheduleItemsUtils.GetCurrentDate();
            System.Predicate<WindowOfTime> predicate = (WindowOfTime time) => time.IsExpiredAt(date);

            return GetScheduleItems(itemsById, predicate, cmsData);
        }

        public static IEnumerable<IScheduled<T>> GetInactiveItems<T>
        (this IReadOnlyDictionary<string, T> itemsById, FallGuysCMSData cmsData = null)
            where T : CMSDataGroup
        {
            DateTime date = ScheduleItemsUtils.GetCurrentDate();
            System.Predicate<WindowOfTime> predicate = (WindowOfTime time) => time.IsInactiveAt(date);

            return GetScheduleItems(itemsById, predicate, cmsData);
        }

        private static IEnumerable<IScheduled<T>> GetScheduleItems<T>
        (this IReadOnlyDictionary<string, T> itemsById, System.Predicate<WindowOfTime> predicate, FallGuysCMSData cmsData = null)
            where T : CMSDataGroup
        {
            // A null dictionary, or missing CMS or schedule data, yields null rather than an empty
            // sequence, so callers must check the result before enumerating it.
            if (itemsById == null)
            {
                GDbg.DebugLogError("[CMSGroupExtension][GetScheduleItems] itemsById is null!");
                return null;
            }
            // An explicitly passed cmsData wins; otherwise the loader singleton's data is used,
            // and the null-conditional covers a loader that does not exist yet.
            cmsData = cmsData ?? CMSLoader.Instance?.CMSData;
            if (cmsData?.ScheduleItems == null)
            {
                GDbg.DebugLogError("[CMSGroupExtension][GetScheduleItems] The CMS data or Schedule Items is null!");
                return null;
            }
            // The schedule list is chosen by the Key of the CMSGroup attribute found on T, with
            // inherited attributes included because of the true argument, so each group type maps
            // to its own schedule list.
            var cmsGroup = AttributeUtils.GetAttribute<CMSGroup>(typeof(T), true);
            var scheduling = cmsData.ScheduleItems[cmsGroup?.Key];

            return ScheduleItemExtensions.FilterByScheduleItems(itemsById, scheduling, predicate);
        }
    }
}
