// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Store.Protocol.Client.Dtos
{
    [ProtoContract]
    public class CompletedPurchaseDto
    {
        // Read by the store's transaction processors.
        private List<StoreBundleDto> _purchasedBundles;
        /// <summary>
        /// Created on first read, so a result with no bundles iterates zero entries instead of
        /// failing on null.
        /// </summary>
        [ProtoMember(1)]
        public List<StoreBundleDto> PurchasedBundles { get => _purchasedBundles ?? (_purchasedBundles = new List<StoreBundleDto>()); set => _purchasedBundles = value; }

        // The items a purchase granted, read by the reward service.
        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _items;
        /// <summary>
        /// The lazy getter means a purchase that granted nothing still exposes an empty, non-null
        /// list.
        /// </summary>
        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> Items { get => _items ?? (_items = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _items = value; }
    }

    [ProtoContract]
    public class CompletedPurchasesDto
    {
        // Read by the reward service and the reward analytics.
        private List<CompletedPurchaseDto> _purchaseDtos;
        /// <summary>
        /// An empty PurchaseDtos writes nothing for field 1 and reads back as an empty list, so "no
        /// purchases" and "field absent" look the same to a reader.
        /// </summary>
        [ProtoMember(1)]
        public List<CompletedPurchaseDto> PurchaseDtos { get => _purchaseDtos ?? (_purchaseDtos = new List<CompletedPurchaseDto>()); set => _purchaseDtos = value; }
    }

    /// <summary>
    /// Empty subclass of PaymentDto. Only its type distinguishes it from NoPaymentDto and the other
    /// payment kinds.
    /// </summary>
    [ProtoContract]
    public class IapPaymentDto : PaymentDto
    {
    }

    [ProtoContract]
    public class IapRegionPriceDto
    {
        // Read by the store's bundle data for the platform price.
        [ProtoMember(1)]
        public string CurrencyIsoCode { get; set; }

        /// <summary>
        /// A 32-bit float, so a decimal price is held only to its nearest binary value, about seven
        /// significant digits.
        /// </summary>
        [ProtoMember(2)]
        public float Amount { get; set; }
    }

    [ProtoContract]
    public class ItemPaymentDto : PaymentDto
    {
        private List<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> _items;
        /// <summary>
        /// Each line names an item by Type and Id, with an optional Quantity. The list is created
        /// on first read.
        /// </summary>
        [ProtoMember(1)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> Items { get => _items ?? (_items = new List<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>()); set => _items = value; }
    }

    [ProtoContract]
    public class ItemPaymentLineDto
    {
        [ProtoMember(1)]
        public string Type { get; set; }

        [ProtoMember(2)]
        public string Id { get; set; }

        /// <summary>
        /// Nullable, unlike the plain int Quantity of StoreBundleItemDto: null means no quantity
        /// was sent, while 0 is written and kept as an explicit value.
        /// </summary>
        [ProtoMember(3)]
        public int? Quantity { get; set; }
    }

    [ProtoContract]
    public class NoPaymentDto : PaymentDto
    {
    }

    /// <summary>
    /// Base type with no fields. StoreBundleDto.PaymentOptions holds instances of it and its
    /// subclasses in this file.
    /// </summary>
    [ProtoContract]
    public class PaymentDto
    {
    }

    [ProtoContract]
    public class ProcessedDlcsDto
    {
        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _itemsAdded;
        /// <summary>
        /// Items added and items removed are kept in two separate lazy lists. An entry in one
        /// implies nothing about the other in this type.
        /// </summary>
        [ProtoMember(1)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsAdded { get => _itemsAdded ?? (_itemsAdded = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _itemsAdded = value; }

        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> _itemsRemoved;
        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> ItemsRemoved { get => _itemsRemoved ?? (_itemsRemoved = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>()); set => _itemsRemoved = value; }
    }

    [ProtoContract]
    public class ProcessedRefundDto
    {
        /// <summary>
        /// A string here, while the Steam purchase types carry transaction and order ids as ulong.
        /// </summary>
        [ProtoMember(1)]
        public string TransactionId { get; set; }

        [ProtoMember(2)]
        public string Platform { get; set; }

        [ProtoMember(3)]
        public string ProductContentReference { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so a record read without one holds DateTime.MinValue rather
        /// than no date.
        /// </summary>
        [ProtoMember(4)]
        public DateTime RefundedDate { get; set; }

        [ProtoMember(5)]
        public DateTime PurchaseDate { get; set; }
    }

    [ProtoContract]
    public class ReceiptRecordDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string UserId { get; set; }

        [ProtoMember(3)]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Raw bytes written as one length-delimited field. A null array is left out and reads back
        /// as null.
        /// </summary>
        [ProtoMember(4)]
        public byte[] ReceiptData { get; set; }

        /// <summary>
        /// A false IsRefunded is not written, so a record without this field reads back as not
        /// refunded.
        /// </summary>
        [ProtoMember(5)]
        public bool IsRefunded { get; set; }
    }

    [ProtoContract]
    public class ReceiptsDto
    {
        private List<ReceiptRecordDto> _receipts;
        [ProtoMember(1)]
        public List<ReceiptRecordDto> Receipts { get => _receipts ?? (_receipts = new List<ReceiptRecordDto>()); set => _receipts = value; }
    }

    [ProtoContract]
    public class StoreBundleDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        private List<PaymentDto> _paymentOptions;
        /// <summary>
        /// Holds PaymentDto subclasses side by side, one per way the bundle can be paid for. The
        /// list is created on first read.
        /// </summary>
        [ProtoMember(2)]
        public List<PaymentDto> PaymentOptions { get => _paymentOptions ?? (_paymentOptions = new List<PaymentDto>()); set => _paymentOptions = value; }

        [ProtoMember(3)]
        public StoreBundleRewardDto Reward { get; set; }

        [ProtoMember(4)]
        public string CategoryName { get; set; }

        /// <summary>
        /// Nullable, so null (no stock value sent) is distinct from 0. For example, a Stock of 0 is
        /// written and reads back as 0, while an unset Stock stays null.
        /// </summary>
        [ProtoMember(5)]
        public int? Stock { get; set; }

        /// <summary>
        /// Nullable, so null means no end time was sent.
        /// </summary>
        [ProtoMember(6)]
        public DateTime? AvailableTo { get; set; }

        [ProtoMember(7)]
        public IapRegionPriceDto IapRegionPrice { get; set; }
    }

    [ProtoContract]
    public class StoreBundleItemDto
    {
        [ProtoMember(1)]
        public string ContentType { get; set; }

        [ProtoMember(2)]
        public string ContentId { get; set; }

        /// <summary>
        /// A plain int. A Quantity of 0 is not written and reads back as 0, the same as a missing
        /// one.
        /// </summary>
        [ProtoMember(3)]
        public int Quantity { get; set; }
    }

    [ProtoContract]
    public class StoreBundleRewardDto
    {
        private System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> _items;
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> Items { get => _items ?? (_items = new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>()); set => _items = value; }
    }

    [ProtoContract]
    public class StoreDto
    {
        private List<StoreSectionDto> _sections;
        [ProtoMember(1)]
        public List<StoreSectionDto> Sections { get => _sections ?? (_sections = new List<StoreSectionDto>()); set => _sections = value; }

        /// <summary>
        /// Id is field 2 here, after Sections at 1, while SymphonyStoreDto numbers its Id 1.
        /// </summary>
        [ProtoMember(2)]
        public string Id { get; set; }
    }

    [ProtoContract]
    public class StoreSectionDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        /// <summary>
        /// A plain int, so a Priority of 0 is indistinguishable from an unset one. Nothing in this
        /// type orders sections by it.
        /// </summary>
        [ProtoMember(3)]
        public int Priority { get; set; }

        private List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> _bundles;
        /// <summary>
        /// Forms the tree StoresDto → StoreDto → StoreSectionDto → StoreBundleDto →
        /// StoreBundleRewardDto → StoreBundleItemDto. Every list on the way is created on first
        /// read.
        /// </summary>
        [ProtoMember(4)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> Bundles { get => _bundles ?? (_bundles = new List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>()); set => _bundles = value; }
    }

    [ProtoContract]
    public class StoresDto
    {
        private System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> _stores;
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> Stores { get => _stores ?? (_stores = new System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>()); set => _stores = value; }
    }
}
