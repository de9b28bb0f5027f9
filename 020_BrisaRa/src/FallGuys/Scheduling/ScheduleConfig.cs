using System;

namespace FallGuys.Scheduling.Config
{
    public enum ScheduleUnit
    {
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year
    }

    public enum ScheduleAnchorPoint
    {
        Start,
        End
    }

    /// <summary>
    /// A schedule entry that passed validation, ready to be resolved into a window of time.
    /// </summary>
    public interface IScheduleConfig
    {
        string Id { get; }
        string GroupId { get; }
        string ItemId { get; }
    }

    public class AbsoluteScheduleConfig : IScheduleConfig
    {
        public string Id { get; }
        public string GroupId { get; }
        public string ItemId { get; }
        public DateTime Start { get; }
        public DateTime End { get; }

        public AbsoluteScheduleConfig(string id, string groupId, string itemId, DateTime start, DateTime end)
        {
            Id = id;
            GroupId = groupId;
            ItemId = itemId;
            Start = start;
            End = end;
        }
    }

    /// <summary>
    /// Places this schedule's anchor point at the parent's anchor point moved by the offset; the
    /// other end lies the length away.
    /// </summary>
    public class RelativeScheduleConfig : IScheduleConfig
    {
        public string Id { get; }
        public string GroupId { get; }
        public string ItemId { get; }
        public string ParentId { get; }
        public ScheduleAnchorPoint AnchorPoint { get; }
        public ScheduleAnchorPoint ParentAnchorPoint { get; }
        public ScheduleUnit LengthUnit { get; }
        public int LengthMultiplier { get; }
        public ScheduleUnit OffsetUnit { get; }
        public int OffsetMultiplier { get; }

        public RelativeScheduleConfig(string id, string groupId, string itemId, string parentId,
            ScheduleAnchorPoint anchorPoint, ScheduleAnchorPoint parentAnchorPoint,
            ScheduleUnit lengthUnit, int lengthMultiplier, ScheduleUnit offsetUnit, int offsetMultiplier)
        {
            Id = id;
            GroupId = groupId;
            ItemId = itemId;
            ParentId = parentId;
            AnchorPoint = anchorPoint;
            ParentAnchorPoint = parentAnchorPoint;
            LengthUnit = lengthUnit;
            LengthMultiplier = lengthMultiplier;
            OffsetUnit = offsetUnit;
            OffsetMultiplier = offsetMultiplier;
        }
    }

    public static class ScheduleUnits
    {
        /// <summary>
        /// Months and years follow the calendar, so they are added to a date rather than turned
        /// into a fixed span.
        /// </summary>
        public static DateTime Add(this DateTime date, ScheduleUnit unit, int multiplier)
        {
            switch (unit)
            {
                case ScheduleUnit.Minute: return date.AddMinutes(multiplier);
                case ScheduleUnit.Hour: return date.AddHours(multiplier);
                case ScheduleUnit.Day: return date.AddDays(multiplier);
                case ScheduleUnit.Week: return date.AddDays(7.0 * multiplier);
                case ScheduleUnit.Month: return date.AddMonths(multiplier);
                default: return date.AddYears(multiplier);
            }
        }

        /// <summary>
        /// Reads a unit name in either number and any case ("day", "Days").
        /// </summary>
        public static bool TryParse(string text, out ScheduleUnit unit)
        {
            unit = default;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            var name = text.Trim();
            if (name.EndsWith("s", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 1);
            }
            return Enum.TryParse(name, true, out unit) && Enum.IsDefined(typeof(ScheduleUnit), unit);
        }
    }
}
