/*
 * Tests that schedule contents are validated and then resolved into availability windows per item
 * group. Each content goes through ToValidConfigOrDefault, null results are discarded, and
 * ResolveScheduleItems turns the rest into windows keyed by group id, computing relative windows
 * from their parent's window. FilterByScheduleItems then keeps the items whose window passes a
 * predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FallGuys.Scheduling.Config.Content;
using FallGuys.Scheduling.Config.Validation;
using FallGuys.Scheduling.Resolution.Extensions;
using Xunit;

namespace Tests.Game
{
    public class ScheduleResolutionTests
    {
        /// <summary>
        /// Minimal record implementations of the scheduling interfaces, so contents can be built
        /// inline.
        /// </summary>
        record Item(string GroupId, string ItemId) : IScheduleItemContent;
        record Offset(string Unit, int UnitMultiplier) : IRelativeScheduleOffsetConfigContent;
        record Config(DateTime StartsAt, DateTime EndsAt, string ParentId = null, string AnchorPoint = null,
            string ParentAnchorPoint = null, string ScheduleLengthUnit = null, int ScheduleLengthMultiplier = 0,
            IRelativeScheduleOffsetConfigContent Offset = null, string Type = null) : IScheduleConfigContent;
        record Content(string Id, IScheduleItemContent Item, IScheduleConfigContent Config) : IScheduleContent;

        static readonly DateTime Day1 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The absolute bounds are left fully open, so only the parent, the anchors, the length and
        /// the offset decide the window.
        /// </summary>
        static Config Relative(string parent, string anchor, string parentAnchor, string unit, int length, Offset offset = null)
            => new Config(DateTime.MinValue, DateTime.MaxValue, parent, anchor, parentAnchor, unit, length, offset);

        [Fact]
        public void RelativeSchedulesFollowTheirParent_AndOnlyActiveItemsPassTheFilter()
        {
            var contents = new[]
            {
                new Content("season", new Item("shows", "a"), new Config(Day1, Day1.AddDays(10))),
                // starts 2 days after the season starts, for 3 days
                new Content("early", new Item("shows", "b"), Relative("season", "start", "start", "days", 3, new Offset("day", 2))),
                // ends when the season ends, lasting one week
                new Content("late", new Item("shows", "c"), Relative("season", "End", "END", "week", 1)),
                // a parent that doesn't exist, a loop, an absolute window that ends first: all dropped
                new Content("orphan", new Item("shows", "d"), Relative("missing", "start", "start", "day", 1)),
                new Content("loop1", new Item("shows", "e"), Relative("loop2", "start", "start", "day", 1)),
                new Content("loop2", new Item("shows", "f"), Relative("loop1", "start", "start", "day", 1)),
                new Content("backwards", new Item("shows", "g"), new Config(Day1.AddDays(1), Day1)),
                new Content("no item", null, new Config(Day1, Day1.AddDays(1))),
            };

            // The orphan, both loop entries, the backwards window and the entry with no item are
            // all absent after validation and resolution.
            var resolved = contents.Select(c => c.ToValidConfigOrDefault()).Where(c => c != null).ResolveScheduleItems();
            var windows = resolved["shows"].ToDictionary(i => i.Id, i => i.Availability);

            Assert.Equal(new[] { "early", "late", "season" }, windows.Keys.OrderBy(k => k));
            // Season start (day 0) plus the 2 day offset gives day 2, and a length of 3 days ends
            // the window on day 5.
            Assert.Equal((Day1.AddDays(2), Day1.AddDays(5)), (windows["early"].Start, windows["early"].End));
            // The end is anchored to the season end on day 10, and one week earlier is day 3. The
            // differently cased anchor names still match.
            Assert.Equal((Day1.AddDays(3), Day1.AddDays(10)), (windows["late"].Start, windows["late"].End));

            var itemsById = new Dictionary<string, string> { ["a"] = "A", ["b"] = "B", ["c"] = "C" };
            // At day 2.5 the season (days 0 to 10) and early (days 2 to 5) are active, but late,
            // which starts on day 3, is not.
            var at = Day1.AddDays(2.5);
            // The dictionary is keyed by ItemId, and each matching entry pairs its value with the
            // window.
            var active = ScheduleItemExtensions.FilterByScheduleItems(itemsById, resolved["shows"], w => w.IsActiveAt(at));
            Assert.Equal(new[] { "A", "B" }, active.Select(s => s.Item).OrderBy(s => s));
            // The end bound is exclusive, so the instant early ends is not active.
            Assert.False(windows["early"].IsActiveAt(Day1.AddDays(5)));
        }
    }
}
