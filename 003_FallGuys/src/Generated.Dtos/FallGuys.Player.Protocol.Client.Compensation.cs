// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Compensation
{
    /// <summary>
    /// ContentHistory carries no ProtoMember attribute, so protobuf-net neither writes nor reads
    /// it. A serialized instance is empty, and the list exists only in memory; its getter still
    /// never returns null.
    /// </summary>
    [ProtoContract]
    public class AdminPlayerCompensationDto
    {
        private List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> _contentHistory;
        public List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> ContentHistory { get => _contentHistory ?? (_contentHistory = new List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>()); set => _contentHistory = value; }
    }

    [ProtoContract]
    public class PlayerContentHistoryDto
    {
        /// <summary>
        /// The only member of this type on the wire. It is non-nullable, so a missing field reads
        /// as DateTime.MinValue.
        /// </summary>
        [ProtoMember(1)]
        public System.DateTime Timestamp { get; set; }

        private List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> _metadata;
        /// <summary>
        /// Has no ProtoMember attribute, so it stays in memory only; after a read it is an empty
        /// list, not null.
        /// </summary>
        public List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> Metadata { get => _metadata ?? (_metadata = new List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>()); set => _metadata = value; }
    }

    [ProtoContract]
    public class PlayerContentMetadataDto
    {
        [ProtoMember(1)]
        public string Category { get; set; }

        /// <summary>
        /// Maps string keys to string values. If no entries arrive, the dictionary stays null.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<string,string> Value { get; set; }
    }
}
