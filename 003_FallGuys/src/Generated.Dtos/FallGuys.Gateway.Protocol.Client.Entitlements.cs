// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.Entitlements
{
    /// <summary>
    /// DebugSyncEntitlementsForXboxCommand has Sandbox in field 2, which pushes every later field
    /// one number higher than in SyncEntitlementsForXboxCommand. For example, CurrencyCode is 3
    /// here but 2 there, SyncPoint is 9 against 8, and EntryPoint is 14 against 13. Bytes written
    /// for one of these types therefore do not read back correctly as the other.
    /// </summary>
    [ProtoContract]
    public class DebugSyncEntitlementsForXboxCommand
    {
        [ProtoMember(1)]
        public string XstsToken { get; set; }

        [ProtoMember(2)]
        public string Sandbox { get; set; }

        [ProtoMember(3)]
        public string CurrencyCode { get; set; }

        [ProtoMember(4)]
        public string StoreId { get; set; }

        [ProtoMember(5)]
        public string StorefrontId { get; set; }

        [ProtoMember(6)]
        public string SectionId { get; set; }

        [ProtoMember(7)]
        public string IapId { get; set; }

        [ProtoMember(8)]
        public string StoreSessionId { get; set; }

        [ProtoMember(9)]
        public global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType SyncPoint { get; set; }

        [ProtoMember(10)]
        public string BundleId { get; set; }

        [ProtoMember(11)]
        public string CostDisplayLocal { get; set; }

        /// <summary>
        /// Costs and currency display values are strings, not numbers, so they go on the wire as
        /// text exactly as the caller formatted them.
        /// </summary>
        [ProtoMember(12)]
        public string CostUsd { get; set; }

        [ProtoMember(13)]
        public string CurrencyDisplayLocal { get; set; }

        [ProtoMember(14)]
        public string EntryPoint { get; set; }
    }

    /// <summary>
    /// EpicEntitlement has three string fields numbered 1 to 3; instances are held as list entries
    /// in SyncEntitlementsForEpicCommand.Entitlements.
    /// </summary>
    [ProtoContract]
    public class EpicEntitlement
    {
        [ProtoMember(1)]
        public string EntitlementId { get; set; }

        [ProtoMember(2)]
        public string EntitlementName { get; set; }

        [ProtoMember(3)]
        public string CatalogItemId { get; set; }
    }

    /// <summary>
    /// Because Epic is the only member, it is also default(PlatformType), so a value that is never
    /// set still holds Epic.
    /// </summary>
    public enum PlatformType
    {
        // The one value the store's entitlement sync sends; its wire number is not known here.
        Epic
    }

    [ProtoContract]
    public class SyncEntitlementsForEpicCommand
    {
        [ProtoMember(9)]
        public global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType SyncPoint { get; set; }

        public string CostDisplayLocal { get; set; }

        public string CostUsd { get; set; }

        public string CurrencyCode { get; set; }

        public string CurrencyDisplayLocal { get; set; }

        private List<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> _entitlements;
        /// <summary>
        /// The getter never returns null and creates an empty list on first read or after null is
        /// assigned, so callers can add entitlements without a check.
        /// </summary>
        public List<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> Entitlements { get => _entitlements ?? (_entitlements = new List<global::FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>()); set => _entitlements = value; }

        public string EntryPoint { get; set; }

        public string IapId { get; set; }

        public string Puid { get; set; }

        public string SectionId { get; set; }

        public string StoreId { get; set; }

        public string StoreSessionId { get; set; }

        public string StorefrontId { get; set; }
    }

    [ProtoContract]
    public class SyncEntitlementsForNintendoCommand
    {
        [ProtoMember(8)]
        public global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType SyncPoint { get; set; }

        public string CostDisplayLocal { get; set; }

        public string CostUsd { get; set; }

        public string CurrencyCode { get; set; }

        public string CurrencyDisplayLocal { get; set; }

        public string EntryPoint { get; set; }

        public string IapId { get; set; }

        public string NsaIdToken { get; set; }

        public string SectionId { get; set; }

        public string StoreId { get; set; }

        public string StoreSessionId { get; set; }

        public string StorefrontId { get; set; }
    }

    [ProtoContract]
    public class SyncEntitlementsForXboxCommand
    {
        /// <summary>
        /// XstsToken is carried as an opaque string; this type neither checks nor reads its
        /// contents.
        /// </summary>
        [ProtoMember(1)]
        public string XstsToken { get; set; }

        [ProtoMember(2)]
        public string CurrencyCode { get; set; }

        [ProtoMember(3)]
        public string StoreId { get; set; }

        [ProtoMember(4)]
        public string StorefrontId { get; set; }

        [ProtoMember(5)]
        public string SectionId { get; set; }

        [ProtoMember(6)]
        public string IapId { get; set; }

        [ProtoMember(7)]
        public string StoreSessionId { get; set; }

        [ProtoMember(8)]
        public global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType SyncPoint { get; set; }

        [ProtoMember(9)]
        public string BundleId { get; set; }

        [ProtoMember(10)]
        public string CostDisplayLocal { get; set; }

        [ProtoMember(11)]
        public string CostUsd { get; set; }

        [ProtoMember(12)]
        public string CurrencyDisplayLocal { get; set; }

        [ProtoMember(13)]
        public string EntryPoint { get; set; }
    }

    [ProtoContract]
    public class SyncEntitlementsResult
    {
        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _itemsGained;
        /// <summary>
        /// Both result lists use the lazy getter, so a result with nothing gained or lost gives
        /// empty lists rather than null.
        /// </summary>
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsGained { get => _itemsGained ?? (_itemsGained = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _itemsGained = value; }

        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> _itemsLost;
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> ItemsLost { get => _itemsLost ?? (_itemsLost = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>()); set => _itemsLost = value; }
    }

    /// <summary>
    /// This class implements ISyncEntitlementsCommand through its public auto-properties, with no
    /// explicit interface members. Code working through the interface therefore reads and writes
    /// the same values that are serialized under the field numbers here.
    /// </summary>
    [ProtoContract]
    public class SyncEpicEntitlementsForThirdPartyPlatformCommand : ISyncEntitlementsCommand
    {
        /// <summary>
        /// Numbering here starts at CurrencyCode with no token field, unlike
        /// SyncEntitlementsForXboxCommand, where XstsToken takes field 1 and CurrencyCode field 2.
        /// </summary>
        [ProtoMember(1)]
        public string CurrencyCode { get; set; }

        [ProtoMember(2)]
        public string StoreId { get; set; }

        [ProtoMember(3)]
        public string StorefrontId { get; set; }

        [ProtoMember(4)]
        public string SectionId { get; set; }

        [ProtoMember(5)]
        public string IapId { get; set; }

        [ProtoMember(6)]
        public string StoreSessionId { get; set; }

        [ProtoMember(7)]
        public SyncPointType SyncPoint { get; set; }

        [ProtoMember(8)]
        public PlatformType PlatformType { get; set; }

        [ProtoMember(9)]
        public string CostDisplayLocal { get; set; }

        [ProtoMember(10)]
        public string CostUsd { get; set; }

        [ProtoMember(11)]
        public string CurrencyDisplayLocal { get; set; }

        /// <summary>
        /// EntryPoint is the last field in each of the fully numbered commands: 14 in the debug
        /// command, 13 in the Xbox command and 12 here.
        /// </summary>
        [ProtoMember(12)]
        public string EntryPoint { get; set; }
    }

    /// <summary>
    /// SyncPointType is the same enum in every sync command, but SyncPoint sits at a different
    /// number in each. It is 9 in the debug and Epic commands, 8 in the Nintendo and Xbox commands,
    /// and 7 in SyncEpicEntitlementsForThirdPartyPlatformCommand.
    /// </summary>
    public enum SyncPointType
    {
        // The sync points the stores name; their wire numbers are not known here.
        FrontEndStartup,
        PlatformStoreSyncPoint,
        IapCompletion,
        OverlayClosed
    }

    /// <summary>
    /// The product fields an entitlement sync command carries, so the store can fill them the same
    /// way for each command.
    /// </summary>
    public interface ISyncEntitlementsCommand
    {
        /// <summary>
        /// The interface lists only the store and product identifiers. SyncPoint, the cost and
        /// currency display fields, and EntryPoint stay on each class and must be set through the
        /// concrete type.
        /// </summary>
        string StoreId { get; set; }
        string CurrencyCode { get; set; }
        string StorefrontId { get; set; }
        string SectionId { get; set; }
        string IapId { get; set; }
        string StoreSessionId { get; set; }
    }
}
