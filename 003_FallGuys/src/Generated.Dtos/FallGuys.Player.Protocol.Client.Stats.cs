// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Stats
{
    [ProtoContract]
    public class GetPlayersStatsQuery
    {
    }

    [ProtoContract]
    public class PlayerStatDto
    {
        [ProtoMember(1)]
        public string ContentId { get; set; }

        [ProtoMember(3)]
        public DateTime? TrackedFrom { get; set; }

        [ProtoMember(2)]
        public int? Value { get; set; }
    }

    [ProtoContract]
    public class PlayerStatsDto
    {
        private List<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatDto> _stats;
        public List<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatDto> Stats { get => _stats ?? (_stats = new List<global::FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>()); set => _stats = value; }
    }
}
