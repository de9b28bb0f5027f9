// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Receipts
{
    /// <summary>
    /// PurchaseDate is nullable, while ProcessedAt is a plain DateTime that falls back to
    /// DateTime.MinValue when unset.
    /// </summary>
    [ProtoContract]
    public class AmazonEntitlementReceiptDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public string EntitlementId { get; set; }

        [ProtoMember(3)]
        public string AccountId { get; set; }

        [ProtoMember(4)]
        public DateTime? PurchaseDate { get; set; }

        [ProtoMember(5)]
        public bool IsRefunded { get; set; }

        [ProtoMember(6)]
        public System.DateTime ProcessedAt { get; set; }
    }

    /// <summary>
    /// Here Id is the last field (8), not the first as in AmazonEntitlementReceiptDto. AccountId is
    /// a string.
    /// </summary>
    [ProtoContract]
    public class PsnReceiptDto
    {
        [ProtoMember(1)]
        public string ItemId { get; set; }

        /// <summary>
        /// A ulong, so it cannot be negative, and an unset value reads as 0.
        /// </summary>
        [ProtoMember(2)]
        public ulong UseCount { get; set; }

        [ProtoMember(3)]
        public string AccountId { get; set; }

        [ProtoMember(4)]
        public bool IsNonConsumable { get; set; }

        /// <summary>
        /// Nullable, so an unknown purchase time stays null.
        /// </summary>
        [ProtoMember(5)]
        public DateTime? PurchaseDate { get; set; }

        [ProtoMember(6)]
        public bool IsRefunded { get; set; }

        [ProtoMember(7)]
        public System.DateTime ProcessedAt { get; set; }

        [ProtoMember(8)]
        public string Id { get; set; }
    }

    /// <summary>
    /// Keeps one list per store, in fields 1 to 4. Each list is created on first read, so a store
    /// with no receipts reads as empty rather than null.
    /// </summary>
    [ProtoContract]
    public class ReceiptsDto
    {
        private List<PsnReceiptDto> _psnReceipts;
        [ProtoMember(1)]
        public List<PsnReceiptDto> PsnReceipts { get => _psnReceipts ?? (_psnReceipts = new List<PsnReceiptDto>()); set => _psnReceipts = value; }

        private List<SteamReceiptDto> _steamReceipts;
        [ProtoMember(2)]
        public List<SteamReceiptDto> SteamReceipts { get => _steamReceipts ?? (_steamReceipts = new List<SteamReceiptDto>()); set => _steamReceipts = value; }

        private List<SteamDlcReceiptDto> _steamDlcReceipts;
        [ProtoMember(3)]
        public List<SteamDlcReceiptDto> SteamDlcReceipts { get => _steamDlcReceipts ?? (_steamDlcReceipts = new List<SteamDlcReceiptDto>()); set => _steamDlcReceipts = value; }

        private List<AmazonEntitlementReceiptDto> _amazonEntitlementReceipts;
        [ProtoMember(4)]
        public List<AmazonEntitlementReceiptDto> AmazonEntitlementReceipts { get => _amazonEntitlementReceipts ?? (_amazonEntitlementReceipts = new List<AmazonEntitlementReceiptDto>()); set => _amazonEntitlementReceipts = value; }
    }

    /// <summary>
    /// DlcId is a UInt64, but SteamId in this type is a string.
    /// </summary>
    [ProtoContract]
    public class SteamDlcReceiptDto
    {
        [ProtoMember(1)]
        public UInt64 DlcId { get; set; }

        /// <summary>
        /// A string here, while SteamReceiptDto.SteamId is a UInt64, so code that compares the two
        /// must convert one of them.
        /// </summary>
        [ProtoMember(2)]
        public string SteamId { get; set; }

        [ProtoMember(3)]
        public string AccountId { get; set; }

        [ProtoMember(4)]
        public DateTime? PurchaseDate { get; set; }

        [ProtoMember(5)]
        public bool IsRefunded { get; set; }

        /// <summary>
        /// Not nullable, so an unset value becomes DateTime.MinValue.
        /// </summary>
        [ProtoMember(6)]
        public DateTime ProcessedAt { get; set; }

        [ProtoMember(7)]
        public string Id { get; set; }
    }

    /// <summary>
    /// Apart from Id, every identifier here (ItemId, OrderId, SteamId, TransactionId) is a UInt64
    /// and reads as 0 when unset.
    /// </summary>
    [ProtoContract]
    public class SteamReceiptDto
    {
        [ProtoMember(1)]
        public UInt64 ItemId { get; set; }

        [ProtoMember(2)]
        public UInt64 OrderId { get; set; }

        [ProtoMember(3)]
        public UInt64 SteamId { get; set; }

        /// <summary>
        /// Nullable, unlike ProcessedAt (field 7).
        /// </summary>
        [ProtoMember(4)]
        public DateTime? PurchaseDate { get; set; }

        [ProtoMember(5)]
        public UInt64 TransactionId { get; set; }

        [ProtoMember(6)]
        public bool IsRefunded { get; set; }

        [ProtoMember(7)]
        public DateTime ProcessedAt { get; set; }

        [ProtoMember(8)]
        public string Id { get; set; }
    }
}
