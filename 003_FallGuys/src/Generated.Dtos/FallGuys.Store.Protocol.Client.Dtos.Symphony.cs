// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Store.Protocol.Client.Dtos.Symphony
{
    /// <summary>
    /// Adds its own numbered members on top of the properties inherited from
    /// SymphonyStoreBundleDto. Discount and CostumeSetBundle pricing are separate values that no
    /// code here relates.
    /// </summary>
    [ProtoContract]
    public class CostumeSetBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public int Discount { get; set; }

        [ProtoMember(2)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> _cosmetics;
        /// <summary>
        /// The getter creates the list on first read, so code that walks Cosmetics never meets
        /// null.
        /// </summary>
        [ProtoMember(3)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Cosmetics { get => _cosmetics ?? (_cosmetics = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>()); set => _cosmetics = value; }
    }

    [ProtoContract]
    public class DefaultBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        /// <summary>
        /// Declared as IEnumerable with no backing list, unlike DiscountBundleDto, so it is null
        /// until set. If the assigned value is a deferred query, each enumeration runs it again.
        /// </summary>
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

        private System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> _cosmetics;
        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Cosmetics { get => _cosmetics ?? (_cosmetics = new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>()); set => _cosmetics = value; }

        private System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> _extra;
        [ProtoMember(4)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Extra { get => _extra ?? (_extra = new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>()); set => _extra = value; }

        /// <summary>
        /// Stored next to Discount (field 1), but nothing in this type derives one from the other,
        /// so a producer has to set both.
        /// </summary>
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

        /// <summary>
        /// Declared between members 1 and 2 but numbered 3. Only the number matters on the wire, so
        /// moving this declaration changes nothing in the encoded bytes.
        /// </summary>
        [ProtoMember(3)]
        public bool AlreadyOwned { get; set; }

        /// <summary>
        /// Its type, SymphonyStoreBundleRewardDto, numbers none of its members, so only the reward
        /// object itself has a field number here.
        /// </summary>
        [ProtoMember(2)]
        public SymphonyStoreBundleRewardDto Reward { get; set; }
    }

    [ProtoContract]
    public class SeasonPassBundleDto : global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto
    {
        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto> _options;
        [ProtoMember(1)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto> Options { get => _options ?? (_options = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto>()); set => _options = value; }
    }

    [ProtoContract]
    public class SeasonPassOptionDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto PurchaseOption { get; set; }

        /// <summary>
        /// An interface-typed collection with no lazy default: it is null until assigned, and its
        /// contents cannot be changed through this property.
        /// </summary>
        [ProtoMember(2)]
        public IReadOnlyCollection<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Items { get; set; }

        /// <summary>
        /// A plain int. An Index of 0 is not written and reads back as 0, so the first option and
        /// an option whose index was never set look the same.
        /// </summary>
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

        /// <summary>
        /// Nullable, so it has three states: null when the field was never sent, and true or false
        /// only when a value was sent.
        /// </summary>
        [ProtoMember(3)]
        public bool? DoesPlayerOwnItem { get; set; }
    }

    [ProtoContract]
    public class SymphonyCompletedPurchaseDto
    {
        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _items;
        /// <summary>
        /// Neither list in this type has a ProtoMember number, although both are created lazily and
        /// are never null when read.
        /// </summary>
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> Items { get => _items ?? (_items = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _items = value; }

        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> _purchasedBundles;
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> PurchasedBundles { get => _purchasedBundles ?? (_purchasedBundles = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>()); set => _purchasedBundles = value; }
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

        /// <summary>
        /// Only members 1 to 4 and 7 are numbered. Numbers 5 and 6 do not appear in this type, and
        /// the four properties below carry no number.
        /// </summary>
        [ProtoMember(7)]
        public bool HasStock { get; set; }

        /// <summary>
        /// EndDate, StartDate, Stock and TargetingResult have no ProtoMember numbers. A null
        /// EndDate or StartDate means no value is held, and a null Stock is distinct from a Stock
        /// of 0.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public DateTime? StartDate { get; set; }

        public int? Stock { get; set; }

        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreBundleItemDto
    {
        /// <summary>
        /// Numbering starts at 3. Quantity and Cost are nullable, so null means the value was not
        /// sent, while 0 is a real value that is written.
        /// </summary>
        [ProtoMember(3)]
        public int? Quantity { get; set; }

        [ProtoMember(4)]
        public bool? DoesPlayerOwnItem { get; set; }

        [ProtoMember(5)]
        public int? Cost { get; set; }

        /// <summary>
        /// Unlike the nullable DoesPlayerOwnItem above, this is a plain bool. A false value is not
        /// written, so "not owned" and "not sent" read back alike as false.
        /// </summary>
        [ProtoMember(7)]
        public bool IsOwned { get; set; }

        /// <summary>
        /// ContentId, ContentType and CostumeSetId carry no ProtoMember numbers.
        /// </summary>
        public string ContentId { get; set; }

        public string ContentType { get; set; }

        public string CostumeSetId { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreBundleRewardDto
    {
        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> _items;
        /// <summary>
        /// Created lazily, so it is never null when read, but it carries no field number.
        /// </summary>
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Items { get => _items ?? (_items = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>()); set => _items = value; }
    }

    /// <summary>
    /// One level of a tree: SymphonyStoresDto holds stores, a store holds storefronts, a storefront
    /// holds sections and a section holds bundles. Every list level is created on first read, so
    /// walking the tree never meets a null list, but TargetingResult at each level can be null.
    /// </summary>
    [ProtoContract]
    public class SymphonyStoreDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto> _storefronts;
        [ProtoMember(2)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto> Storefronts { get => _storefronts ?? (_storefronts = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto>()); set => _storefronts = value; }

        [ProtoMember(3)]
        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoreSectionDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// Nullable, so a section sent without this field reads back with no refresh time rather
        /// than DateTime.MinValue.
        /// </summary>
        [ProtoMember(4)]
        public DateTime? NextRefreshAt { get; set; }

        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> _bundles;
        /// <summary>
        /// Typed as the base bundle, so in memory the list can hold any of the bundle subclasses in
        /// this file side by side.
        /// </summary>
        [ProtoMember(5)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> Bundles { get => _bundles ?? (_bundles = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>()); set => _bundles = value; }

        [ProtoMember(6)]
        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStorefrontDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto> _sections;
        [ProtoMember(2)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto> Sections { get => _sections ?? (_sections = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto>()); set => _sections = value; }

        [ProtoMember(3)]
        public global::FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto TargetingResult { get; set; }
    }

    [ProtoContract]
    public class SymphonyStoresDto
    {
        private List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto> _stores;
        [ProtoMember(1)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto> Stores { get => _stores ?? (_stores = new List<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto>()); set => _stores = value; }
    }
}
