// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Store.Protocol.Client.Dtos.Symphony
{
    [ProtoContract]
    public class CostumeSetBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public int Discount { get; set; }

        [ProtoMember(2)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        [ProtoMember(3)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Cosmetics { get; set; }
    }

    [ProtoContract]
    public class DefaultBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        [ProtoMember(2)]
        public IEnumerable<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Cosmetics { get; set; }

        [ProtoMember(3)]
        public IEnumerable<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Extra { get; set; }

        [ProtoMember(4)]
        public global::FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto IapRegionPrice { get; set; }
    }

    [ProtoContract]
    public class DiscountBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public int Discount { get; set; }

        [ProtoMember(2)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Cosmetics { get; set; }

        [ProtoMember(4)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Extra { get; set; }

        [ProtoMember(5)]
        public int CostWithoutDiscount { get; set; }
    }

    [ProtoContract]
    public class PurchaseLineDto
    {
        [ProtoMember(1)]
        public string Type { get; set; }

        [ProtoMember(2)]
        public string Id { get; set; }
    }

    [ProtoContract]
    public class RewardWithCostDto
    {
        [ProtoMember(1)]
        public int Cost { get; set; }

        [ProtoMember(3)]
        public bool AlreadyOwned { get; set; }

        [ProtoMember(2)]
        public SymphonyStoreBundleRewardDto Reward { get; set; }
    }

    [ProtoContract]
    public class SeasonPassBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto> Options { get; set; }
    }

    [ProtoContract]
    public class SeasonPassOptionDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        [ProtoMember(2)]
        public IReadOnlyCollection<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Items { get; set; }

        [ProtoMember(3)]
        public int Index { get; set; }
    }

    [ProtoContract]
    public class SymphonyBundleItemDto
    {
        [ProtoMember(1)]
        public string ContentId { get; set; }

        [ProtoMember(2)]
        public string ContentType { get; set; }

        [ProtoMember(3)]
        public bool? DoesPlayerOwnItem { get; set; }
    }

    [ProtoContract]
    public class SymphonyCompletedPurchaseDto
    {
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> Items { get; set; }

        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> PurchasedBundles { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public string BundleId { get; set; }

        [ProtoMember(2)]
        public int Index { get; set; }

        [ProtoMember(3)]
        public string BundleSlotId { get; set; }

        [ProtoMember(4)]
        public string CategoryName { get; set; }

        [ProtoMember(7)]
        public bool HasStock { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime? StartDate { get; set; }

        public int? Stock { get; set; }

        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreBundleItemDto
    {
        [ProtoMember(3)]
        public int? Quantity { get; set; }

        [ProtoMember(4)]
        public bool? DoesPlayerOwnItem { get; set; }

        [ProtoMember(5)]
        public int? Cost { get; set; }

        [ProtoMember(7)]
        public bool IsOwned { get; set; }

        public string ContentId { get; set; }

        public string ContentType { get; set; }

        public string CostumeSetId { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreBundleRewardDto
    {
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Items { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto> Storefronts { get; set; }

        [ProtoMember(3)]
        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreSectionDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(4)]
        public DateTime? NextRefreshAt { get; set; }

        [ProtoMember(5)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> Bundles { get; set; }

        [ProtoMember(6)]
        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStorefrontDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto> Sections { get; set; }

        [ProtoMember(3)]
        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoresDto
    {
        [ProtoMember(1)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto> Stores { get; set; }
    }
}
