// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Rewards
{
    /// <summary>
    /// Carries a list of reward ids. Reading RewardIds on a fresh command returns an empty list.
    /// </summary>
    [ProtoContract]
    public class BulkClaimRewardsCommand
    {
        private List<string> _rewardIds;
        [ProtoMember(1)]
        public List<string> RewardIds { get => _rewardIds ?? (_rewardIds = new List<string>()); set => _rewardIds = value; }
    }

    /// <summary>
    /// Combines a dictionary of claimed rewards keyed by string with two lists of rewards still
    /// unclaimed.
    /// </summary>
    [ProtoContract]
    public class BulkRewardClaimResult
    {
        /// <summary>
        /// A dictionary with no initializer, so it can be null when nothing is claimed. The two
        /// lists below never are when read.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<string,global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> ClaimedRewards { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> _unclaimedRewards;
        [ProtoMember(2)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> UnclaimedRewards { get => _unclaimedRewards ?? (_unclaimedRewards = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto>()); set => _unclaimedRewards = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> _unclaimedChoiceRewards;
        /// <summary>
        /// Kept apart from UnclaimedRewards (field 2) as its own field 3.
        /// </summary>
        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> UnclaimedChoiceRewards { get => _unclaimedChoiceRewards ?? (_unclaimedChoiceRewards = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto>()); set => _unclaimedChoiceRewards = value; }
    }

    /// <summary>
    /// Choice is an optional string and stays null when none is given.
    /// </summary>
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
        private List<string> _rewardItemIds;
        /// <summary>
        /// Note the name RewardItemIds, unlike RewardIds in BulkClaimRewardsCommand. It is lazily
        /// created.
        /// </summary>
        [ProtoMember(1)]
        public List<string> RewardItemIds { get => _rewardItemIds ?? (_rewardItemIds = new List<string>()); set => _rewardItemIds = value; }
    }

    /// <summary>
    /// Wraps unclaimed rewards in an UnclaimedRewardsDto object instead of the flat lists used by
    /// BulkRewardClaimResult. Both members can be null.
    /// </summary>
    [ProtoContract]
    public class ClaimedRewardsDto
    {
        /// <summary>
        /// Keyed by string, and null unless it is assigned or filled.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<string,global::FallGuys.Player.Protocol.Client.Rewards.RewardClaimedDto> ClaimedRewards { get; set; }

        [ProtoMember(2)]
        public global::FallGuys.Player.Protocol.Client.Rewards.UnclaimedRewardsDto UnclaimedRewards { get; set; }
    }

    [ProtoContract]
    public class GetUnclaimedRewardsQuery
    {
    }

    /// <summary>
    /// Lists both gained and lost items for a claim. Each list is lazily created, so an empty side
    /// reads as an empty list.
    /// </summary>
    [ProtoContract]
    public class RewardClaimedDto
    {
        private System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _itemsGained;
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsGained { get => _itemsGained ?? (_itemsGained = new System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _itemsGained = value; }

        private System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> _itemsLost;
        [ProtoMember(2)]
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> ItemsLost { get => _itemsLost ?? (_itemsLost = new System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>()); set => _itemsLost = value; }
    }

    /// <summary>
    /// EarnedAt is a plain DateTime, so it falls back to DateTime.MinValue when unset. Context and
    /// ContentReference are free strings that may be null.
    /// </summary>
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

    /// <summary>
    /// Holds a single lazily created list, so an empty reply still gives a non-null Rewards.
    /// </summary>
    [ProtoContract]
    public class UnclaimedRewardsDto
    {
        private List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> _rewards;
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> Rewards { get => _rewards ?? (_rewards = new List<global::FallGuys.Player.Protocol.Client.Rewards.RewardDto>()); set => _rewards = value; }
    }
}
