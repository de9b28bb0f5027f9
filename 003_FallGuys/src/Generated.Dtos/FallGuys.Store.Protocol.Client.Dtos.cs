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
        [ProtoMember(1)]
        public List<StoreBundleDto> PurchasedBundles { get; set; }

        // The items a purchase granted, read by the reward service.
        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> Items { get; set; }
    }

    [ProtoContract]
    public class CompletedPurchasesDto
    {
        // Read by the reward service and the reward analytics.
        [ProtoMember(1)]
        public List<CompletedPurchaseDto> PurchaseDtos { get; set; }
    }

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

        [ProtoMember(2)]
        public float Amount { get; set; }
    }

    [ProtoContract]
    public class ItemPaymentDto : PaymentDto
    {
        [ProtoMember(1)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> Items { get; set; }
    }

    [ProtoContract]
    public class ItemPaymentLineDto
    {
        [ProtoMember(1)]
        public string Type { get; set; }

        [ProtoMember(2)]
        public string Id { get; set; }

        [ProtoMember(3)]
        public int? Quantity { get; set; }
    }

    [ProtoContract]
    public class NoPaymentDto : PaymentDto
    {
    }

    [ProtoContract]
    public class PaymentDto
    {
    }

    [ProtoContract]
    public class ProcessedDlcsDto
    {
        [ProtoMember(1)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsAdded { get; set; }

        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> ItemsRemoved { get; set; }
    }

    [ProtoContract]
    public class ProcessedRefundDto
    {
        [ProtoMember(1)]
        public string TransactionId { get; set; }

        [ProtoMember(2)]
        public string Platform { get; set; }

        [ProtoMember(3)]
        public string ProductContentReference { get; set; }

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

        [ProtoMember(4)]
        public byte[] ReceiptData { get; set; }

        [ProtoMember(5)]
        public bool IsRefunded { get; set; }
    }

    [ProtoContract]
    public class ReceiptsDto
    {
        [ProtoMember(1)]
        public List<ReceiptRecordDto> Receipts { get; set; }
    }

    [ProtoContract]
    public class StoreBundleDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public List<PaymentDto> PaymentOptions { get; set; }

        [ProtoMember(3)]
        public StoreBundleRewardDto Reward { get; set; }

        [ProtoMember(4)]
        public string CategoryName { get; set; }

        [ProtoMember(5)]
        public int? Stock { get; set; }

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

        [ProtoMember(3)]
        public int Quantity { get; set; }
    }

    [ProtoContract]
    public class StoreBundleRewardDto
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> Items { get; set; }
    }

    [ProtoContract]
    public class StoreDto
    {
        [ProtoMember(1)]
        public List<StoreSectionDto> Sections { get; set; }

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

        [ProtoMember(3)]
        public int Priority { get; set; }

        [ProtoMember(4)]
        public List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> Bundles { get; set; }
    }

    [ProtoContract]
    public class StoresDto
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> Stores { get; set; }
    }
}
