// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Rewards
{
    [ProtoContract]
    public class BulkClaimRewardsCommand
    {
        [ProtoMember(1)]
        public List<string> RewardIds { get; set; }
    }

    [ProtoContract]
    public class BulkRewardClaimResult
    {
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<string,global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> ClaimedRewards { get; set; }

        [ProtoMember(2)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> UnclaimedRewards { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> UnclaimedChoiceRewards { get; set; }
    }

    [ProtoContract]
    public class ClaimRewardCommand
    {
        [ProtoMember(1)]
        public string RewardId { get; set; }

        [ProtoMember(2)]
        public string Choice { get; set; }
    }

    [ProtoContract]
    public class ClaimRewardsCommand
    {
        [ProtoMember(1)]
        public List<string> RewardItemIds { get; set; }
    }

    [ProtoContract]
    public class ClaimedRewardsDto
    {
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<string,global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> ClaimedRewards { get; set; }

        [ProtoMember(2)]
        public global::FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto UnclaimedRewards { get; set; }
    }

    [ProtoContract]
    public class GetUnclaimedRewardsQuery
    {
    }

    [ProtoContract]
    public class RewardClaimedDto
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsGained { get; set; }

        [ProtoMember(2)]
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> ItemsLost { get; set; }
    }

    [ProtoContract]
    public class RewardDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string ContentReference { get; set; }

        [ProtoMember(3)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(4)]
        public string Context { get; set; }
    }

    [ProtoContract]
    public class UnclaimedRewardsDto
    {
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> Rewards { get; set; }
    }
}
