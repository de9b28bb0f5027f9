// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Seasons
{
    /// <summary>
    /// Has no members; the message type alone is the request.
    /// </summary>
    [ProtoContract]
    public class GetPlayerSeasonQuery
    {
    }

    /// <summary>
    /// A string season id, tagged as field 1.
    /// </summary>
    [ProtoContract]
    public class GetSeasonProgressQuery
    {
        [ProtoMember(1)]
        public string SeasonId { get; set; }
    }

    /// <summary>
    /// Holds two content ids. UnlockedRewardDto has the same pair but moves them to fields 2 and 3
    /// and adds a RewardId as field 1, so the field numbers differ between the two types.
    /// </summary>
    [ProtoContract]
    public class LockedRewardDto
    {
        [ProtoMember(1)]
        public string RewardContentId { get; set; }

        [ProtoMember(2)]
        public string SeasonPassContentId { get; set; }
    }

    /// <summary>
    /// AccumulatedFame is a separate int, next to each season's own AccruedFame. CurrentSeason has
    /// no initializer and may be null.
    /// </summary>
    [ProtoContract]
    public class PlayerSeasonDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto CurrentSeason { get; set; }

        [ProtoMember(2)]
        public int AccumulatedFame { get; set; }

        private List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> _previousSeasons;
        /// <summary>
        /// Lazily created, so a player with no earlier seasons reads as an empty list.
        /// </summary>
        [ProtoMember(3)]
        public List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> PreviousSeasons { get => _previousSeasons ?? (_previousSeasons = new List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>()); set => _previousSeasons = value; }
    }

    /// <summary>
    /// Index and FameRequired are plain ints that read as 0 when unset. A tier carries both
    /// unlocked and locked reward lists.
    /// </summary>
    [ProtoContract]
    public class SeasonFameTierDto
    {
        [ProtoMember(1)]
        public int Index { get; set; }

        [ProtoMember(2)]
        public int FameRequired { get; set; }

        [ProtoMember(3)]
        public bool IsUnlocked { get; set; }

        [ProtoMember(4)]
        public string RewardId { get; set; }

        [ProtoMember(5)]
        public bool IsAcknowledged { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> _unlockedRewards;
        /// <summary>
        /// Lazily created, like LockedRewards below, so neither list is ever null when read.
        /// </summary>
        [ProtoMember(6)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> UnlockedRewards { get => _unlockedRewards ?? (_unlockedRewards = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>()); set => _unlockedRewards = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> _lockedRewards;
        [ProtoMember(7)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> LockedRewards { get => _lockedRewards ?? (_lockedRewards = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>()); set => _lockedRewards = value; }
    }

    [ProtoContract]
    public class SeasonHistoryDto
    {
        [ProtoMember(1)]
        public string SeasonId { get; set; }

        /// <summary>
        /// A plain int, so 0 when unset.
        /// </summary>
        [ProtoMember(2)]
        public int AccruedFame { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> _fameTiers;
        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> FameTiers { get => _fameTiers ?? (_fameTiers = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>()); set => _fameTiers = value; }

        /// <summary>
        /// Tagged 7, and no member of this class uses fields 4 to 6. It has no initializer and can
        /// be null. As a HashSet it keeps one copy of each id, so duplicates are dropped when
        /// added.
        /// </summary>
        [ProtoMember(7)]
        public System.Collections.Generic.HashSet<System.String> SeasonPassIds { get; set; }
    }

    [ProtoContract]
    public class UnlockedRewardDto
    {
        [ProtoMember(1)]
        public string RewardId { get; set; }

        [ProtoMember(2)]
        public string SeasonPassContentId { get; set; }

        [ProtoMember(3)]
        public string RewardContentId { get; set; }
    }
}
