// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Reputation
{
    [ProtoContract]
    public class GetReputationQuery
    {
    }

    [ProtoContract]
    public class InfractionsSummaryDto
    {
        [ProtoMember(1)]
        public int Terminal { get; set; }

        [ProtoMember(2)]
        public int Major { get; set; }

        [ProtoMember(3)]
        public int Mid { get; set; }

        [ProtoMember(4)]
        public int Minor { get; set; }
    }

    [ProtoContract]
    public class ReputationScoreDto
    {
        [ProtoMember(1)]
        public int ReputationScore { get; set; }

        [ProtoMember(2)]
        public bool IsPlayerCheater { get; set; }
    }
}
