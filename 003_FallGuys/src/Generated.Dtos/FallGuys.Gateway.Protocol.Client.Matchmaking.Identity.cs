// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.Matchmaking.Identity
{
    [ProtoContract]
    public class GetMatchmakingIdentityQuery
    {
    }

    [ProtoContract]
    public class MatchmakingIdentityTokenDto
    {
        [ProtoMember(1)]
        public string Value { get; set; }
    }
}
