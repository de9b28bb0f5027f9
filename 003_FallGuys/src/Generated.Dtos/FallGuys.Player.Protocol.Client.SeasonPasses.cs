// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.SeasonPasses
{
    [ProtoContract]
    public class GetSeasonPassesQuery
    {
    }

    [ProtoContract]
    public class GrantDisabledSeasonPassesCommand
    {
    }

    [ProtoContract]
    public class SeasonPassesDto
    {
        [ProtoMember(1)]
        public HashSet<string> SeasonPassIds { get; set; }
    }
}
