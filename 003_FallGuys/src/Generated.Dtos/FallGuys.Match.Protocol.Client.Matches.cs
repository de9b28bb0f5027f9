// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Match.Protocol.Client.Matches
{
    /// <summary>
    /// All four members are nullable: null omits the field while 0 is written, so the receiver can
    /// tell an unset index from index 0.
    /// </summary>
    [ProtoContract]
    public class InternalAccountNameDto
    {
        [ProtoMember(1)]
        public int? FirstSegmentIndex { get; set; }

        [ProtoMember(2)]
        public int? SecondSegmentIndex { get; set; }

        [ProtoMember(3)]
        public int? ThirdSegmentIndex { get; set; }

        [ProtoMember(4)]
        public int? Language { get; set; }
    }

    /// <summary>
    /// No property uses tag 6. Because this type is not IExtensible, protobuf-net discards any
    /// field 6 it reads instead of keeping it.
    /// </summary>
    [ProtoContract]
    public class MatchDto
    {
        [ProtoMember(1)]
        public string BucketId { get; set; }

        [ProtoMember(2)]
        public string SubRegionId { get; set; }

        /// <summary>
        /// Nullable, unlike NumBots: a missing score reads as null, while a missing NumBots reads
        /// as 0 because a 0 is never written.
        /// </summary>
        [ProtoMember(3)]
        public int? MedianAbilityScore { get; set; }

        private List<global::FallGuys.Match.Protocol.Client.Matches.PartyDto> _parties;
        /// <summary>
        /// Nesting runs MatchDto → PartyDto → PlayerDto; like the other lazy lists, this never
        /// returns null and an empty list is not written.
        /// </summary>
        [ProtoMember(4)]
        public List<global::FallGuys.Match.Protocol.Client.Matches.PartyDto> Parties { get => _parties ?? (_parties = new List<global::FallGuys.Match.Protocol.Client.Matches.PartyDto>()); set => _parties = value; }

        [ProtoMember(5)]
        public int NumBots { get; set; }

        [ProtoMember(7)]
        public string FortniteMatchId { get; set; }
    }

    [ProtoContract]
    public class PartyDto
    {
        /// <summary>
        /// Nullable, so a party without a group id is distinct from group 0.
        /// </summary>
        [ProtoMember(1)]
        public int? GroupId { get; set; }

        private List<global::FallGuys.Match.Protocol.Client.Matches.PlayerDto> _players;
        /// <summary>
        /// Never null after a read; players keep their wire order within the party.
        /// </summary>
        [ProtoMember(2)]
        public List<global::FallGuys.Match.Protocol.Client.Matches.PlayerDto> Players { get => _players ?? (_players = new List<global::FallGuys.Match.Protocol.Client.Matches.PlayerDto>()); set => _players = value; }
    }

    [ProtoContract]
    public class PlayerDto
    {
        [ProtoMember(1)]
        public string AccountId { get; set; }

        [ProtoMember(2)]
        public string PlatformId { get; set; }

        [ProtoMember(3)]
        public string PlatformAccountId { get; set; }

        [ProtoMember(4)]
        public string PlatformAccountName { get; set; }

        /// <summary>
        /// A non-nullable int, so 0 is omitted on write and reads back as 0.
        /// </summary>
        [ProtoMember(5)]
        public int ContentTargetingIndex { get; set; }

        /// <summary>
        /// A nested message; null writes nothing, so an absent name arrives as null rather than as
        /// an empty object.
        /// </summary>
        [ProtoMember(6)]
        public global::FallGuys.Match.Protocol.Client.Matches.InternalAccountNameDto InternalAccountName { get; set; }

        [ProtoMember(7)]
        public int? SkillScore { get; set; }

        /// <summary>
        /// The property shares its name with its type; both serialize as nested message field 8,
        /// and null is omitted.
        /// </summary>
        [ProtoMember(8)]
        public global::FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto PlayerOptionsDto { get; set; }
    }

    /// <summary>
    /// All members are nullable ints, so each one can be left unset independently of the others,
    /// and 0 remains a distinct, transmitted value.
    /// </summary>
    [ProtoContract]
    public class PlayerOptionsDto
    {
        [ProtoMember(1)]
        public int? WinBuff { get; set; }

        [ProtoMember(2)]
        public int? FirstGameOfTheDayDebuff { get; set; }

        [ProtoMember(3)]
        public int? LossStreakDebuff { get; set; }

        [ProtoMember(4)]
        public int? InactivityDebuff { get; set; }
    }
}
