// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Cosmetics
{
    /// <summary>
    /// Uses the owned-cosmetic layout shared by every IOwnedCosmeticDto type in this file except
    /// NameplateDto: Item at 1, EarnedAt at 2, IsFavourite at 3.
    /// </summary>
    [ProtoContract]
    public class ColourSchemeDto : IOwnedCosmeticDto
    {
        /// <summary>
        /// A nested message from the Catapult items protocol; null is not written and arrives as
        /// null.
        /// </summary>
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so a missing field reads as DateTime.MinValue rather than null.
        /// </summary>
        [ProtoMember(2)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    [ProtoContract]
    public class ConfigureEmotesCommand
    {
        /// <summary>
        /// Keys are ints and values are strings. The map is null after a read when no entries
        /// arrive, and a null map writes nothing.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<int,string> Slots { get; set; }

        [ProtoMember(2)]
        public string ScreenId { get; set; }
    }

    /// <summary>
    /// Each slot is an id string; a null id writes nothing and arrives as null. Tags 1 to 7 match
    /// the equivalent slots in LoadoutDto, but from 8 on they diverge: NameplateId is 8 here, while
    /// Nameplate is 9 there because LoadoutDto puts Emotes at 8.
    /// </summary>
    [ProtoContract]
    public class ConfigureLoadoutCommand
    {
        [ProtoMember(1)]
        public string UpperPieceId { get; set; }

        [ProtoMember(2)]
        public string LowerPieceId { get; set; }

        [ProtoMember(3)]
        public string FaceplateId { get; set; }

        [ProtoMember(4)]
        public string ColourSchemeId { get; set; }

        [ProtoMember(5)]
        public string PatternId { get; set; }

        [ProtoMember(6)]
        public string PunchlineId { get; set; }

        [ProtoMember(7)]
        public string MonolithicCostumeId { get; set; }

        [ProtoMember(8)]
        public string NameplateId { get; set; }

        [ProtoMember(9)]
        public string NicknameId { get; set; }

        [ProtoMember(10)]
        public string PlinthId { get; set; }

        /// <summary>
        /// ScreenId is tag 11 here but tag 2 in ConfigureEmotesCommand.
        /// </summary>
        [ProtoMember(11)]
        public string ScreenId { get; set; }
    }

    /// <summary>
    /// Only LowerCostumePieces carries a ProtoMember attribute. The other ten lists are not part of
    /// the contract, so a serialized collection holds only lower pieces, and on the receiving side
    /// the rest come back as empty lists through their lazy getters.
    /// </summary>
    [ProtoContract]
    public class CosmeticsCollectionDto
    {
        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> _lowerCostumePieces;
        /// <summary>
        /// Tag 1 is the only serialized field of this type; the list is never null after a read.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> LowerCostumePieces { get => _lowerCostumePieces ?? (_lowerCostumePieces = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto>()); set => _lowerCostumePieces = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> _colourSchemes;
        /// <summary>
        /// Has no ProtoMember attribute, so it is neither written nor read; the getter returns an
        /// empty list until something fills it in memory.
        /// </summary>
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> ColourSchemes { get => _colourSchemes ?? (_colourSchemes = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto>()); set => _colourSchemes = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> _emotes;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> Emotes { get => _emotes ?? (_emotes = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto>()); set => _emotes = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> _faceplates;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> Faceplates { get => _faceplates ?? (_faceplates = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>()); set => _faceplates = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> _monolithicCostumes;
        /// <summary>
        /// In memory only, like ColourSchemes; reading the property never yields null.
        /// </summary>
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> MonolithicCostumes { get => _monolithicCostumes ?? (_monolithicCostumes = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto>()); set => _monolithicCostumes = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> _nameplates;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> Nameplates { get => _nameplates ?? (_nameplates = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto>()); set => _nameplates = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> _nicknames;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> Nicknames { get => _nicknames ?? (_nicknames = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto>()); set => _nicknames = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> _patterns;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> Patterns { get => _patterns ?? (_patterns = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto>()); set => _patterns = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> _plinths;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> Plinths { get => _plinths ?? (_plinths = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto>()); set => _plinths = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> _punchlines;
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> Punchlines { get => _punchlines ?? (_punchlines = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto>()); set => _punchlines = value; }

        private System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> _upperCostumePieces;
        /// <summary>
        /// In memory only, like the other unattributed lists here; a deserialized instance always
        /// has this list empty.
        /// </summary>
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> UpperCostumePieces { get => _upperCostumePieces ?? (_upperCostumePieces = new System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto>()); set => _upperCostumePieces = value; }
    }

    /// <summary>
    /// Same three-field layout as ColourSchemeDto. LoadoutDto holds these in an int-keyed map
    /// rather than in a single slot.
    /// </summary>
    [ProtoContract]
    public class EmoteDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout: Item at 1, EarnedAt at 2, IsFavourite at 3.
    /// </summary>
    [ProtoContract]
    public class FaceplateDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Has no members, so it writes no bytes; GetLoadoutQuery is the same.
    /// </summary>
    [ProtoContract]
    public class GetCosmeticsCollectionQuery
    {
    }

    [ProtoContract]
    public class GetLoadoutQuery
    {
    }

    [ProtoContract]
    public class GrantAllCosmeticsToPlayerCommand
    {
        /// <summary>
        /// A null PlayerId writes nothing and arrives as null.
        /// </summary>
        [ProtoMember(1)]
        public string PlayerId { get; set; }
    }

    [ProtoContract]
    public class ItemsLeftToGrantDto
    {
        /// <summary>
        /// A plain int: a remaining count of 0 is omitted and reads back as 0.
        /// </summary>
        [ProtoMember(1)]
        public int ItemsLeftToGrant { get; set; }

        private List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> _itemsGranted;
        /// <summary>
        /// Lazily created and never null; an empty list is not written.
        /// </summary>
        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsGranted { get => _itemsGranted ?? (_itemsGranted = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>()); set => _itemsGranted = value; }
    }

    /// <summary>
    /// Each slot is a nested owned-cosmetic message. An empty slot is null, writes nothing and
    /// arrives as null.
    /// </summary>
    [ProtoContract]
    public class LoadoutDto
    {
        [ProtoMember(1)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto Upper { get; set; }

        [ProtoMember(2)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto Lower { get; set; }

        [ProtoMember(3)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto Faceplate { get; set; }

        [ProtoMember(4)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto ColourScheme { get; set; }

        [ProtoMember(5)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto Pattern { get; set; }

        [ProtoMember(6)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto Punchline { get; set; }

        [ProtoMember(7)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto MonolithicCostume { get; set; }

        /// <summary>
        /// Emotes keyed by int. Without a lazy getter, the map is null when no emote entries
        /// arrive.
        /// </summary>
        [ProtoMember(8)]
        public Dictionary<int,global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> Emotes { get; set; }

        [ProtoMember(9)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto Nameplate { get; set; }

        [ProtoMember(10)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto Nickname { get; set; }

        [ProtoMember(11)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto Plinth { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout as ColourSchemeDto.
    /// </summary>
    [ProtoContract]
    public class LowerCostumePieceDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout: Item at 1, EarnedAt at 2, IsFavourite at 3.
    /// </summary>
    [ProtoContract]
    public class MonolithicCostumeDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Breaks the shared layout: TrackedValue takes tag 3, so IsFavourite moves to 4. Any code that
    /// maps owned cosmetics by tag number has to treat this type separately.
    /// </summary>
    [ProtoContract]
    public class NameplateDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        /// <summary>
        /// A plain int, so 0 is omitted and reads back as 0.
        /// </summary>
        [ProtoMember(3)]
        public int TrackedValue { get; set; }

        /// <summary>
        /// Tag 4 on this type only; the other owned cosmetics carry IsFavourite at 3.
        /// </summary>
        [ProtoMember(4)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout as ColourSchemeDto.
    /// </summary>
    [ProtoContract]
    public class NicknameDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout as ColourSchemeDto.
    /// </summary>
    [ProtoContract]
    public class PatternDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout as ColourSchemeDto.
    /// </summary>
    [ProtoContract]
    public class PlinthDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout as ColourSchemeDto.
    /// </summary>
    [ProtoContract]
    public class PunchlineDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Both members are sets, so duplicate ids collapse as they are added during a read, and each
    /// set is null when no entries arrive. Nothing in the type stops an id appearing in both sets.
    /// </summary>
    [ProtoContract]
    public class UpdateFavouriteCosmeticsCommand
    {
        [ProtoMember(1)]
        public HashSet<string> FavouriteCosmeticsAdded { get; set; }

        [ProtoMember(2)]
        public HashSet<string> FavouriteCosmeticsRemoved { get; set; }
    }

    /// <summary>
    /// Same owned-cosmetic layout as ColourSchemeDto.
    /// </summary>
    [ProtoContract]
    public class UpperCostumePieceDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }
}
