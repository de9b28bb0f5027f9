// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.SymphonyRewards
{
    /// <summary>
    /// Combines a lazily created reward list with a single SymphonyConversionDto, which has no
    /// initializer and may be null.
    /// </summary>
    [ProtoContract]
    public class AdminPlayerSymphonyRewardsDto
    {
        private List<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto> _rewards;
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto> Rewards { get => _rewards ?? (_rewards = new List<global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>()); set => _rewards = value; }

        [ProtoMember(2)]
        public global::FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto SymphonyConversion { get; set; }
    }

    /// <summary>
    /// CrownsConverted, KudosGiven and ConversionRatio are plain ints that read as 0 when unset.
    /// HappenedAt is nullable.
    /// </summary>
    [ProtoContract]
    public class SymphonyConversionDto
    {
        [ProtoMember(1)]
        public bool IsCompleted { get; set; }

        [ProtoMember(2)]
        public int CrownsConverted { get; set; }

        [ProtoMember(3)]
        public int KudosGiven { get; set; }

        [ProtoMember(4)]
        public int ConversionRatio { get; set; }

        [ProtoMember(5)]
        public System.DateTime? HappenedAt { get; set; }
    }

    /// <summary>
    /// EarnedAt is not nullable and becomes DateTime.MinValue when unset. IsClaimed reads as false
    /// when unset.
    /// </summary>
    [ProtoContract]
    public class SymphonyRewardDto
    {
        [ProtoMember(1)]
        public string SymphonyRewardId { get; set; }

        [ProtoMember(2)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsClaimed { get; set; }
    }
}
