// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.LiveEvents
{
    /// <summary>
    /// Reads of the list properties in these files never return null: the getter creates and stores
    /// an empty list on first read. Assigning null only drops the stored list, and the next read
    /// makes a fresh empty one. The protobuf field numbers in the ProtoMember attributes, not the
    /// property names or their order, identify each value on the wire.
    /// </summary>
    [ProtoContract]
    public class ClaimPendingLiveEventRewardsCommand
    {
        /// <summary>
        /// MilestoneXp is nullable, so a request that leaves it unset keeps it null rather than 0.
        /// No member of this class is tagged with field number 1.
        /// </summary>
        [ProtoMember(2)]
        public int? MilestoneXp { get; set; }

        public string LiveEventId { get; set; }
    }

    [ProtoContract]
    public class DebugCompleteLiveEventChallengeCommand
    {
        public string GoalId { get; set; }
    }

    [ProtoContract]
    public class DebugCompleteLiveEventCommand
    {
        /// <summary>
        /// This class's only member is the event id, tagged as field 1.
        /// </summary>
        [ProtoMember(1)]
        public string LiveEventId { get; set; }
    }

    [ProtoContract]
    public class DebugProgressLiveEventChallengeCommand
    {
        [ProtoMember(1)]
        public string GoalId { get; set; }

        /// <summary>
        /// Progress is a plain int, so an unset value reads as 0.
        /// </summary>
        [ProtoMember(2)]
        public int Progress { get; set; }
    }

    [ProtoContract]
    public class DebugResetLiveEventChallengeCommand
    {
        [ProtoMember(1)]
        public string GoalId { get; set; }
    }

    [ProtoContract]
    public class DebugResetLiveEventCommand
    {
        [ProtoMember(1)]
        public string LiveEventId { get; set; }
    }

    /// <summary>
    /// Has no members, so it serializes as an empty protobuf message; the type alone identifies the
    /// query.
    /// </summary>
    [ProtoContract]
    public class GetLiveEventsQuery
    {
    }

    /// <summary>
    /// Describes one goal inside a LiveEventDto; other goals in the same event can point at it
    /// through their UnlockConditionGoalIds.
    /// </summary>
    [ProtoContract]
    public class LiveEventChallengeDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// Nullable, so a missing progress value stays null instead of reading as 0.
        /// </summary>
        [ProtoMember(2)]
        public int? Progress { get; set; }

        [ProtoMember(3)]
        public bool IsUnlocked { get; set; }

        /// <summary>
        /// An array with no initializer, unlike the list properties here, so it can be null and
        /// callers must check before iterating.
        /// </summary>
        [ProtoMember(4)]
        public string[] UnlockConditionGoalIds { get; set; }

        /// <summary>
        /// Nullable, so an unset time stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [ProtoMember(5)]
        public DateTime? LockedUntil { get; set; }
    }

    [ProtoContract]
    public class LiveEventClaimResultDto
    {
        /// <summary>
        /// Has no initializer and may be null.
        /// </summary>
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto LiveEvent { get; set; }

        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _itemsEarned;
        /// <summary>
        /// Uses the same lazy empty-list getter as the other lists, so it is never null when read.
        /// </summary>
        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsEarned { get => _itemsEarned ?? (_itemsEarned = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _itemsEarned = value; }

        /// <summary>
        /// Carries a whole LiveEventsDto next to the single LiveEvent, so one reply holds both the
        /// claimed event and a wider snapshot. Either can be null.
        /// </summary>
        [ProtoMember(3)]
        public global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventsDto LiveEvents { get; set; }
    }

    /// <summary>
    /// ContentId (field 1) and Id (field 7) are separate strings. StartsAt and EndsAt are nullable,
    /// so an event can come with no start or end time.
    /// </summary>
    [ProtoContract]
    public class LiveEventDto
    {
        [ProtoMember(1)]
        public string ContentId { get; set; }

        [ProtoMember(2)]
        public DateTime? StartsAt { get; set; }

        [ProtoMember(3)]
        public DateTime? EndsAt { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> _goals;
        /// <summary>
        /// Holds the event's challenges. Because the getter is lazy, an event with no goals reads
        /// as an empty list.
        /// </summary>
        [ProtoMember(4)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> Goals { get => _goals ?? (_goals = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>()); set => _goals = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> _milestones;
        /// <summary>
        /// Holds the event's milestones. Each one carries its own Index, so its position does not
        /// depend on where it sits in this list.
        /// </summary>
        [ProtoMember(5)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto> Milestones { get => _milestones ?? (_milestones = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventMilestoneDto>()); set => _milestones = value; }

        /// <summary>
        /// A plain bool, so false when unset.
        /// </summary>
        [ProtoMember(6)]
        public bool IsCompleted { get; set; }

        [ProtoMember(7)]
        public string Id { get; set; }
    }

    [ProtoContract]
    public class LiveEventMilestoneDto
    {
        /// <summary>
        /// XpRequired and Index are plain ints and read as 0 when unset.
        /// </summary>
        [ProtoMember(1)]
        public int XpRequired { get; set; }

        [ProtoMember(2)]
        public bool IsClaimed { get; set; }

        [ProtoMember(3)]
        public string RewardItemId { get; set; }

        [ProtoMember(4)]
        public bool IsUnlocked { get; set; }

        [ProtoMember(5)]
        public int Index { get; set; }
    }

    [ProtoContract]
    public class LiveEventsDto
    {
        /// <summary>
        /// May be null, since it has no initializer; the list below is lazily created and never
        /// null.
        /// </summary>
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto CurrentLiveEvent { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> _liveEventsWithUnclaimedRewards;
        [ProtoMember(2)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto> LiveEventsWithUnclaimedRewards { get => _liveEventsWithUnclaimedRewards ?? (_liveEventsWithUnclaimedRewards = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto>()); set => _liveEventsWithUnclaimedRewards = value; }
    }

    /// <summary>
    /// Has no members and serializes as an empty message.
    /// </summary>
    [ProtoContract]
    public class TryRefreshLiveEventCommand
    {
    }
}
