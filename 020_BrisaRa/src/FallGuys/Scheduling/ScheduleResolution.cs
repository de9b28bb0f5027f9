/*
 * Turns schedule configs into concrete time windows and matches them to content.
 * ResolveScheduleItems indexes the configs by id and resolves each window through Resolve, which
 * memoises its results and walks relative configs up their parent chain. The resulting
 * ScheduleItems are grouped by group id. FilterByScheduleItems then keeps the items whose window
 * passes a predicate, such as WindowOfTime.IsActiveAt, and pairs each with the content found under
 * its item id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FallGuys.Scheduling.Config;

namespace FallGuys.Scheduling.Resolution
{
    /// <summary>
    /// From Start (included) to End (excluded).
    /// </summary>
    public readonly struct WindowOfTime
    {
        public DateTime Start { get; }
        public DateTime End { get; }

        public WindowOfTime(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// The window is half-open. Example: a window from hour 10 to hour 12 is active at 10 and
        /// at 11.59, but not at 12, where IsExpiredAt becomes true.
        /// </summary>
        public bool IsActiveAt(DateTime date) => Start <= date && date < End;
        /// <summary>
        /// Also true before Start, so upcoming windows pass.
        /// </summary>
        public bool IsActiveOrUpcomingAt(DateTime date) => date < End;
        public bool IsExpiredAt(DateTime date) => End <= date;
        public bool IsInactiveAt(DateTime date) => !IsActiveAt(date);
    }

    /// <summary>
    /// A resolved schedule entry: an item of a content group and when it is available.
    /// </summary>
    public interface IScheduleItem
    {
        string Id { get; }
        string GroupId { get; }
        string ItemId { get; }
        WindowOfTime Availability { get; }
    }

    /// <summary>
    /// A content item together with the window its schedule gives it.
    /// </summary>
    public interface IScheduled<out T>
    {
        T Item { get; }
        WindowOfTime Availability { get; }
    }

    internal class ScheduleItem : IScheduleItem
    {
        public string Id { get; }
        public string GroupId { get; }
        public string ItemId { get; }
        public WindowOfTime Availability { get; }

        public ScheduleItem(IScheduleConfig config, WindowOfTime availability)
        {
            Id = config.Id;
            GroupId = config.GroupId;
            ItemId = config.ItemId;
            Availability = availability;
        }
    }

    internal class Scheduled<T> : IScheduled<T>
    {
        public T Item { get; }
        public WindowOfTime Availability { get; }

        public Scheduled(T item, WindowOfTime availability)
        {
            Item = item;
            Availability = availability;
        }
    }
}

namespace FallGuys.Scheduling.Resolution.Extensions
{
    public static class ScheduleConfigExtensions
    {
        /// <summary>
        /// Works out every schedule's window, following relative schedules up to their absolute
        /// root, and groups the results by content group. A schedule whose parent is missing, or
        /// that is its own ancestor, is left out.
        /// </summary>
        public static ILookup<string, IScheduleItem> ResolveScheduleItems(this IEnumerable<IScheduleConfig> configs)
        {
            // Configs with a null id are dropped, and a later config with the same id replaces an
            // earlier one.
            var byId = new Dictionary<string, IScheduleConfig>();
            foreach (var config in configs)
            {
                if (config.Id != null)
                {
                    byId[config.Id] = config;
                }
            }

            // One memo is shared across all configs. A null entry records a config that could not
            // be resolved, so it is not tried again.
            var windows = new Dictionary<string, WindowOfTime?>();
            var items = new List<IScheduleItem>();
            foreach (var config in byId.Values)
            {
                // Each top-level call starts with a fresh visiting set, so a config counts as its
                // own ancestor only within one chain. Example: with A's parent B and B's parent A,
                // resolving A reaches A again, gets null, and both end up cached as null.
                var window = Resolve(config, byId, windows, new HashSet<string>());
                if (window.HasValue)
                {
                    items.Add(new ScheduleItem(config, window.Value));
                }
            }
            // A group id with no items gives an empty sequence from the lookup.
            return items.ToLookup(item => item.GroupId);
        }

        private static WindowOfTime? Resolve(IScheduleConfig config, Dictionary<string, IScheduleConfig> byId,
            Dictionary<string, WindowOfTime?> windows, HashSet<string> visiting)
        {
            // A memo hit returns at once, including a cached null.
            if (windows.TryGetValue(config.Id, out var known))
            {
                return known;
            }

            // Stays null for a config that is neither absolute nor relative, whose parent id is
            // unknown, or that is already being visited on this chain.
            WindowOfTime? window = null;
            if (config is AbsoluteScheduleConfig absolute)
            {
                window = new WindowOfTime(absolute.Start, absolute.End);
            }
            else if (config is RelativeScheduleConfig relative
                && visiting.Add(config.Id)
                && byId.TryGetValue(relative.ParentId, out var parentConfig))
            {
                // The parent is resolved and memoised first; if the parent fails, the child fails
                // too.
                var parent = Resolve(parentConfig, byId, windows, visiting);
                if (parent.HasValue)
                {
                    // Example with units in days: the parent runs from day 0 to day 7, is anchored
                    // at its End, and has an offset of 1, giving an anchor at day 8. A length of 2
                    // with AnchorPoint Start gives day 8 to day 10; with AnchorPoint End it gives
                    // day 6 to day 8.
                    var parentAnchor = relative.ParentAnchorPoint == ScheduleAnchorPoint.Start ? parent.Value.Start : parent.Value.End;
                    var anchor = parentAnchor.Add(relative.OffsetUnit, relative.OffsetMultiplier);
                    window = relative.AnchorPoint == ScheduleAnchorPoint.Start
                        ? new WindowOfTime(anchor, anchor.Add(relative.LengthUnit, relative.LengthMultiplier))
                        : new WindowOfTime(anchor.Add(relative.LengthUnit, -relative.LengthMultiplier), anchor);
                }
            }

            // Stored before returning, so every later lookup of this id reuses the result, a null
            // included.
            windows[config.Id] = window;
            return window;
        }
    }

    public static class ScheduleItemExtensions
    {
        /// <summary>
        /// Pairs each schedule item whose window passes the predicate with its content item; a
        /// schedule naming an item the content lacks is skipped.
        /// </summary>
        public static IEnumerable<IScheduled<T>> FilterByScheduleItems<T>(this IReadOnlyDictionary<string, T> itemsById,
            IEnumerable<IScheduleItem> scheduleItems, Predicate<WindowOfTime> predicate)
        {
            // Built eagerly, so the result is fixed at call time.
            var result = new List<IScheduled<T>>();
            foreach (var scheduleItem in scheduleItems)
            {
                // The predicate is checked before the lookup, and the item id must match a key of
                // itemsById exactly.
                if (predicate(scheduleItem.Availability) && itemsById.TryGetValue(scheduleItem.ItemId, out var item))
                {
                    result.Add(new Scheduled<T>(item, scheduleItem.Availability));
                }
            }
            return result;
        }
    }
}
