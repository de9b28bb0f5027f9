// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Wallet
{
    /// <summary>
    /// The numbers in the ProtoMember attributes, not the property names or their order, identify
    /// each field in the encoded bytes. Renaming a property leaves the encoding unchanged, but
    /// changing its number makes existing data land in a different field or be skipped.
    /// </summary>
    [ProtoContract]
    public class AdminPlayerWalletDto
    {
        [ProtoMember(1)]
        public int Kudos { get; set; }

        [ProtoMember(2)]
        public int Crowns { get; set; }

        [ProtoMember(3)]
        public int CrownShards { get; set; }

        [ProtoMember(4)]
        public int Gems { get; set; }

        [ProtoMember(5)]
        public bool IsWalletMigrationCompleted { get; set; }

        /// <summary>
        /// Unlike Platforms in PlatformPocketDto, this dictionary has no lazy default, so it stays
        /// null until it is assigned or entries are read into it.
        /// </summary>
        [ProtoMember(6)]
        public System.Collections.Generic.Dictionary<string,global::FallGuys.Player.Protocol.Client.Wallet.PlatformPocketDto> PlatformPockets { get; set; }

        [ProtoMember(7)]
        public bool IsCrownToKudosConversionCompleted { get; set; }
    }

    /// <summary>
    /// Has no members, so it encodes to an empty message and only its type tells it apart.
    /// </summary>
    [ProtoContract]
    public class GetWalletQuery
    {
    }

    [ProtoContract]
    public class PlatformPocketDto
    {
        [ProtoMember(1)]
        public string PlatformPocketId { get; set; }

        [ProtoMember(2)]
        public bool IsShared { get; set; }

        private System.Collections.Generic.List<string> _platforms;
        /// <summary>
        /// The getter creates an empty list on first read, so callers never get null, even after
        /// null was assigned. An empty list writes nothing for field 3, so it reads back the same
        /// as an absent one.
        /// </summary>
        [ProtoMember(3)]
        public System.Collections.Generic.List<string> Platforms { get => _platforms ?? (_platforms = new System.Collections.Generic.List<string>()); set => _platforms = value; }

        [ProtoMember(4)]
        public System.Collections.Generic.Dictionary<string,int> CurrencyAmounts { get; set; }
    }

    [ProtoContract]
    public class WalletDto
    {
        [ProtoMember(1)]
        public int Kudos { get; set; }

        [ProtoMember(2)]
        public int Crowns { get; set; }

        [ProtoMember(3)]
        public int CrownShards { get; set; }

        [ProtoMember(4)]
        public int GemsPurchased { get; set; }

        [ProtoMember(5)]
        public int GemsGranted { get; set; }

        [ProtoMember(6)]
        public Dictionary<string,int> CurrencyAmounts { get; set; }
    }
}
