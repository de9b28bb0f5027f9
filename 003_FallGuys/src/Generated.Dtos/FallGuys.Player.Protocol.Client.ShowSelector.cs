// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.ShowSelector
{
    /// <summary>
    /// Shows is lazily created, so an empty reply reads as an empty list.
    /// </summary>
    [ProtoContract]
    public class ActiveShowsDto
    {
        private List<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> _shows;
        [ProtoMember(1)]
        public List<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto> Shows { get => _shows ?? (_shows = new List<global::FallGuys.Player.Protocol.Client.ShowSelector.ShowDto>()); set => _shows = value; }
    }

    [ProtoContract]
    public class GetActiveShowsQuery
    {
    }

    /// <summary>
    /// OpensAt is required in the type, so it falls back to DateTime.MinValue when unset. ClosesAt
    /// is nullable and stays null when no closing time is given.
    /// </summary>
    [ProtoContract]
    public class ShowDto
    {
        [ProtoMember(1)]
        public string ShowId { get; set; }

        [ProtoMember(2)]
        public System.DateTime OpensAt { get; set; }

        [ProtoMember(3)]
        public System.DateTime? ClosesAt { get; set; }

        [ProtoMember(4)]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Both player counts are plain ints that read as 0 when unset.
        /// </summary>
        [ProtoMember(5)]
        public int MinPlayerCount { get; set; }

        [ProtoMember(6)]
        public int MaxPlayerCount { get; set; }
    }
}
