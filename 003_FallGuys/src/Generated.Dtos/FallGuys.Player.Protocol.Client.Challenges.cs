// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Challenges
{
    /// <summary>
    /// Tags run 1 to 14 without gaps. The two DateTime? members leave their fields out when null.
    /// The bools and ints omit their defaults, false and 0, which read back unchanged.
    /// </summary>
    [ProtoContract]
    public class ChallengeDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string ChallengeId { get; set; }

        [ProtoMember(3)]
        public int Progress { get; set; }

        [ProtoMember(4)]
        public int Goal { get; set; }

        [ProtoMember(5)]
        public string RewardId { get; set; }

        [ProtoMember(6)]
        public bool IsAcknowledged { get; set; }

        [ProtoMember(7)]
        public DateTime? CompletedAt { get; set; }

        [ProtoMember(8)]
        public string Rarity { get; set; }

        [ProtoMember(9)]
        public bool Seen { get; set; }

        [ProtoMember(10)]
        public string DisplayName { get; set; }

        [ProtoMember(11)]
        public string EpisodeId { get; set; }

        [ProtoMember(12)]
        public string ReplacedChallengeId { get; set; }

        [ProtoMember(13)]
        public string RewardContentId { get; set; }

        /// <summary>
        /// Nullable like CompletedAt; null writes nothing and arrives as null.
        /// </summary>
        [ProtoMember(14)]
        public DateTime? LockedUntil { get; set; }
    }

    [ProtoContract]
    public class ChallengeGroupDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string ChallengeContentId { get; set; }

        private List<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto> _challenges;
        /// <summary>
        /// Lazily created and never null. An empty group writes no challenge entries at all.
        /// </summary>
        [ProtoMember(3)]
        public List<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto> Challenges { get => _challenges ?? (_challenges = new List<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto>()); set => _challenges = value; }

        /// <summary>
        /// Nullable, so a group without a refresh date leaves the field out.
        /// </summary>
        [ProtoMember(4)]
        public DateTime? NextRefreshDate { get; set; }

        [ProtoMember(5)]
        public bool IsSeen { get; set; }

        [ProtoMember(6)]
        public string ChallengeGroupContentId { get; set; }
    }

    [ProtoContract]
    public class ChallengeGroupsDto
    {
        private List<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto> _challengeGroups;
        /// <summary>
        /// Never null after a read, even when the sender had no groups.
        /// </summary>
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto> ChallengeGroups { get => _challengeGroups ?? (_challengeGroups = new List<global::FallGuys.Player.Protocol.Client.Challenges.ChallengeGroupDto>()); set => _challengeGroups = value; }

        [ProtoMember(2)]
        public DateTime? NextRefreshAt { get; set; }
    }

    /// <summary>
    /// Unlike ChallengeGroupsDto, NextRefreshAt here is a non-nullable DateTime, so a missing field
    /// reads as default(DateTime), DateTime.MinValue. The int-keyed Challenges map has no lazy
    /// getter and stays null when no entries arrive.
    /// </summary>
    [ProtoContract]
    public class ChallengesDto
    {
        [ProtoMember(1)]
        public Dictionary<int,global::FallGuys.Player.Protocol.Client.Challenges.ChallengeDto> Challenges { get; set; }

        [ProtoMember(2)]
        public DateTime NextRefreshAt { get; set; }
    }

    [ProtoContract]
    public class DebugChallengeProgressByIdCommand
    {
        [ProtoMember(1)]
        public string ChallengeId { get; set; }

        /// <summary>
        /// Nullable, so null sends no value while 0 is sent explicitly and the receiver can
        /// distinguish the two.
        /// </summary>
        [ProtoMember(2)]
        public int? Value { get; set; }
    }

    [ProtoContract]
    public class DebugCompleteChallengeByIdCommand
    {
        [ProtoMember(1)]
        public string ChallengeId { get; set; }
    }

    [ProtoContract]
    public class DebugCompleteChallengeCommand
    {
        /// <summary>
        /// A plain int: slot 0 is not written but still reads back as 0.
        /// DebugResetChallengeProgressCommand.Slot behaves the same way.
        /// </summary>
        [ProtoMember(1)]
        public int Slot { get; set; }
    }

    [ProtoContract]
    public class DebugProgressChallengeCommand
    {
        /// <summary>
        /// Identifies its target by GoalId, while the ById commands use ChallengeId.
        /// </summary>
        [ProtoMember(1)]
        public string GoalId { get; set; }

        [ProtoMember(2)]
        public int Progress { get; set; }
    }

    /// <summary>
    /// Carries no data; this is also true of the other empty commands and queries in this file.
    /// </summary>
    [ProtoContract]
    public class DebugRefreshAllChallengesCommand
    {
    }

    [ProtoContract]
    public class DebugRefreshChallengeGroupsCommand
    {
        private List<string> _challengeGroupIds;
        /// <summary>
        /// A list, so the same group id may appear more than once. Reading never returns null.
        /// </summary>
        [ProtoMember(1)]
        public List<string> ChallengeGroupIds { get => _challengeGroupIds ?? (_challengeGroupIds = new List<string>()); set => _challengeGroupIds = value; }
    }

    [ProtoContract]
    public class DebugResetChallengeProgressByIdCommand
    {
        [ProtoMember(1)]
        public string ChallengeId { get; set; }
    }

    [ProtoContract]
    public class DebugResetChallengeProgressCommand
    {
        [ProtoMember(1)]
        public int Slot { get; set; }
    }

    [ProtoContract]
    public class GetChallengesQuery
    {
    }

    [ProtoContract]
    public class GetPlayerChallengeGroupsQuery
    {
        /// <summary>
        /// Null writes nothing, so a query without an episode arrives with EpisodeId null.
        /// </summary>
        [ProtoMember(1)]
        public string EpisodeId { get; set; }
    }

    [ProtoContract]
    public class MarkChallengeGroupAsSeenCommand
    {
        [ProtoMember(1)]
        public string ChallengeGroupId { get; set; }
    }

    [ProtoContract]
    public class TryRefreshChallengeGroupsCommand
    {
    }

    [ProtoContract]
    public class TryRefreshChallengesCommand
    {
    }
}
