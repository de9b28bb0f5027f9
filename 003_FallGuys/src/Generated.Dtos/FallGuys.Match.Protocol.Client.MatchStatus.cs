// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Match.Protocol.Client.MatchStatus
{
    [ProtoContract]
    public class GetMatchStatusQuery
    {
        [ProtoMember(1)]
        public string MatchId { get; set; }
    }

    /// <summary>
    /// Members take the values 0 to 3 in declaration order, and MatchStatusDto sends that number on
    /// the wire, so reordering or inserting members changes what peers read.
    /// </summary>
    public enum MatchStatus
    {
        GetMatchStatusQuery,
        MatchStatus,
        MatchStatusDto,
        Successful,
    }

    [ProtoContract]
    public class MatchStatusDto
    {
        /// <summary>
        /// The type is written fully qualified because the property shares its name with the enum.
        /// </summary>
        [ProtoMember(1)]
        public global::FallGuys.Match.Protocol.Client.MatchStatus.MatchStatus MatchStatus { get; set; }

        [ProtoMember(2)]
        public string IpAddress { get; set; }

        /// <summary>
        /// Nullable, so a missing port stays null instead of reading as 0.
        /// </summary>
        [ProtoMember(3)]
        public int? Port { get; set; }

        [ProtoMember(4)]
        public string GameServerToken { get; set; }

        [ProtoMember(5)]
        public int PlayerCount { get; set; }

        [ProtoMember(6)]
        public int BotCount { get; set; }
    }
}
