/*
 * Declares protobuf-net message contracts for matchmaking, episodes, round reports and
 * entitlements; each top-level command also carries a Catapult Message attribute with a numeric id
 * and a dotted name. The classes hold only data. The serializer reads the ProtoMember tags, so tag
 * numbers decide the wire layout, not property names or their order. Changing a tag therefore
 * breaks compatibility with any peer using the old numbers. Nested DTOs marked DataFormat.Group
 * must be decoded as groups by the other side too. Every class stores fields it does not declare
 * in a private extension object, so they survive a read followed by a write.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006

namespace FallGuys.Player.Protocol.Client.Matchmaking
{

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4013, Name="player.matchmaking.Matchmake_C2S")]
    public partial class MatchmakeCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// DataFormat.Group writes the nested UgcLevel between start-group and end-group tags
        /// instead of behind a length prefix. A reader must expect the same format, or field 1 will
        /// not decode. A null level is left off the wire.
        /// </summary>
        [ProtoBuf.ProtoMember(1, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public FallGuys.Player.Protocol.Client.Episodes.UgcLevel TargetUgcLevel { get; set; }

        [ProtoBuf.ProtoMember(2)]
        [System.ComponentModel.DefaultValue(null)]
        public string EpisodeId { get; set; }

        [ProtoBuf.ProtoMember(3)]
        [System.ComponentModel.DefaultValue(null)]
        public string ShowId { get; set; }

        /// <summary>
        /// Being nullable, this stays null when the field is absent on read, so code reading it
        /// must handle null as well as true and false.
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        [System.ComponentModel.DefaultValue(false)]
        public bool? IsPrivateLobby { get; set; }

        [ProtoBuf.ProtoMember(5)]
        [System.ComponentModel.DefaultValue(null)]
        public string PlaylistId { get; set; }

        [ProtoBuf.ProtoMember(6)]
        [System.ComponentModel.DefaultValue(null)]
        public string Platform { get; set; }

        [ProtoBuf.ProtoMember(7)]
        [System.ComponentModel.DefaultValue(null)]
        public string ContentVersion { get; set; }

        /// <summary>
        /// protobuf-net writes doubles as 64-bit fixed-width values by default. Null omits the
        /// field, so a missing skill level stays distinct from 0.0.
        /// </summary>
        [ProtoBuf.ProtoMember(8)]
        [System.ComponentModel.DefaultValue(null)]
        public double? TargetPlayerSkillLevel { get; set; }

        [ProtoBuf.ProtoMember(9)]
        [System.ComponentModel.DefaultValue(null)]
        public double? PriorityWeighting { get; set; }

        /// <summary>
        /// Holds wire fields whose tags no member of this class declares. It stays null until the
        /// serializer asks for it with createIfMissing set to true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through
        /// IExtensible. Extensible.GetExtensionObject creates the store through the ref on demand;
        /// otherwise it returns the existing one, which can still be null when createIfMissing is
        /// false.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4004, Name="player.matchmaking.MatchmakeCancel_C2S")]
    public partial class MatchmakeCancelCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// Shares the show, lobby, playlist and priority fields with MatchmakeCommand but under
        /// different tags: ShowId is tag 1 here and tag 3 there. Raw bytes of one message therefore
        /// cannot be read as the other.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.ComponentModel.DefaultValue(null)]
        public string ShowId { get; set; }

        [ProtoBuf.ProtoMember(2)]
        [System.ComponentModel.DefaultValue(false)]
        public bool? IsPrivateLobby { get; set; }

        [ProtoBuf.ProtoMember(3)]
        [System.ComponentModel.DefaultValue(null)]
        public string PlaylistId { get; set; }

        [ProtoBuf.ProtoMember(4)]
        [System.ComponentModel.DefaultValue(null)]
        public double? PriorityWeighting { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}

namespace FallGuys.Player.Protocol.Client.Episodes
{

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4010, Name="player.episodes.ReadyForNewShow_C2S")]
    public partial class ReadyForNewShowCommand : ProtoBuf.IExtensible
    {
        /// <summary>
        /// With no declared members, this message has an empty body on the wire, and anything
        /// received lands in the extension store.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4016, Name="player.episodes.ProcessCompletedRound_C2S")]
    public partial class ProcessCompletedRoundCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// The default here is the empty string, unlike the null defaults in the matchmaking
        /// classes. An empty EpisodeId therefore counts as the default and is not written.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.ComponentModel.DefaultValue("")]
        public string EpisodeId { get; set; }

        /// <summary>
        /// Round 0 equals the default, so it is not written. A reader that gets no field 2 keeps
        /// the fresh int at 0, so round 0 and a missing index read back the same.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int RoundIndex { get; set; }

        /// <summary>
        /// Nullable members like this one separate absent from zero. Null is omitted, while a score
        /// of 0 has a value and is sent.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        [System.ComponentModel.DefaultValue(null)]
        public int? TeamScore { get; set; }

        [ProtoBuf.ProtoMember(4)]
        [System.ComponentModel.DefaultValue(null)]
        public int? Position { get; set; }

        /// <summary>
        /// False is the default and is not written, so only true appears on the wire.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        [System.ComponentModel.DefaultValue(false)]
        public bool Qualified { get; set; }

        [ProtoBuf.ProtoMember(6)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsFinalRound { get; set; }

        [ProtoBuf.ProtoMember(7)]
        [System.ComponentModel.DefaultValue("")]
        public string PlayerId { get; set; }

        [ProtoBuf.ProtoMember(8)]
        [System.ComponentModel.DefaultValue("")]
        public string ContentVersion { get; set; }

        /// <summary>
        /// Unlike the list member below, this dictionary has no initializer. It is null on a new
        /// instance, and callers must create it before adding entries. Each entry goes out as a
        /// key/value pair under tag 9.
        /// </summary>
        [ProtoBuf.ProtoMember(9)]
        [System.ComponentModel.DefaultValue(null)]
        public System.Collections.Generic.Dictionary<string, FallGuys.Player.Protocol.Client.Metrics.PlayerMetricUpdateDto> MetricUpdates { get; set; }

        [ProtoBuf.ProtoMember(10)]
        [System.ComponentModel.DefaultValue("")]
        public string LevelId { get; set; }

        [ProtoBuf.ProtoMember(11)]
        [System.ComponentModel.DefaultValue(null)]
        public int? Possession { get; set; }

        [ProtoBuf.ProtoMember(12)]
        [System.ComponentModel.DefaultValue(null)]
        public int? TeamPosition { get; set; }

        [ProtoBuf.ProtoMember(13)]
        [System.ComponentModel.DefaultValue(null)]
        public int? FinishedInPositionBracket { get; set; }

        [ProtoBuf.ProtoMember(14)]
        [System.ComponentModel.DefaultValue(false)]
        public bool WentIntoOvertime { get; set; }

        /// <summary>
        /// Zero is the default and is skipped on write, so a reader cannot tell a party size of 0
        /// from one never set.
        /// </summary>
        [ProtoBuf.ProtoMember(15)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int PartySize { get; set; }

        /// <summary>
        /// This nested message has no DataFormat.Group, so it is written length-prefixed, unlike
        /// UgcLevel and the metric collections in this same class.
        /// </summary>
        [ProtoBuf.ProtoMember(16)]
        [System.ComponentModel.DefaultValue(null)]
        public FallGuys.Player.Protocol.Client.Reputation.InfractionsSummaryDto InfractionsSummary { get; set; }

        [ProtoBuf.ProtoMember(17)]
        [System.ComponentModel.DefaultValue("")]
        public string ShowId { get; set; }

        /// <summary>
        /// Here IsPrivateLobby is a plain bool, unlike the nullable one on the matchmaking
        /// commands. An unset value reads as false rather than null.
        /// </summary>
        [ProtoBuf.ProtoMember(18)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsPrivateLobby { get; set; }

        [ProtoBuf.ProtoMember(19)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int NumberOfQualifiedPlayers { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [System.ComponentModel.DefaultValue(null)]
        public string TeamId { get; set; }

        [ProtoBuf.ProtoMember(21)]
        [System.ComponentModel.DefaultValue(null)]
        public int? SoloScore { get; set; }

        [ProtoBuf.ProtoMember(22)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsInSquad { get; set; }

        [ProtoBuf.ProtoMember(23)]
        [System.ComponentModel.DefaultValue(null)]
        public string PlayerActionState { get; set; }

        [ProtoBuf.ProtoMember(24)]
        [System.ComponentModel.DefaultValue(null)]
        public int? PlayerRespawnCount { get; set; }

        [ProtoBuf.ProtoMember(25)]
        [System.ComponentModel.DefaultValue(false)]
        public bool FellInSlime { get; set; }

        [ProtoBuf.ProtoMember(26)]
        [System.ComponentModel.DefaultValue(null)]
        public int? QualifyTime { get; set; }

        [ProtoBuf.ProtoMember(27)]
        [System.ComponentModel.DefaultValue(null)]
        public int? TeamGoalsScored { get; set; }

        [ProtoBuf.ProtoMember(28)]
        [System.ComponentModel.DefaultValue(null)]
        public int? HoopsDivedThrough { get; set; }

        [ProtoBuf.ProtoMember(29)]
        [System.ComponentModel.DefaultValue(null)]
        public int? TimeSurvived { get; set; }

        /// <summary>
        /// The backing list starts empty, so the getter returns null only if a caller assigns null
        /// through the setter. When deserializing, protobuf-net adds received items to the list it
        /// finds here.
        /// </summary>
        private System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> _MetricUpdateCollections = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection>();

        /// <summary>
        /// Each MetricUpdateCollection item is written as its own group under tag 30. A peer must
        /// decode the items as groups, not as length-prefixed messages.
        /// </summary>
        [ProtoBuf.ProtoMember(30, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Metrics.MetricUpdateCollection> MetricUpdateCollections
        {
            get
            {
                return this._MetricUpdateCollections;
            }
            set
            {
                this._MetricUpdateCollections = value;
            }
        }

        /// <summary>
        /// Written as a group, the same as TargetUgcLevel in MatchmakeCommand, so both messages
        /// encode UgcLevel the same way.
        /// </summary>
        [ProtoBuf.ProtoMember(31, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public FallGuys.Player.Protocol.Client.Episodes.UgcLevel UgcLevel { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4020, Name="player.episodes.ProcessCompletedEpisode_C2S")]
    public partial class ProcessCompletedEpisodeCommand : ProtoBuf.IExtensible
    {

        [ProtoBuf.ProtoMember(1)]
        [System.ComponentModel.DefaultValue("")]
        public string EpisodeId { get; set; }

        /// <summary>
        /// Position is a plain int here, so position 0 is not sent and reads back the same as a
        /// missing value. The nullable Position on ProcessCompletedRoundCommand does not have this
        /// problem.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int Position { get; set; }

        /// <summary>
        /// A long is written as a varint by default, so negative values take the full ten bytes.
        /// Null omits the field.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        [System.ComponentModel.DefaultValue(null)]
        public long? CompletedTimestamp { get; set; }

        [ProtoBuf.ProtoMember(4)]
        [System.ComponentModel.DefaultValue("")]
        public string ContentVersion { get; set; }

        [ProtoBuf.ProtoMember(5)]
        [System.ComponentModel.DefaultValue("")]
        public string PlayerId { get; set; }

        [ProtoBuf.ProtoMember(6)]
        [System.ComponentModel.DefaultValue("")]
        public string ShowId { get; set; }

        [ProtoBuf.ProtoMember(7)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int RoundCount { get; set; }

        /// <summary>
        /// Nullable here, with a null default. The round command uses a plain bool for the same
        /// name, so the two messages treat an unset lobby flag differently.
        /// </summary>
        [ProtoBuf.ProtoMember(8)]
        [System.ComponentModel.DefaultValue(null)]
        public bool? IsPrivateLobby { get; set; }

        [ProtoBuf.ProtoMember(9)]
        [System.ComponentModel.DefaultValue(null)]
        public int? StriveRank { get; set; }

        [ProtoBuf.ProtoMember(10)]
        [System.ComponentModel.DefaultValue(null)]
        public int? StriveScore { get; set; }

        [ProtoBuf.ProtoMember(11)]
        [System.ComponentModel.DefaultValue(null)]
        public bool? IsInSquad { get; set; }

        /// <summary>
        /// Starts as an empty list, like NewBadgesEarned below, so callers can add badge gains
        /// without creating the list first.
        /// </summary>
        private System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.BadgeGainDto> _BadgeGains = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.BadgeGainDto>();

        [ProtoBuf.ProtoMember(12, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.BadgeGainDto> BadgeGains
        {
            get
            {
                return this._BadgeGains;
            }
            set
            {
                this._BadgeGains = value;
            }
        }

        private System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.NewBadgeDto> _NewBadgesEarned = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.NewBadgeDto>();

        /// <summary>
        /// Each NewBadgeDto is written as a separate group under tag 13.
        /// </summary>
        [ProtoBuf.ProtoMember(13, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.NewBadgeDto> NewBadgesEarned
        {
            get
            {
                return this._NewBadgesEarned;
            }
            set
            {
                this._NewBadgesEarned = value;
            }
        }

        /// <summary>
        /// No member of this class uses tag 14. A field 14 received from a peer is kept in the
        /// extension object instead of being mapped to a property.
        /// </summary>
        [ProtoBuf.ProtoMember(15)]
        [System.ComponentModel.DefaultValue(null)]
        public long? EndTimestamp { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    public partial class RoundReportDto : ProtoBuf.IExtensible
    {

        /// <summary>
        /// IsRequired makes the serializer write this index even when it is 0. Unlike RoundIndex on
        /// ProcessCompletedRoundCommand, round 0 is therefore always present on the wire.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired=true)]
        public int RoundIndex { get; set; }

        [ProtoBuf.ProtoMember(2)]
        [System.ComponentModel.DefaultValue(null)]
        public string BadgeId { get; set; }

        /// <summary>
        /// A null LevelId is left off the wire, and the reader keeps null for it.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        [System.ComponentModel.DefaultValue(null)]
        public string LevelId { get; set; }

        /// <summary>
        /// Null means no bonus tier was reported, while tier index 0 is a real value and is sent.
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        [System.ComponentModel.DefaultValue(null)]
        public int? BonusTierIndex { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4017, Name="player.episodes.RoundReport_C2S")]
    public partial class RoundReportCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// The report is wrapped as a group under tag 1. If Report is null, the command carries no
        /// report at all, even though RoundIndex inside the DTO is required.
        /// </summary>
        [ProtoBuf.ProtoMember(1, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public FallGuys.Player.Protocol.Client.Episodes.RoundReportDto Report { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4018, Name="player.episodes.RoundReport_S2C")]
    public partial class RoundReportAckCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// False is the default and is skipped, so only a true LastReport reaches the wire. A
        /// receiver sees false whenever the field is absent.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.ComponentModel.DefaultValue(false)]
        public bool LastReport { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4021, Name="player.episodes.ProcessCompletedEpisode_S2C")]
    public partial class ProcessCompletedEpisodeAck : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Carries no declared fields, so its body is empty unless extension data was added.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4008, Name="player.episodes.JoinedEpisode_S2C")]
    public partial class JoinedEpisodeFromFriendsScreenCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// An empty EpisodeId is the default and is not written.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.ComponentModel.DefaultValue("")]
        public string EpisodeId { get; set; }

        /// <summary>
        /// Null by default, so the transaction id is sent only when one is set.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        [System.ComponentModel.DefaultValue(null)]
        public string TransactionId { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4012, Name="player.episodes.CancelMatchmaking_C2S")]
    public partial class CancelMatchmakingCommand : ProtoBuf.IExtensible
    {
        /// <summary>
        /// This empty command has its own message id, separate from MatchmakeCancelCommand, which
        /// carries show and lobby details.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4011, Name="player.episodes.MatchmakeResult_S2C")]
    public partial class MatchmakeResult : ProtoBuf.IExtensible
    {

        /// <summary>
        /// The result DTO is encoded as a group under tag 1. A null Result leaves the message body
        /// empty.
        /// </summary>
        [ProtoBuf.ProtoMember(1, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public FallGuys.Player.Protocol.Client.Matchmaking.MatchmakeResultDto Result { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=4009, Name="player.episodes.Matchmake_S2C")]
    public partial class MatchmakeLegacyResult : ProtoBuf.IExtensible
    {

        /// <summary>
        /// Uses a different result DTO type and a different message id from MatchmakeResult, but
        /// the same group encoding under tag 1.
        /// </summary>
        [ProtoBuf.ProtoMember(1, DataFormat=ProtoBuf.DataFormat.Group)]
        [System.ComponentModel.DefaultValue(null)]
        public FallGuys.Player.Protocol.Client.Matchmaking.MatchmakeResultLegacyDto Result { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}

namespace FallGuys.Player.Protocol.Client.Entitlements
{

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=3503, Name="player.entitlements.ItemArrived_S2C")]
    public partial class ItemArrivedCommand : ProtoBuf.IExtensible
    {
        /// <summary>
        /// No declared fields, so this message has an empty body apart from any extension data.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    [ProtoBuf.ProtoContract()]
    [Catapult.Protocol.Message(Id=3504, Name="player.entitlements.DestroyItem_C2S")]
    public partial class DestroyItemCommand : ProtoBuf.IExtensible
    {

        /// <summary>
        /// An empty Id is the default and is not written, so an empty id and a missing one look the
        /// same to the reader.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [System.ComponentModel.DefaultValue("")]
        public string Id { get; set; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
