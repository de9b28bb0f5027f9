// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.PlayerDisconnected
{
    [ProtoContract]
    public class GameServerDisconnectNotification
    {
        [ProtoMember(1)]
        public string PlayerId { get; set; }

        [ProtoMember(2)]
        public int ErrorCode { get; set; }

        [ProtoMember(3)]
        public System.DateTime TimeStamp { get; set; }

        [ProtoMember(4)]
        public string EpisodeId { get; set; }
    }
}
