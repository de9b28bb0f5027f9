// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies
{
    [ProtoContract]
    public class GetLegacyPsnTrophiesQuery
    {
        public string AuthCode { get; set; }

        /// <summary>
        /// PsnEnvironment is nullable, so an unset environment is null rather than 0; the type
        /// carries no list of allowed values.
        /// </summary>
        public System.Int32? PsnEnvironment { get; set; }
    }

    [ProtoContract]
    public class GetLegacyPsnTrophiesResponse
    {
        private System.Collections.Generic.List<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> _legacyPsnTrophies;
        /// <summary>
        /// LegacyPsnTrophies never returns null; an empty list is created on first read or after
        /// null is assigned.
        /// </summary>
        public System.Collections.Generic.List<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> LegacyPsnTrophies { get => _legacyPsnTrophies ?? (_legacyPsnTrophies = new System.Collections.Generic.List<global::FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>()); set => _legacyPsnTrophies = value; }
    }

    [ProtoContract]
    public class LegacyPsnTrophyDto
    {
        /// <summary>
        /// TrophyId and Earned are numbered 1 and 2. Earned is a plain bool, so a trophy built
        /// without setting it reads as not earned.
        /// </summary>
        [ProtoMember(1)]
        public System.Int32 TrophyId { get; set; }

        [ProtoMember(2)]
        public System.Boolean Earned { get; set; }

        public string TrophyName { get; set; }

        public string TrophyType { get; set; }
    }
}
