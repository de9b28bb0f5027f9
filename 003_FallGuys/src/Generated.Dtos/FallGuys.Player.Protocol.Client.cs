// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client
{
    [ProtoContract]
    public class InitializePlayerStateCommand
    {
    }

    [ProtoContract]
    public class PlayerTagDto
    {
        [ProtoMember(1)]
        public string Value { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }
    }
}
