using System;

namespace FallGuys.Scheduling.Config.Content
{
    /// <summary>
    /// One schedule entry as the content holds it: what is scheduled and when.
    /// </summary>
    public interface IScheduleContent
    {
        string Id { get; }
        IScheduleItemContent Item { get; }
        IScheduleConfigContent Config { get; }
    }

    /// <summary>
    /// The scheduled thing: an item of a content group.
    /// </summary>
    public interface IScheduleItemContent
    {
        string GroupId { get; }
        string ItemId { get; }
    }

    /// <summary>
    /// When a schedule runs: absolute (StartsAt to EndsAt) or, with a parent schedule, relative to
    /// one of the parent's anchor points, for a length of unit times multiplier, moved by an offset.
    /// </summary>
    public interface IScheduleConfigContent
    {
        string Type { get; }
        DateTime StartsAt { get; }
        DateTime EndsAt { get; }
        string ParentId { get; }
        string AnchorPoint { get; }
        string ParentAnchorPoint { get; }
        string ScheduleLengthUnit { get; }
        int ScheduleLengthMultiplier { get; }
        IRelativeScheduleOffsetConfigContent Offset { get; }
    }

    public interface IRelativeScheduleOffsetConfigContent
    {
        string Unit { get; }
        int UnitMultiplier { get; }
    }
}
