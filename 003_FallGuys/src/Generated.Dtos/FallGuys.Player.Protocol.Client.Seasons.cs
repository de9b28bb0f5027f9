// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Seasons
{
    [ProtoContract]
    public class GetPlayerSeasonQuery
    {
    }

    [ProtoContract]
    public class GetSeasonProgressQuery
    {
        [ProtoMember(1)]
        public string SeasonId { get; set; }
    }

    [ProtoContract]
    public class LockedRewardDto
    {
        [ProtoMember(1)]
        public string RewardContentId { get; set; }

        [ProtoMember(2)]
        public string SeasonPassContentId { get; set; }
    }

    [ProtoContract]
    public class PlayerSeasonDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto CurrentSeason { get; set; }

        [ProtoMember(2)]
        public int AccumulatedFame { get; set; }

        [ProtoMember(3)]
        public List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> PreviousSeasons { get; set; }
    }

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

        [ProtoMember(6)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> UnlockedRewards { get; set; }

        [ProtoMember(7)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> LockedRewards { get; set; }
    }

    [ProtoContract]
    public class SeasonHistoryDto
    {
        [ProtoMember(1)]
        public string SeasonId { get; set; }

        [ProtoMember(2)]
        public int AccruedFame { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> FameTiers { get; set; }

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
