// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.RankedMode
{
    /// <summary>
    /// StartedAt is nullable here, while RankedScoreDto.StartedAt is not.
    /// </summary>
    [ProtoContract]
    public class ClaimRankedScoreRewardsCommand
    {
        public string RankingCycleChainkey { get; set; }

        public System.DateTime? StartedAt { get; set; }
    }

    [ProtoContract]
    public class ClaimedRankScoreRewardsDto
    {
        private System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _rewards;
        /// <summary>
        /// Lazily created, so it reads as an empty list when no rewards are present.
        /// </summary>
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> Rewards { get => _rewards ?? (_rewards = new System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _rewards = value; }
    }

    [ProtoContract]
    public class DebugOverrideRankedScoreCommand
    {
        /// <summary>
        /// Tagged 2, and no member of this class is tagged 1.
        /// </summary>
        [ProtoMember(2)]
        public int ScoreOverride { get; set; }

        public string Chainkey { get; set; }
    }

    [ProtoContract]
    public class GetRankedScoresQuery
    {
        /// <summary>
        /// An array with no initializer; it can be null.
        /// </summary>
        public string[] Chainkeys { get; set; }
    }

    /// <summary>
    /// OriginalScore and Progress are plain ints that read as 0 when unset. StartedAt (field 4) is
    /// nullable.
    /// </summary>
    [ProtoContract]
    public class RankedScoreChangesDto
    {
        [ProtoMember(1)]
        public int OriginalScore { get; set; }

        [ProtoMember(2)]
        public int Progress { get; set; }

        [ProtoMember(3)]
        public string Chainkey { get; set; }

        [ProtoMember(4)]
        public DateTime? StartedAt { get; set; }
    }

    /// <summary>
    /// StartedAt is not nullable, so an unset value becomes DateTime.MinValue. RewardsClaimedAt is
    /// nullable and stays null until it is set.
    /// </summary>
    [ProtoContract]
    public class RankedScoreDto
    {
        [ProtoMember(1)]
        public string Chainkey { get; set; }

        [ProtoMember(2)]
        public int HighScore { get; set; }

        [ProtoMember(3)]
        public int CurrentScore { get; set; }

        [ProtoMember(4)]
        public DateTime StartedAt { get; set; }

        [ProtoMember(5)]
        public DateTime? RewardsClaimedAt { get; set; }

        /// <summary>
        /// A plain bool, so false when unset.
        /// </summary>
        [ProtoMember(6)]
        public bool IsClaimable { get; set; }
    }

    [ProtoContract]
    public class RankedScoresDto
    {
        private List<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto> _rankedScores;
        /// <summary>
        /// Lazily created, so it is never null when read.
        /// </summary>
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto> RankedScores { get => _rankedScores ?? (_rankedScores = new List<global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreDto>()); set => _rankedScores = value; }
    }
}
