// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.PlayerLevel
{
    [ProtoContract]
    public class GetPlayerLevelQuery
    {
    }

    [ProtoContract]
    public class GetUnclaimedPlayerLevelRewardsQuery
    {
    }

    [ProtoContract]
    public class PlayerLevelDto
    {
        [ProtoMember(1)]
        public int EarnedCrowns { get; set; }

        // Null when the services send no crown levels: the crown rank manager reads that as no ladder (an empty one it indexes).
        [ProtoMember(2)]
        public List<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> Levels { get; set; }
    }

    [ProtoContract]
    public class PlayerLevelStateDto
    {
        [ProtoMember(1)]
        public int Index { get; set; }

        [ProtoMember(2)]
        public int CrownsRequired { get; set; }

        [ProtoMember(3)]
        public DateTime? UnlockedAt { get; set; }

        [ProtoMember(4)]
        public string RewardId { get; set; }

        [ProtoMember(5)]
        public bool IsAcknowledged { get; set; }

        [ProtoMember(6)]
        public bool IsMilestone { get; set; }
    }
}
