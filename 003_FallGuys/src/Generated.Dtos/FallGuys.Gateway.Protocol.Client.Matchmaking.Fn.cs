// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Gateway.Protocol.Client.Matchmaking.Fn
{
    /// <summary>
    /// Status is free text rather than an enum, so nothing in this type limits its values.
    /// Timestamp is a plain DateTime.
    /// </summary>
    [ProtoContract]
    public class EventDto
    {
        [ProtoMember(1)]
        public string Name { get; set; }

        [ProtoMember(2)]
        public DateTime Timestamp { get; set; }

        [ProtoMember(3)]
        public string Status { get; set; }
    }

    [ProtoContract]
    public class GetPlayerMatchmakingTokenQuery
    {
        private List<string> _showIds;
        /// <summary>
        /// Because ShowIds, OtherPartyMemberIds and OtherPartyMembers all have lazy getters, none
        /// of them returns null. A query with no other party members sends empty lists.
        /// </summary>
        [ProtoMember(1)]
        public List<string> ShowIds { get => _showIds ?? (_showIds = new List<string>()); set => _showIds = value; }

        [ProtoMember(2)]
        public string PoolId { get; set; }

        private List<string> _otherPartyMemberIds;
        /// <summary>
        /// Party members appear twice, as plain ids in field 3 and as PartyMemberDto entries in
        /// field 8. The type does not keep the two lists in step, so each is filled on its own.
        /// </summary>
        [ProtoMember(3)]
        public List<string> OtherPartyMemberIds { get => _otherPartyMemberIds ?? (_otherPartyMemberIds = new List<string>()); set => _otherPartyMemberIds = value; }

        [ProtoMember(4)]
        public bool CrossplayEnabled { get; set; }

        /// <summary>
        /// No member uses number 5, so RegionId at 6 follows CrossplayEnabled at 4.
        /// </summary>
        [ProtoMember(6)]
        public string RegionId { get; set; }

        [ProtoMember(7)]
        public string ProfileId { get; set; }

        private List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> _otherPartyMembers;
        [ProtoMember(8)]
        public List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> OtherPartyMembers { get => _otherPartyMembers ?? (_otherPartyMembers = new List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto>()); set => _otherPartyMembers = value; }
    }

    /// <summary>
    /// Unknown is 0, so a command whose MatchmakingResult is never set reports Unknown, not
    /// Success.
    /// </summary>
    public enum MatchmakingResult
    {
        Unknown,
        Success,
        Fail,
        Abort,
    }

    [ProtoContract]
    public class PartyMemberDto
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }

        [ProtoMember(2)]
        public string PlatformId { get; set; }
    }

    [ProtoContract]
    public class PlayerMatchmakingTokenDto
    {
        [ProtoMember(1)]
        public string Payload { get; set; }

        [ProtoMember(2)]
        public string Signature { get; set; }

        [ProtoMember(3)]
        public string ConnectionString { get; set; }

        [ProtoMember(4)]
        public string MetaDataToken { get; set; }
    }

    [ProtoContract]
    public class ReportMatchmakingExperienceCommand
    {
        [ProtoMember(1)]
        public string MetaDataToken { get; set; }

        [ProtoMember(2)]
        public TimeSpan TimeToMatch { get; set; }

        [ProtoMember(3)]
        public global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult MatchmakingResult { get; set; }

        /// <summary>
        /// TimeToSession and SessionStartResult are nullable and can be null, while TimeToMatch and
        /// MatchmakingResult always hold a value.
        /// </summary>
        [ProtoMember(4)]
        public TimeSpan? TimeToSession { get; set; }

        [ProtoMember(5)]
        public global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.SessionStartResult? SessionStartResult { get; set; }

        private List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> _events;
        [ProtoMember(6)]
        public List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> Events { get => _events ?? (_events = new List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>()); set => _events = value; }
    }

    /// <summary>
    /// Here Success is 0, unlike MatchmakingResult, where 0 is Unknown. Because the property that
    /// uses this enum is nullable, a missing result is marked by null rather than by 0.
    /// </summary>
    public enum SessionStartResult
    {
        Success,
        Fail,
        Abort,
    }
}
