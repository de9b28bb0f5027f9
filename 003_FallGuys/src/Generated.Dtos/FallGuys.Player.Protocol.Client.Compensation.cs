// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Compensation
{
    [ProtoContract]
    public class AdminPlayerCompensationDto
    {
        public List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> ContentHistory { get; set; }
    }

    [ProtoContract]
    public class PlayerContentHistoryDto
    {
        [ProtoMember(1)]
        public System.DateTime Timestamp { get; set; }

        public List<global::FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> Metadata { get; set; }
    }

    [ProtoContract]
    public class PlayerContentMetadataDto
    {
        [ProtoMember(1)]
        public string Category { get; set; }

        [ProtoMember(2)]
        public Dictionary<string,string> Value { get; set; }
    }
}
