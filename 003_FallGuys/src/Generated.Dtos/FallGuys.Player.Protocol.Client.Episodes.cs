// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Episodes
{
    /// <summary>
    /// Uses tags 1 to 4 and 7 to 10, with no property on 5 or 6. Since the type is not IExtensible,
    /// protobuf-net drops incoming fields with those numbers.
    /// </summary>
    [ProtoContract]
    public class CompletedEpisodeDto
    {
        [ProtoMember(1)]
        public string EpisodeId { get; set; }

        /// <summary>
        /// Nested ItemAddedDto; null is not written and arrives as null.
        /// </summary>
        [ProtoMember(2)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto CrownsEarned { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto> _rounds;
        /// <summary>
        /// Never null after a read; rounds keep the order in which they were written.
        /// </summary>
        [ProtoMember(3)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto> Rounds { get => _rounds ?? (_rounds = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.CompletedRoundDto>()); set => _rounds = value; }

        /// <summary>
        /// SeasonProgress and PlayerLevelProgress are nested messages; either one is null on the
        /// receiving side when the sender omits it.
        /// </summary>
        [ProtoMember(4)]
        public global::FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto SeasonProgress { get; set; }

        [ProtoMember(7)]
        public global::FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto PlayerLevelProgress { get; set; }

        /// <summary>
        /// A plain int, so 0 is omitted and reads back as 0.
        /// </summary>
        [ProtoMember(8)]
        public int CurrentCrownShards { get; set; }

        private System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _itemsAwarded;
        [ProtoMember(9)]
        public System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsAwarded { get => _itemsAwarded ?? (_itemsAwarded = new System.Collections.Generic.List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _itemsAwarded = value; }

        /// <summary>
        /// Typed from the RankedMode namespace; null is omitted.
        /// </summary>
        [ProtoMember(10)]
        public global::FallGuys.Player.Protocol.Client.RankedMode.RankedScoreChangesDto RankedScoreChanges { get; set; }
    }

    /// <summary>
    /// Uses tags 1 to 4, 8 and 10 to 13. The nullable ints can be left unset, while RoundIndex and
    /// Qualified omit only their defaults, 0 and false.
    /// </summary>
    [ProtoContract]
    public class CompletedRoundDto
    {
        /// <summary>
        /// A round index of 0 is not written but reads back as 0, so the first round needs no
        /// special handling.
        /// </summary>
        [ProtoMember(1)]
        public int RoundIndex { get; set; }

        [ProtoMember(2)]
        public int? TeamScore { get; set; }

        [ProtoMember(3)]
        public int? Position { get; set; }

        [ProtoMember(4)]
        public bool Qualified { get; set; }

        [ProtoMember(8)]
        public int? TeamPosition { get; set; }

        [ProtoMember(10)]
        public int? FinishedInPositionBracket { get; set; }

        [ProtoMember(11)]
        public string BadgeId { get; set; }

        [ProtoMember(12)]
        public int? BonusTierIndex { get; set; }

        [ProtoMember(13)]
        public string LevelId { get; set; }

        /// <summary>
        /// This and the next three ItemAddedDto properties have no ProtoMember attribute, so they
        /// are never serialized and are null after a read.
        /// </summary>
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto BonusFameEarned { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto BonusKudos { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto FameEarned { get; set; }

        public global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto KudosEarned { get; set; }
    }

    /// <summary>
    /// Both members are plain ints: a 0 streak is omitted and reads back as 0.
    /// </summary>
    [ProtoContract]
    public class EpisodeHistoryDto
    {
        [ProtoMember(1)]
        public int CurrentStreak { get; set; }

        [ProtoMember(2)]
        public int HighestStreak { get; set; }
    }

    /// <summary>
    /// Has no members, so it writes no bytes; GetPlayedUgcLevelsQuery is the same.
    /// </summary>
    [ProtoContract]
    public class GetEpisodeHistoryQuery
    {
    }

    [ProtoContract]
    public class GetPlayedUgcLevelsQuery
    {
    }

    /// <summary>
    /// Tags 1 and 2 match UgcLevel exactly. The bytes of this message therefore parse as a UgcLevel
    /// that keeps ShareCode and Version and drops fields 3 and 4.
    /// </summary>
    [ProtoContract]
    public class PlayedUgcLevelDto
    {
        [ProtoMember(1)]
        public string ShareCode { get; set; }

        [ProtoMember(2)]
        public int Version { get; set; }

        /// <summary>
        /// A non-nullable DateTime; a missing field reads as DateTime.MinValue.
        /// </summary>
        [ProtoMember(3)]
        public System.DateTime LastPlayedAt { get; set; }

        [ProtoMember(4)]
        public int TimesPlayed { get; set; }
    }

    [ProtoContract]
    public class PlayedUgcLevelsResponse
    {
        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> _history;
        /// <summary>
        /// Lazily created and never null; entries keep the sender's order.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> History { get => _history ?? (_history = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>()); set => _history = value; }
    }

    [ProtoContract]
    public class PlayerLevelProgressDto
    {
        /// <summary>
        /// Keyed by int. With no lazy getter, the map stays null when no levels arrive.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<int,global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> LevelsUnlocked { get; set; }
    }

    /// <summary>
    /// No property uses tag 3. Both int-keyed maps stay null after a read when the sender includes
    /// no entries.
    /// </summary>
    [ProtoContract]
    public class SeasonProgressDto
    {
        [ProtoMember(1)]
        public Dictionary<int,global::FallGuys.Player.Protocol.Client.Rewards.RewardDto> FameTiersUnlocked { get; set; }

        [ProtoMember(2)]
        public string SeasonId { get; set; }

        /// <summary>
        /// Each int key maps to its own list of unclaimed rewards; the map itself may arrive as
        /// null.
        /// </summary>
        [ProtoMember(4)]
        public Dictionary<int,List<global::FallGuys.Player.Protocol.Client.Episodes.UnclaimedFameTierRewardDto>> UnclaimedFameTierRewards { get; set; }
    }

    [ProtoContract]
    public class UgcLevel
    {
        /// <summary>
        /// The same ShareCode and Version tags as PlayedUgcLevelDto.
        /// </summary>
        [ProtoMember(1)]
        public string ShareCode { get; set; }

        [ProtoMember(2)]
        public int Version { get; set; }
    }

    [ProtoContract]
    public class UnclaimedFameTierRewardDto
    {
        /// <summary>
        /// All three ids are strings; any that is null writes nothing and arrives as null.
        /// </summary>
        [ProtoMember(1)]
        public string RewardId { get; set; }

        [ProtoMember(2)]
        public string SeasonPassContentId { get; set; }

        [ProtoMember(3)]
        public string RewardContentId { get; set; }
    }

    /// <summary>No serializer or caller names its fields; whatever arrives is kept as extension data.</summary>
    [ProtoContract]
    public partial class BadgeGainDto : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds the fields read from the wire that no property maps, so they can be written back
        /// out. It stays null until protobuf-net first asks for it with createIfMissing set.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// An explicit interface implementation, so it is reachable only through an IExtensible
        /// reference.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Passes the field by ref so the helper can create and store the extension object on
            // first use when createIfMissing is true; otherwise the current value is returned,
            // which may be null.
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>No serializer or caller names its fields; whatever arrives is kept as extension data.</summary>
    [ProtoContract]
    public partial class NewBadgeDto : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Same role as in BadgeGainDto: a per-instance store for unmapped wire fields, null until
        /// first needed.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Reachable only through IExtensible, as in BadgeGainDto.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Creates the store lazily through the ref parameter when createIfMissing is true;
            // otherwise returns the existing store, which may be null.
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
