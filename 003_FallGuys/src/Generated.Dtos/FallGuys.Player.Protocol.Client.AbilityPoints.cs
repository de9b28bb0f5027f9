// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.AbilityPoints
{
    [ProtoContract]
    public class DebugOverridePointsHistoryCommand
    {
        [ProtoMember(1)]
        public int NewPointsHistoryCount { get; set; }
    }
}
