// Written from the generated serializers that read and write these types (fields, numbers and types as they use them).
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace FallGuys.Player.Protocol.Client.Cosmetics
{
    [ProtoContract]
    public class ColourSchemeDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public System.DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public bool IsFavourite { get; set; }
    }

    [ProtoContract]
    public class ConfigureEmotesCommand
    {
        [ProtoMember(1)]
        public System.Collections.Generic.Dictionary<int,string> Slots { get; set; }

        [ProtoMember(2)]
        public string ScreenId { get; set; }
    }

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

        [ProtoMember(11)]
        public string ScreenId { get; set; }
    }

    [ProtoContract]
    public class CosmeticsCollectionDto
    {
        [ProtoMember(1)]
        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.LowerCostumePieceDto> LowerCostumePieces { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.ColourSchemeDto> ColourSchemes { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> Emotes { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> Faceplates { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.MonolithicCostumeDto> MonolithicCostumes { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto> Nameplates { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto> Nicknames { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PatternDto> Patterns { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto> Plinths { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.PunchlineDto> Punchlines { get; set; }

        public System.Collections.Generic.List<global::FallGuys.Player.Protocol.Client.Cosmetics.UpperCostumePieceDto> UpperCostumePieces { get; set; }
    }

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
        [ProtoMember(1)]
        public string PlayerId { get; set; }
    }

    [ProtoContract]
    public class ItemsLeftToGrantDto
    {
        [ProtoMember(1)]
        public int ItemsLeftToGrant { get; set; }

        [ProtoMember(2)]
        public List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsGranted { get; set; }
    }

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

        [ProtoMember(8)]
        public Dictionary<int,global::FallGuys.Player.Protocol.Client.Cosmetics.EmoteDto> Emotes { get; set; }

        [ProtoMember(9)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.NameplateDto Nameplate { get; set; }

        [ProtoMember(10)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.NicknameDto Nickname { get; set; }

        [ProtoMember(11)]
        public global::FallGuys.Player.Protocol.Client.Cosmetics.PlinthDto Plinth { get; set; }
    }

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

    [ProtoContract]
    public class NameplateDto : IOwnedCosmeticDto
    {
        [ProtoMember(1)]
        public global::Catapult.Modules.Items.Protocol.Dtos.ItemDto Item { get; set; }

        [ProtoMember(2)]
        public DateTime EarnedAt { get; set; }

        [ProtoMember(3)]
        public int TrackedValue { get; set; }

        [ProtoMember(4)]
        public bool IsFavourite { get; set; }
    }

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

    [ProtoContract]
    public class UpdateFavouriteCosmeticsCommand
    {
        [ProtoMember(1)]
        public HashSet<string> FavouriteCosmeticsAdded { get; set; }

        [ProtoMember(2)]
        public HashSet<string> FavouriteCosmeticsRemoved { get; set; }
    }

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
