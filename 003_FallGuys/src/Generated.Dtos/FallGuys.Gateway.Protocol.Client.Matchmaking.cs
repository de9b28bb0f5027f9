// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.Matchmaking
{
    /// <summary>
    /// Has no members, so protobuf-net writes it as an empty payload; only its type tells the
    /// receiver anything.
    /// </summary>
    [ProtoContract]
    public class CancelMatchmakingCommand
    {
    }

    /// <summary>
    /// Carries a server endpoint, companion identities and QoS measurements. Each property's wire
    /// tag is its ProtoMember number, so renumbering or reusing a number breaks compatibility with
    /// the other side.
    /// </summary>
    [ProtoContract]
    public class CreateGameEntryTokenCommand
    {
        [ProtoMember(1)]
        public string ServerIp { get; set; }

        /// <summary>
        /// A non-nullable int, so the default 0 is omitted on write and a port of 0 reads back the
        /// same as an absent one.
        /// </summary>
        [ProtoMember(2)]
        public int ServerPort { get; set; }

        /// <summary>
        /// Backing field for the lazily created list; it stays null until the getter or setter
        /// first touches it.
        /// </summary>
        private List<string> _companionIdentities;
        /// <summary>
        /// The getter never returns null: it creates an empty list on first read, and protobuf-net
        /// appends incoming items through it. An empty list writes no bytes, so empty and absent
        /// cannot be told apart after a round trip.
        /// </summary>
        [ProtoMember(3)]
        public List<string> CompanionIdentities { get => _companionIdentities ?? (_companionIdentities = new List<string>()); set => _companionIdentities = value; }

        [ProtoMember(4)]
        public global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto QosResults { get; set; }
    }

    /// <summary>
    /// Reuses the CompanionIdentities and QosResults shapes from CreateGameEntryTokenCommand but at
    /// tags 1 and 2 instead of 3 and 4, because tag numbers are scoped to each type.
    /// </summary>
    [ProtoContract]
    public class JoinMatchmakingCommand
    {
        private List<string> _companionIdentities;
        [ProtoMember(1)]
        public List<string> CompanionIdentities { get => _companionIdentities ?? (_companionIdentities = new List<string>()); set => _companionIdentities = value; }

        [ProtoMember(2)]
        public global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto QosResults { get; set; }

        [ProtoMember(3)]
        public string EntryCode { get; set; }

        private List<string> _showIds;
        /// <summary>
        /// Same lazy, never-null pattern as CompanionIdentities; the order of items is kept on the
        /// wire.
        /// </summary>
        [ProtoMember(4)]
        public List<string> ShowIds { get => _showIds ?? (_showIds = new List<string>()); set => _showIds = value; }

        [ProtoMember(5)]
        public string RegionIdOverride { get; set; }

        /// <summary>
        /// A false value is the default and is not written, so a missing field reads as false.
        /// </summary>
        [ProtoMember(6)]
        public bool CrossPlayEnabled { get; set; }

        [ProtoMember(7)]
        public string Profile { get; set; }
    }

    /// <summary>
    /// Every member here is a reference type, so any of them may arrive as null when the sender
    /// leaves it out.
    /// </summary>
    [ProtoContract]
    public class MatchFoundResponse
    {
        [ProtoMember(1)]
        public string ServerAddress { get; set; }

        /// <summary>
        /// No lazy getter here: if no entries arrive, protobuf-net leaves the dictionary null, so
        /// readers must check for null before enumerating.
        /// </summary>
        [ProtoMember(2)]
        public System.Collections.Generic.Dictionary<string,string> CompanionEntryTokensByIdentity { get; set; }

        [ProtoMember(3)]
        public string ServerIp { get; set; }

        /// <summary>
        /// The port travels as text in this message, while CreateGameEntryTokenCommand sends it as
        /// an int.
        /// </summary>
        [ProtoMember(4)]
        public string ServerPort { get; set; }

        [ProtoMember(5)]
        public string PartyLeaderEntryToken { get; set; }
    }

    [ProtoContract]
    public class MatchmakingCancelled
    {
    }

    [ProtoContract]
    public class MatchmakingSessionDto
    {
        /// <summary>
        /// Nullable, so null writes nothing and any set value, even DateTime.MinValue, is written;
        /// EndsAt behaves the same way.
        /// </summary>
        [ProtoMember(1)]
        public DateTime? StartsAt { get; set; }

        [ProtoMember(2)]
        public DateTime? EndsAt { get; set; }
    }

    [ProtoContract]
    public class QosResultDto
    {
        [ProtoMember(1)]
        public string RegionId { get; set; }

        /// <summary>
        /// A float goes on the wire as a fixed 32-bit field. The uint on the next member is a
        /// varint and cannot carry a negative latency.
        /// </summary>
        [ProtoMember(2)]
        public float PacketLoss { get; set; }

        [ProtoMember(3)]
        public uint MillisecondLatency { get; set; }
    }

    /// <summary>
    /// Wraps the per-region results in one message so both matchmaking commands can nest them as a
    /// single field.
    /// </summary>
    [ProtoContract]
    public class QosResultsDto
    {
        private List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> _qoSResults;
        [ProtoMember(1)]
        public List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> QoSResults { get => _qoSResults ?? (_qoSResults = new List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>()); set => _qoSResults = value; }
    }
}
