// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Profile
{
    [ProtoContract]
    public class GetProfileQuery
    {
    }

    [ProtoContract]
    public class GetRandomNameQuery
    {
        /// <summary>
        /// PlayerNameLanguage has English as its only member, with value 0, so an unset Language
        /// reads as English.
        /// </summary>
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage Language { get; set; }
    }

    /// <summary>
    /// Stores a name as three segment indexes plus the language, next to a ready PlayerName string
    /// (field 5).
    /// </summary>
    [ProtoContract]
    public class PlayerNameDto
    {
        [ProtoMember(1)]
        public int FirstSegmentIndex { get; set; }

        [ProtoMember(2)]
        public int SecondSegmentIndex { get; set; }

        [ProtoMember(3)]
        public int ThirdSegmentIndex { get; set; }

        [ProtoMember(4)]
        public global::FallGuys.Player.Protocol.Client.Profile.PlayerNameLanguage Language { get; set; }

        [ProtoMember(5)]
        public string PlayerName { get; set; }
    }

    public enum PlayerNameLanguage
    {
        English,
    }

    [ProtoContract]
    public class ProfileDto
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// Tagged 3, and no member of this class uses field 2.
        /// </summary>
        [ProtoMember(3)]
        public string PlayerName { get; set; }

        private System.Collections.Generic.List<string> _tags;
        /// <summary>
        /// Lazily created, so a profile with no tags reads as an empty list.
        /// </summary>
        [ProtoMember(4)]
        public System.Collections.Generic.List<string> Tags { get => _tags ?? (_tags = new System.Collections.Generic.List<string>()); set => _tags = value; }

        /// <summary>
        /// A nested PlayerNameDto with no initializer; may be null.
        /// </summary>
        [ProtoMember(5)]
        public global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto InternalAccountName { get; set; }

        [ProtoMember(6)]
        public string ExternalAccountName { get; set; }

        [ProtoMember(7)]
        public bool IsBanned { get; set; }
    }

    /// <summary>
    /// Pairs a PlayerNameDto with a TokenisedName string.
    /// </summary>
    [ProtoContract]
    public class RandomNameDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto PlayerNameDto { get; set; }

        [ProtoMember(2)]
        public string TokenisedName { get; set; }
    }

    /// <summary>
    /// Carries only a token string, not the name segments themselves.
    /// </summary>
    [ProtoContract]
    public class UpdatePlayerNameCommand
    {
        [ProtoMember(1)]
        public string RandomNameToken { get; set; }
    }
}
