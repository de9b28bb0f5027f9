// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Match.Protocol.Client.UpdateMatch
{
    [ProtoContract]
    public class MatchUpdateDto
    {
        [ProtoMember(1)]
        public string MatchId { get; set; }

        private System.Collections.Generic.List<global::FallGuys.Match.Protocol.Client.Matches.PartyDto> _parties;
        [ProtoMember(2)]
        public System.Collections.Generic.List<global::FallGuys.Match.Protocol.Client.Matches.PartyDto> Parties { get => _parties ?? (_parties = new System.Collections.Generic.List<global::FallGuys.Match.Protocol.Client.Matches.PartyDto>()); set => _parties = value; }
    }
}
