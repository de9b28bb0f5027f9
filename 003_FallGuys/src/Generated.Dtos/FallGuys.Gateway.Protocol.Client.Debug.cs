// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.Debug
{
    [ProtoContract]
    public class GenerateDebugStringCommand
    {
        [ProtoMember(1)]
        public int Size { get; set; }
    }

    [ProtoContract]
    public class GenerateDebugStringResponse
    {
        [ProtoMember(1)]
        public string Data { get; set; }
    }
}
