// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Playtime
{
    [ProtoContract]
    public class PlaytimeWarningDto
    {
        [ProtoMember(1)]
        public string MonitoringTierId { get; set; }
    }
}
