// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Store.Protocol.Client.Commands.Purchase
{
    /// <summary>
    /// Its ProtoMember numbers start again at 1 because each contract numbers its own members.
    /// Receipt and Signature are plain strings, and nothing in this type checks or links them.
    /// </summary>
    [ProtoContract]
    public class AndroidReceiptPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public string Receipt { get; set; }

        [ProtoMember(2)]
        public string Signature { get; set; }
    }

    [ProtoContract]
    public class AppleReceiptPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public string Receipt { get; set; }
    }

    /// <summary>
    /// Empty contract: it encodes to no field bytes, so the command's type is all it conveys.
    /// </summary>
    [ProtoContract]
    public class CheckSteamDlcAndRefundCommand
    {
    }

    [ProtoContract]
    public class CheckSteamDlcCommand
    {
    }

    [ProtoContract]
    public class InitSteamTransactionCommand
    {
        [ProtoMember(1)]
        public System.String IapId { get; set; }

        /// <summary>
        /// An unsigned 64-bit value encoded as a varint, so ids above long.MaxValue keep their
        /// exact value.
        /// </summary>
        [ProtoMember(2)]
        public System.UInt64 SteamId { get; set; }

        /// <summary>
        /// A nested message. When it is null, field 3 is left out of the encoded bytes entirely.
        /// </summary>
        [ProtoMember(3)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice ExpectedRegionPrice { get; set; }

        [ProtoMember(4)]
        public System.String DisplayName { get; set; }
    }

    [ProtoContract]
    public class ItemPaymentLine
    {
        [ProtoMember(1)]
        public System.String ItemId { get; set; }

        /// <summary>
        /// protobuf-net does not write a field that holds its default value, so a Quantity of 0 and
        /// a missing Quantity read back alike as 0.
        /// </summary>
        [ProtoMember(2)]
        public System.Int32 Quantity { get; set; }
    }

    [ProtoContract]
    public class ItemPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        /// <summary>
        /// This property and the three below carry no ProtoMember attribute, so protobuf-net's
        /// attribute model gives them no field number.
        /// </summary>
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] Lines { get; set; }

        public string StoreBundleId { get; set; }

        public string StoreId { get; set; }

        public string StoreSectionId { get; set; }
    }

    [ProtoContract]
    public class NoPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        /// <summary>
        /// Like the matching properties of ItemPaymentOption, these three have no ProtoMember
        /// numbers.
        /// </summary>
        public string StoreBundleId { get; set; }

        public string StoreId { get; set; }

        public string StoreSectionId { get; set; }
    }

    /// <summary>
    /// Base type with no fields of its own. The Payment properties of the purchase commands are
    /// declared as this type and hold one of the subclasses in this file.
    /// </summary>
    [ProtoContract]
    public class PaymentOption
    {
    }

    [ProtoContract]
    public class ProcessPendingPsnDlcPurchasesAndRefundsCommand
    {
        /// <summary>
        /// Numbering starts at 2, and AuthCode and ProductId carry no number. The Symphony variant
        /// of this command numbers all four properties from 1, with AuthCode at 1, so the two
        /// contracts are not interchangeable on the wire.
        /// </summary>
        [ProtoMember(2)]
        public ulong ServiceLabel { get; set; }

        [ProtoMember(3)]
        public int PsnEnvironment { get; set; }

        public string AuthCode { get; set; }

        public string ProductId { get; set; }
    }

    [ProtoContract]
    public class PsnPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public string ItemId { get; set; }

        [ProtoMember(2)]
        public string AuthorizationCode { get; set; }

        [ProtoMember(3)]
        public ulong ServiceLabel { get; set; }

        [ProtoMember(4)]
        public int PsnEnvironment { get; set; }

        [ProtoMember(5)]
        public string ProductId { get; set; }

        [ProtoMember(6)]
        public string CurrencyCode { get; set; }
    }

    [ProtoContract]
    public class PurchaseBundleCommand
    {
        /// <summary>
        /// Declared as the base PaymentOption, so any subclass instance can be assigned. Null
        /// leaves field 1 out of the message.
        /// </summary>
        [ProtoMember(1)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption Payment { get; set; }
    }

    [ProtoContract]
    public class PurchaseIapRegionPrice
    {
        [ProtoMember(1)]
        public string CurrencyIsoCode { get; set; }

        /// <summary>
        /// A 32-bit float written as four fixed bytes. A decimal price such as 4.99 is held only as
        /// its nearest binary value, about seven significant digits.
        /// </summary>
        [ProtoMember(2)]
        public float BundlePrice { get; set; }
    }

    [ProtoContract]
    public class PurchaseSymphonyBundleCommand
    {
        [ProtoMember(1)]
        public PaymentOption Payment { get; set; }

        [ProtoMember(2)]
        public string StoreSessionId { get; set; }

        [ProtoMember(3)]
        public string ScreenId { get; set; }

        [ProtoMember(4)]
        public string EntryPoint { get; set; }

        /// <summary>
        /// Both cost values are strings, so they travel as the text the sender formatted, with no
        /// numeric parsing or currency check in this type.
        /// </summary>
        [ProtoMember(5)]
        public string CostDisplayLocal { get; set; }

        [ProtoMember(6)]
        public string CostUsd { get; set; }

        [ProtoMember(7)]
        public string CurrencyCodeDisplayLocal { get; set; }
    }

    [ProtoContract]
    public class SteamPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        /// <summary>
        /// Three unsigned 64-bit ids. When an id is zero, protobuf-net writes nothing for it, so
        /// zero and a missing id read back alike.
        /// </summary>
        [ProtoMember(1)]
        public ulong OrderId { get; set; }

        [ProtoMember(2)]
        public ulong TransId { get; set; }

        [ProtoMember(3)]
        public ulong SteamId { get; set; }
    }

    [ProtoContract]
    public class SteamTransactionResult
    {
        /// <summary>
        /// Here TransactionId is field 1 and OrderId is field 2, the reverse of SteamPaymentOption,
        /// where OrderId is 1. Matching the two types by field number would pair the ids wrongly.
        /// </summary>
        [ProtoMember(1)]
        public ulong TransactionId { get; set; }

        [ProtoMember(2)]
        public ulong OrderId { get; set; }
    }

    [ProtoContract]
    public class SymphonyCheckSteamDlcAndRefundCommand
    {
    }

    /// <summary>
    /// Holds both a Lines array (7) and a single Line (8) as independent fields. Nothing in this
    /// type keeps them consistent or makes one take precedence.
    /// </summary>
    [ProtoContract]
    public class SymphonyCostumeSetPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public System.String StoreId { get; set; }

        [ProtoMember(2)]
        public System.String SectionId { get; set; }

        [ProtoMember(3)]
        public System.String StorefrontId { get; set; }

        [ProtoMember(4)]
        public System.String BundleSlotId { get; set; }

        [ProtoMember(5)]
        public System.String BundleId { get; set; }

        private System.Collections.Generic.List<System.String> _itemsIds;
        /// <summary>
        /// Lazily created like the other list properties, so reading it never returns null.
        /// </summary>
        [ProtoMember(6)]
        public System.Collections.Generic.List<System.String> ItemsIds { get => _itemsIds ?? (_itemsIds = new System.Collections.Generic.List<System.String>()); set => _itemsIds = value; }

        /// <summary>
        /// An array property with no lazy default, unlike ItemsIds, so it stays null unless it is
        /// assigned or read in.
        /// </summary>
        [ProtoMember(7)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] Lines { get; set; }

        [ProtoMember(8)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine Line { get; set; }
    }

    /// <summary>
    /// Has the same numbers, names and wire types as InitSteamTransactionCommand, so for equal
    /// values the two encode to identical bytes.
    /// </summary>
    [ProtoContract]
    public class SymphonyInitSteamTransactionCommand
    {
        [ProtoMember(1)]
        public string IapId { get; set; }

        [ProtoMember(2)]
        public ulong SteamId { get; set; }

        [ProtoMember(3)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice ExpectedRegionPrice { get; set; }

        [ProtoMember(4)]
        public string DisplayName { get; set; }
    }

    [ProtoContract]
    public class SymphonyItemPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public string StoreId { get; set; }

        [ProtoMember(2)]
        public string SectionId { get; set; }

        [ProtoMember(3)]
        public string StorefrontId { get; set; }

        [ProtoMember(4)]
        public string BundleSlotId { get; set; }

        [ProtoMember(5)]
        public string BundleId { get; set; }

        [ProtoMember(6)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] Lines { get; set; }

        [ProtoMember(7)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine Line { get; set; }
    }

    [ProtoContract]
    public class SymphonyNoPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        /// <summary>
        /// StorefrontId is field 2 and SectionId is field 3 here, while SymphonyItemPaymentOption
        /// numbers SectionId 2 and StorefrontId 3. Properties with the same name do not share a
        /// number across these types.
        /// </summary>
        [ProtoMember(1)]
        public string StoreId { get; set; }

        [ProtoMember(2)]
        public string StorefrontId { get; set; }

        [ProtoMember(3)]
        public string SectionId { get; set; }

        [ProtoMember(4)]
        public string BundleSlotId { get; set; }

        [ProtoMember(5)]
        public string BundleId { get; set; }
    }

    [ProtoContract]
    public class SymphonyProcessPendingPsnDlcPurchasesAndRefundsCommand
    {
        [ProtoMember(1)]
        public string AuthCode { get; set; }

        [ProtoMember(2)]
        public ulong ServiceLabel { get; set; }

        [ProtoMember(3)]
        public int PsnEnvironment { get; set; }

        [ProtoMember(4)]
        public string ProductId { get; set; }
    }

    [ProtoContract]
    public class SymphonySeasonPassItemPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public string StoreId { get; set; }

        [ProtoMember(2)]
        public string SectionId { get; set; }

        [ProtoMember(3)]
        public string StorefrontId { get; set; }

        [ProtoMember(4)]
        public string BundleSlotId { get; set; }

        [ProtoMember(5)]
        public string BundleId { get; set; }

        /// <summary>
        /// A plain int, so an Option of 0 is not written and reads back as 0 when absent.
        /// </summary>
        [ProtoMember(6)]
        public int Option { get; set; }

        [ProtoMember(7)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine[] Lines { get; set; }

        [ProtoMember(8)]
        public global::FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine Line { get; set; }
    }

    [ProtoContract]
    public class WindowsReceiptPaymentOption : global::FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption
    {
        [ProtoMember(1)]
        public string Receipt { get; set; }
    }
}
