using System;
using FallGuys.Scheduling.Config.Content;

namespace FallGuys.Scheduling.Config.Validation
{
    public static class ScheduleContentValidation
    {
        /// <summary>
        /// Turns a schedule entry into its config, or null when the entry can't be scheduled: no
        /// item or config, an absolute window that ends before it starts, or a relative one with an
        /// unknown anchor point or unit, or no length.
        /// </summary>
        public static IScheduleConfig ToValidConfigOrDefault(this IScheduleContent content)
        {
            var item = content?.Item;
            var config = content?.Config;
            if (item == null || config == null || string.IsNullOrEmpty(item.GroupId) || string.IsNullOrEmpty(item.ItemId))
            {
                return null;
            }

            if (string.IsNullOrEmpty(config.ParentId))
            {
                if (config.EndsAt <= config.StartsAt)
                {
                    return null;
                }
                return new AbsoluteScheduleConfig(content.Id, item.GroupId, item.ItemId, config.StartsAt, config.EndsAt);
            }

            if (!TryParseAnchorPoint(config.AnchorPoint, out var anchorPoint)
                || !TryParseAnchorPoint(config.ParentAnchorPoint, out var parentAnchorPoint)
                || !ScheduleUnits.TryParse(config.ScheduleLengthUnit, out var lengthUnit)
                || config.ScheduleLengthMultiplier <= 0)
            {
                return null;
            }

            // No offset places the anchor points on each other.
            var offsetUnit = ScheduleUnit.Minute;
            var offsetMultiplier = 0;
            if (config.Offset != null && config.Offset.UnitMultiplier != 0)
            {
                if (!ScheduleUnits.TryParse(config.Offset.Unit, out offsetUnit))
                {
                    return null;
                }
                offsetMultiplier = config.Offset.UnitMultiplier;
            }

            return new RelativeScheduleConfig(content.Id, item.GroupId, item.ItemId, config.ParentId, anchorPoint,
                parentAnchorPoint, lengthUnit, config.ScheduleLengthMultiplier, offsetUnit, offsetMultiplier);
        }

        private static bool TryParseAnchorPoint(string text, out ScheduleAnchorPoint anchorPoint)
        {
            anchorPoint = default;
            return !string.IsNullOrWhiteSpace(text)
                && Enum.TryParse(text.Trim(), true, out anchorPoint)
                && Enum.IsDefined(typeof(ScheduleAnchorPoint), anchorPoint);
        }
    }
}
