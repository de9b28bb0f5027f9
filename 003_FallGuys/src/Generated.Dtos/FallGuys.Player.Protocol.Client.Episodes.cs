// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Episodes
{
    [ProtoContract]
    public class CompletedEpisodeDto
    {
        [ProtoMember(1)]
        public string EpisodeId { get; set; }

        [ProtoMember(2)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto CrownsEarned { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto> Rounds { get; set; }

        [ProtoMember(4)]
        public global::FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto SeasonProgress { get; set; }

        [ProtoMember(7)]
        public global::FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto PlayerLevelProgress { get; set; }

        [ProtoMember(8)]
        public int CurrentCrownShards { get; set; }

        [ProtoMember(9)]
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsAwarded { get; set; }

        [ProtoMember(10)]
        public global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto RankedScoreChanges { get; set; }
    }

    [ProtoContract]
    public class CompletedRoundDto
    {
        [ProtoMember(1)]
        public int RoundIndex { get; set; }

        [ProtoMember(2)]
        public int? TeamScore { get; set; }

        [ProtoMember(3)]
        public int? Position { get; set; }

        [ProtoMember(4)]
        public bool Qualified { get; set; }

        [ProtoMember(8)]
        public int? TeamPosition { get; set; }

        [ProtoMember(10)]
        public int? FinishedInPositionBracket { get; set; }

        [ProtoMember(11)]
        public string BadgeId { get; set; }

        [ProtoMember(12)]
        public int? BonusTierIndex { get; set; }

        [ProtoMember(13)]
        public string LevelId { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto BonusFameEarned { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto BonusKudos { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto FameEarned { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto KudosEarned { get; set; }
    }

    [ProtoContract]
    public class EpisodeHistoryDto
    {
        [ProtoMember(1)]
        public int CurrentStreak { get; set; }

        [ProtoMember(2)]
        public int HighestStreak { get; set; }
    }

    [ProtoContract]
    public class GetEpisodeHistoryQuery
    {
    }

    [ProtoContract]
    public class GetPlayedUgcLevelsQuery
    {
    }

    [ProtoContract]
    public class PlayedUgcLevelDto
    {
        [ProtoMember(1)]
        public string ShareCode { get; set; }

        [ProtoMember(2)]
        public int Version { get; set; }

        [ProtoMember(3)]
        public System.DateTime LastPlayedAt { get; set; }

        [ProtoMember(4)]
        public int TimesPlayed { get; set; }
    }

    [ProtoContract]
    public class PlayedUgcLevelsResponse
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> History { get; set; }
    }

    [ProtoContract]
    public class PlayerLevelProgressDto
    {
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<int,global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> LevelsUnlocked { get; set; }
    }

    [ProtoContract]
    public class SeasonProgressDto
    {
        [ProtoMember(1)]
        public Dictionary<int,global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> FameTiersUnlocked { get; set; }

        [ProtoMember(2)]
        public string SeasonId { get; set; }

        [ProtoMember(4)]
        public Dictionary<int,List<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>> UnclaimedFameTierRewards { get; set; }
    }

    [ProtoContract]
    public class UgcLevel
    {
        [ProtoMember(1)]
        public string ShareCode { get; set; }

        [ProtoMember(2)]
        public int Version { get; set; }
    }

    [ProtoContract]
    public class UnclaimedFameTierRewardDto
    {
        [ProtoMember(1)]
        public string RewardId { get; set; }

        [ProtoMember(2)]
        public string SeasonPassContentId { get; set; }

        [ProtoMember(3)]
        public string RewardContentId { get; set; }
    }

    [ProtoContract]
    public class ProcessCompletedRoundCommand
    {
        [ProtoMember(1)]
        public string EpisodeId { get; set; }

        [ProtoMember(2)]
        public int RoundIndex { get; set; }

        [ProtoMember(3)]
        public int? TeamScore { get; set; }

        [ProtoMember(4)]
        public int? Position { get; set; }

        [ProtoMember(5)]
        public bool Qualified { get; set; }

        [ProtoMember(6)]
        public bool IsFinalRound { get; set; }

        [ProtoMember(7)]
        public string PlayerId { get; set; }

        [ProtoMember(8)]
        public string ContentVersion { get; set; }

        [ProtoMember(9)]
        public Dictionary<string, global::FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> MetricUpdates { get; set; }

        [ProtoMember(10)]
        public string LevelId { get; set; }

        [ProtoMember(11)]
        public int? Possession { get; set; }

        [ProtoMember(12)]
        public int? TeamPosition { get; set; }

        [ProtoMember(13)]
        public int? FinishedInPositionBracket { get; set; }

        [ProtoMember(14)]
        public bool WentIntoOvertime { get; set; }

        [ProtoMember(15)]
        public int PartySize { get; set; }

        [ProtoMember(16)]
        public global::FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto InfractionsSummary { get; set; }

        [ProtoMember(17)]
        public string ShowId { get; set; }

        [ProtoMember(18)]
        public bool IsPrivateLobby { get; set; }

        [ProtoMember(19)]
        public int NumberOfQualifiedPlayers { get; set; }

        [ProtoMember(20)]
        public string TeamId { get; set; }

        [ProtoMember(21)]
        public int? SoloScore { get; set; }

        [ProtoMember(22)]
        public bool IsInSquad { get; set; }

        [ProtoMember(23)]
        public string PlayerActionState { get; set; }

        [ProtoMember(24)]
        public int? PlayerRespawnCount { get; set; }

        [ProtoMember(25)]
        public bool FellInSlime { get; set; }

        [ProtoMember(26)]
        public int? QualifyTime { get; set; }

        [ProtoMember(27)]
        public int? TeamGoalsScored { get; set; }

        [ProtoMember(28)]
        public int? HoopsDivedThrough { get; set; }

        [ProtoMember(29)]
        public int? TimeSurvived { get; set; }

        [ProtoMember(30)]
        public List<global::FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> MetricUpdateCollections { get; set; }

        [ProtoMember(31)]
        public UgcLevel UgcLevel { get; set; }
    }

    [ProtoContract]
    public class RoundReportDto
    {
        [ProtoMember(1)]
        public int RoundIndex { get; set; }

        [ProtoMember(2)]
        public string BadgeId { get; set; }

        [ProtoMember(3)]
        public string LevelId { get; set; }

        [ProtoMember(4)]
        public int? BonusTierIndex { get; set; }
    }
}
