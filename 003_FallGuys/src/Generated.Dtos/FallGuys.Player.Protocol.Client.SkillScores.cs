// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.SkillScores
{
    [ProtoContract]
    public class DebugOverrideSkillScoreCommand
    {
        [ProtoMember(1)]
        public int? ScoreOverride { get; set; }

        [ProtoMember(2)]
        public int? EpisodesCompletedOverride { get; set; }
    }
}
