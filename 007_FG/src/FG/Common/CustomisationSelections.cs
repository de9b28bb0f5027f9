/*
 * Holds one player's cosmetic choices as thirteen option slots and converts them between forms:
 * string or uint ids resolved through the CustomisationManager singleton, a LoadoutDto, a random
 * pick from a config, and a fixed-order network stream. Serialise writes each slot as the CRC32 of
 * its ItemId, and Deserialise reads the same thirteen values back in the same order and resolves
 * them again, so the two methods must change together. IsEquipped, the two equality helpers and
 * CopyTo compare or copy the option references directly. UnloadCachedSprites frees the sprites the
 * options cache.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class CustomisationSelections
    {
        /// <summary>
        /// Each slot holds at most one option. The parameterless constructor leaves every slot
        /// null, and the uint constructor always clears the victory slot and the four emote slots.
        /// </summary>
        public ColourOption ColourOption;
        public SkinPatternOption PatternOption;
        public CostumeOption CostumeTopOption;
        public CostumeOption CostumeBottomOption;
        public CostumeOption CostumeFullOption;
        public FaceplateOption FaceplateOption;
        public VictoryOption VictoryPoseOption;
        public NicknameOption NicknameOption;
        public NameplateOption NameplateOption;
        public EmotesOption EmoteTopOption;
        public EmotesOption EmoteRightOption;
        public EmotesOption EmoteBottomOption;
        public EmotesOption EmoteLeftOption;

        /// <summary>
        /// Leaves all thirteen slots null; FromLoadoutDto returns this shape for a null DTO.
        /// </summary>
        public CustomisationSelections()
        {
        }
        /// <summary>
        /// Every parameter defaults to null, so callers name only the slots they want filled. For
        /// example, new CustomisationSelections(colour: c) gives a colour and twelve empty slots.
        /// </summary>
        public CustomisationSelections(ColourOption colour = null, SkinPatternOption pattern = null, CostumeOption topCostume = null,
            CostumeOption bottomCostume = null, CostumeOption fullCostume = null, FaceplateOption faceplate = null, VictoryOption victory = null,
            NicknameOption nickname = null, NameplateOption nameplate = null, EmotesOption emoteTop = null, EmotesOption emoteRight = null,
            EmotesOption emoteBottom = null, EmotesOption emoteLeft = null)
        {
            ColourOption = colour;
            PatternOption = pattern;
            CostumeTopOption = topCostume;
            CostumeBottomOption = bottomCostume;
            CostumeFullOption = fullCostume;
            FaceplateOption = faceplate;
            VictoryPoseOption = victory;
            NicknameOption = nickname;
            NameplateOption = nameplate;
            EmoteTopOption = emoteTop;
            EmoteRightOption = emoteRight;
            EmoteBottomOption = emoteBottom;
            EmoteLeftOption = emoteLeft;
        }

        /// <summary>
        /// Provide the id's of each item so they can be set. - This may need to reference specific assets when adding new content.
        /// </summary>
        public CustomisationSelections(string colourId, string patternId, string topCostumeId = "", string bottomCostumeId = "",
            string fullCostumeId = "", string faceplateId = "", string victoryId = "", string nicknameId = "", string nameplateId = "",
            string emoteTopId = "", string emoteRightId = "", string emoteBottomId = "", string emoteLeftId = "", int teamId = -1)
        {

            // Only the colour lookup receives teamId, and the default of -1 is passed through
            // unchanged. Each id string goes to the manager as given, including the empty-string
            // defaults and the null ids that FromLoadoutDto passes for absent DTO fields.
            ColourOption =  Singleton<CustomisationManager>.Instance.GetColourOptionWithId(colourId, teamId);
            PatternOption = Singleton<CustomisationManager>.Instance.GetSkinPatternOptionWithId(patternId);
            CostumeTopOption = Singleton<CustomisationManager>.Instance.GetUpperCostumeWithId(topCostumeId);
            CostumeBottomOption = Singleton<CustomisationManager>.Instance.GetLowerCostumeWithId(bottomCostumeId);
            CostumeFullOption = Singleton<CustomisationManager>.Instance.GetFullCostumeWithId(fullCostumeId);
            FaceplateOption = Singleton<CustomisationManager>.Instance.GetFaceplateOptionWithId(faceplateId);
            NicknameOption = Singleton<CustomisationManager>.Instance.GetNicknameOptionWithId(nicknameId);
            NameplateOption = Singleton<CustomisationManager>.Instance.GetNameplateOptionWithId(nameplateId);
            VictoryPoseOption = Singleton<CustomisationManager>.Instance.GetVictoryOptionWithId(victoryId);
            EmoteTopOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionWithId(emoteTopId);
            EmoteRightOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionWithId(emoteRightId);
            EmoteBottomOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionWithId(emoteBottomId);
            EmoteLeftOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionWithId(emoteLeftId);
        }

        /// <summary>
        /// Provide the id's of each item so they can be set.
        /// So we know we are setting an in-game item this version doesnt set the emote values.
        /// </summary>
        public CustomisationSelections(uint colourId, uint patternId, uint topCostumeId, uint bottomCostumeId, uint fullCostumeId, uint faceplateId,
            uint nicknameId, uint nameplateId, int teamId = -1)
        {
            // Takes the same kind of uint ids that Deserialise reads. As in the string overload,
            // only the colour lookup sees teamId.
            ColourOption = Singleton<CustomisationManager>.Instance.GetColourOptionWithId(colourId, teamId: teamId);
            PatternOption = Singleton<CustomisationManager>.Instance.GetSkinPatternOptionWithId(patternId);
            CostumeTopOption = Singleton<CustomisationManager>.Instance.GetUpperCostumeWithId(topCostumeId);
            CostumeBottomOption = Singleton<CustomisationManager>.Instance.GetLowerCostumeWithId(bottomCostumeId);
            CostumeFullOption = Singleton<CustomisationManager>.Instance.GetFullCostumeWithId(fullCostumeId);
            FaceplateOption = Singleton<CustomisationManager>.Instance.GetFaceplateOptionWithId(faceplateId);
            NicknameOption = Singleton<CustomisationManager>.Instance.GetNicknameOptionWithId(nicknameId);
            NameplateOption = Singleton<CustomisationManager>.Instance.GetNameplateOptionWithId(nameplateId);
            // Unlike Deserialise, which resolves all thirteen slots, this constructor leaves the
            // victory slot and the four emote slots empty whatever ids exist elsewhere.
            VictoryPoseOption = null;
            EmoteTopOption = null;
            EmoteRightOption = null;
            EmoteBottomOption = null;
            EmoteLeftOption = null;
        }

        /// <summary>
        /// Reports whether the given item currently sits in one of this selection's slots; a null
        /// item gives false.
        /// </summary>
        public bool IsEquipped(IItemDefinition item)
        {
            if(item == null)
            {
                return false;
            }

            // The runtime type of the item selects the slot family, and the comparison uses ==. An
            // item whose type matches none of the cases falls through to false.
            switch (item)
            {
                case ColourOption colour:
                    return ColourOption == colour;
                case SkinPatternOption skinPattern:
                    return PatternOption == skinPattern;
                case CostumeOption costume:
                    // A costume matches if it is in any of the three costume slots. For example, a
                    // costume held only in CostumeFullOption returns true even when the top and
                    // bottom slots hold other costumes.
                    return CostumeTopOption == costume || CostumeBottomOption == costume || CostumeFullOption == costume;
                case FaceplateOption faceplate:
                    return FaceplateOption == faceplate;
                case VictoryOption victory:
                    return VictoryPoseOption == victory;
                case NicknameOption nickname:
                    return NicknameOption == nickname;
                case NameplateOption nameplate:
                    return NameplateOption == nameplate;
                case EmotesOption emote:
                    // An emote matches if it is in any of the four directions, so the same emote
                    // equipped twice still gives a single true.
                    return EmoteLeftOption == emote || EmoteRightOption == emote || EmoteTopOption == emote || EmoteBottomOption == emote;
            }

            return false;
        }

        public bool IsAnyCostumeEquipped()
        {
            // Compares the costume slots with the player's default loadout, read from the CMS
            // PlayerInitialLoadout entry keyed "singleton". Without that entry the method reports
            // false. It expects all three costume slots, and the three default costumes, to be
            // set, because each FullItemId is read directly.
            if (CMSLoader.Instance.CMSData.PlayerInitialLoadout.TryGetValue("singleton", out PlayerInitialLoadoutSchema playerLoadout))
            {
                bool topIsPlayerDefault = CostumeTopOption.FullItemId == playerLoadout.UpperCostume.FullItemId;
                bool bottomIsPlayerDefault = CostumeBottomOption.FullItemId == playerLoadout.LowerCostume.FullItemId;
                bool fullIsPlayerDefault = CostumeFullOption.FullItemId == playerLoadout.MonolithicCostume.FullItemId;

                // The result is true when the top or the bottom differs from the default, or when
                // the full costume does. With a default top and bottom and a non-default full
                // costume: !(true && true) || !false = true. With all three at their defaults:
                // false || false = false.
                return !(topIsPlayerDefault && bottomIsPlayerDefault) || !fullIsPlayerDefault;
            }
            else
            {
                return false;
            }
           
        }

        /// <summary>
        /// Shallow copy: assigns each of the thirteen slot references into an existing instance, so
        /// both instances then point at the same option objects.
        /// </summary>
        public void CopyTo(CustomisationSelections copy)
        {
            copy.ColourOption = ColourOption;
            copy.PatternOption = PatternOption;
            copy.CostumeTopOption = CostumeTopOption;
            copy.CostumeBottomOption = CostumeBottomOption;
            copy.CostumeFullOption = CostumeFullOption;
            copy.FaceplateOption = FaceplateOption;
            copy.VictoryPoseOption = VictoryPoseOption;
            copy.NicknameOption = NicknameOption;
            copy.NameplateOption = NameplateOption;
            copy.EmoteTopOption = EmoteTopOption;
            copy.EmoteRightOption = EmoteRightOption;
            copy.EmoteBottomOption = EmoteBottomOption;
            copy.EmoteLeftOption = EmoteLeftOption;
        }

        //Serialise appearance data to the writer to send across the network.
        public void Serialise(NetworkWriter writer)
        {
            // Each slot becomes one uint, the CRC32 of its ItemId, or 0 when the slot tests false;
            // an empty victory slot, for example, writes 0. The thirteen writes must stay in the
            // order in which Deserialise reads them.
            writer.Write(ColourOption ? Crc32.Calc(ColourOption?.ItemId) : 0);
            writer.Write(PatternOption ? Crc32.Calc(PatternOption?.ItemId) : 0);
            writer.Write(CostumeTopOption ? Crc32.Calc(CostumeTopOption?.ItemId) : 0);
            writer.Write(CostumeBottomOption ? Crc32.Calc(CostumeBottomOption?.ItemId) : 0);
            writer.Write(CostumeFullOption ? Crc32.Calc(CostumeFullOption?.ItemId) : 0);
            writer.Write(FaceplateOption ? Crc32.Calc(FaceplateOption?.ItemId) : 0);
            writer.Write(VictoryPoseOption ? Crc32.Calc(VictoryPoseOption?.ItemId) : 0);
            // Nickname and nameplate are tested with != null instead of the implicit truth test
            // used for the other slots; both still write 0 when empty.
            writer.Write(NicknameOption != null? Crc32.Calc(NicknameOption?.ItemId) : 0);
            writer.Write(NameplateOption != null ? Crc32.Calc(NameplateOption?.ItemId) : 0);
            writer.Write(EmoteTopOption ? Crc32.Calc(EmoteTopOption?.ItemId) : 0);
            writer.Write(EmoteRightOption ? Crc32.Calc(EmoteRightOption?.ItemId) : 0);
            writer.Write(EmoteBottomOption ? Crc32.Calc(EmoteBottomOption?.ItemId) : 0);
            writer.Write(EmoteLeftOption ? Crc32.Calc(EmoteLeftOption?.ItemId) : 0);
        }

        //Deserialise received data reconstruct the appearance selection
        public void Deserialise(NetworkReader reader, int teamId)
        {
            // Reads the thirteen values in exactly the order Serialise wrote them: colour,
            // pattern, top, bottom, full, faceplate, victory, nickname, nameplate, then the emotes
            // top, right, bottom and left. Reordering either side would put ids into the wrong
            // slots.
            uint colourId = reader.ReadUInt32();
            uint patternId = reader.ReadUInt32();
            uint costumeTopId = reader.ReadUInt32();
            uint costumeBottomId = reader.ReadUInt32();
            uint costumeFullId = reader.ReadUInt32();
            uint faceplateId = reader.ReadUInt32();
            uint victoryId = reader.ReadUInt32();
            uint nicknameId = reader.ReadUInt32();
            uint nameplateId = reader.ReadUInt32();
            uint emoteTopId = reader.ReadUInt32();
            uint emoteRightId = reader.ReadUInt32();
            uint emoteBottomId = reader.ReadUInt32();
            uint emoteLeftId = reader.ReadUInt32();

            // All values are read from the stream before any slot is replaced. Each value is then
            // resolved through the manager, and teamId again reaches only the colour lookup.
            ColourOption = Singleton<CustomisationManager>.Instance.GetColourOptionWithId(colourId, teamId: teamId);
            PatternOption = Singleton<CustomisationManager>.Instance.GetSkinPatternOptionWithId(patternId);
            CostumeTopOption = Singleton<CustomisationManager>.Instance.GetUpperCostumeWithId(costumeTopId);
            CostumeBottomOption = Singleton<CustomisationManager>.Instance.GetLowerCostumeWithId(costumeBottomId);
            CostumeFullOption = Singleton<CustomisationManager>.Instance.GetFullCostumeWithId(costumeFullId);
            FaceplateOption = Singleton<CustomisationManager>.Instance.GetFaceplateOptionWithId(faceplateId);
            VictoryPoseOption = Singleton<CustomisationManager>.Instance.GetVictoryOptionWithId(victoryId);
            NicknameOption = Singleton<CustomisationManager>.Instance.GetNicknameOptionWithId(nicknameId);
            NameplateOption = Singleton<CustomisationManager>.Instance.GetNameplateOptionWithId(nameplateId);
            EmoteTopOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionsWithId(emoteTopId);
            EmoteRightOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionsWithId(emoteRightId);
            EmoteBottomOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionsWithId(emoteBottomId);
            EmoteLeftOption = Singleton<CustomisationManager>.Instance.GetEmoteOptionsWithId(emoteLeftId);
        }

        /// <summary>
        /// Compares the nine appearance slots with == and ignores the four emote slots, which
        /// EmoteSelectionEquals covers. Between them, the two methods cover all thirteen slots.
        /// </summary>
        public bool LoadoutSelectionEquals(CustomisationSelections other)
        {
            if (other == null)
            {
                return this == null;
            }
            return  other.ColourOption == ColourOption &&
                    other.PatternOption == PatternOption &&
                    other.CostumeTopOption == CostumeTopOption &&
                    other.CostumeBottomOption == CostumeBottomOption &&
                    other.CostumeFullOption == CostumeFullOption &&
                    other.FaceplateOption == FaceplateOption &&
                    other.VictoryPoseOption == VictoryPoseOption &&
                    other.NicknameOption == NicknameOption &&
                    other.NameplateOption == NameplateOption;
        }

        /// <summary>
        /// Compares the four emote directions slot by slot, so the same emotes in swapped positions
        /// are not equal.
        /// </summary>
        public bool EmoteSelectionEquals(CustomisationSelections other)
        {
            if (other == null)
            {
                return this == null;
            }
            return other.EmoteTopOption == EmoteTopOption &&
                other.EmoteRightOption == EmoteRightOption &&
                other.EmoteBottomOption == EmoteBottomOption &&
                other.EmoteLeftOption == EmoteLeftOption;
        }

        public static CustomisationSelections FromLoadoutDto(LoadoutDto dto, int teamId)
        {
            // A null DTO yields an empty selection with every slot null.
            if(dto == null)
            {
                return new CustomisationSelections();
            }

            // Each absent DTO field yields a null id, which replaces that parameter's empty-string
            // default in the string constructor. Punchline fills the victory slot.
            string colorId = dto.ColourScheme?.Item.ContentId;
            string patternId = dto.Pattern?.Item.ContentId;
            string upperId = dto.Upper?.Item.ContentId;
            string lowerId = dto.Lower?.Item.ContentId;
            string fullCostumeId = dto.MonolithicCostume?.Item.ContentId;
            string faceplateId = dto.Faceplate?.Item.ContentId;
            string victoryId = dto.Punchline?.Item.ContentId;
            string nicknameId = dto.Nickname?.Item.ContentId;
            string nameplateId = dto.Nameplate?.Item.ContentId;
            
            // Emote values are not used in Game, but set for DTO round trip consistency
            string emoteTopId = TryGetEmoteIdFromDto(dto, 0);
            // Keys 0 to 3 of the DTO's emote map fill the top, right, bottom and left slots, in
            // that order.
            string emoteRightId = TryGetEmoteIdFromDto(dto, 1);
            string emoteBottomId = TryGetEmoteIdFromDto(dto, 2);
            string emoteLeftId = TryGetEmoteIdFromDto(dto, 3);

            return new CustomisationSelections(colorId,
                                                patternId,
                                                upperId,
                                                lowerId,
                                                fullCostumeId,
                                                faceplateId,
                                                victoryId,
                                                nicknameId,
                                                nameplateId,
                                                emoteTopId,
                                                emoteRightId,
                                                emoteBottomId,
                                                emoteLeftId,
                                                teamId);
        }

        public static CustomisationSelections CreateRandom(ICustomizationConfig customizationConfig)
        {
            // Each slot is drawn independently with UtilityList.Choice from the config's lists.
            // The four emotes are separate draws from one list, so the same emote can land in
            // several directions.
            ColourOption colour = UtilityList.Choice(customizationConfig.ColourOptions);
            SkinPatternOption pattern = UtilityList.Choice(customizationConfig.PatternOptions);
            CostumeOption topCostume = UtilityList.Choice(customizationConfig.TopCostumes);
            CostumeOption bottomCostume = UtilityList.Choice(customizationConfig.BottomCostumes);
            FaceplateOption faceplate = UtilityList.Choice(customizationConfig.FaceplateOptions);
            NameplateOption nameplate = UtilityList.Choice(customizationConfig.NameplateOptions);
            VictoryOption victory = UtilityList.Choice(customizationConfig.VictoryOptions);
            EmotesOption emote1 = UtilityList.Choice(customizationConfig.EmoteOptions);
            EmotesOption emote2 = UtilityList.Choice(customizationConfig.EmoteOptions);
            EmotesOption emote3 = UtilityList.Choice(customizationConfig.EmoteOptions);
            EmotesOption emote4 = UtilityList.Choice(customizationConfig.EmoteOptions);
            // Nicknames are drawn as id strings and looked up in the NicknamesSO dictionary, and
            // the Id of the entry found is what the constructor receives.
            string nicknameId = UtilityList.Choice(customizationConfig.NicknameOptions);
            Nickname nickname = customizationConfig.NicknamesSO.Nicknames[nicknameId];

            // The full-costume slot gets string.Empty and teamId keeps its default of -1, so a
            // random selection is built from separate top and bottom costumes.
            return new CustomisationSelections(colour.ItemId, pattern.ItemId, topCostume.ItemId, bottomCostume.ItemId,
                string.Empty, faceplate.ItemId, victory.ItemId, nickname.Id, nameplate.ItemId,
                emote1.ItemId, emote2.ItemId, emote3.ItemId, emote4.ItemId);
        }

        /// <summary>
        /// Returns "" instead of null when there is no emote at the index. If Emotes is null, ?.
        /// skips TryGetValue and emote stays null, which also gives "".
        /// </summary>
        private static string TryGetEmoteIdFromDto(LoadoutDto loadoutDto, int index)
        {
            EmoteDto emote = null;
            loadoutDto.Emotes?.TryGetValue(index, out emote);
            return emote != null ? emote.Item.ContentId : "";
        }

        /// <summary>
        /// Unload cached sprites only
        /// </summary>
        public void UnloadCachedSprites()
        {
            // A slot the player wears nothing in is null.
            GDbg.DebugLog("[CustomisationSelections.UnloadCachedSprites]");
            ColourOption?.UnloadCachedSprite();
            PatternOption?.UnloadCachedSprite();
            CostumeTopOption?.UnloadCachedSprite();
            CostumeBottomOption?.UnloadCachedSprite();
            CostumeFullOption?.UnloadCachedSprite();
            FaceplateOption?.UnloadCachedSprite();
            VictoryPoseOption?.UnloadCachedSprite();
            NameplateOption?.UnloadCachedSprite();
            EmoteTopOption?.UnloadCachedSprite();
            EmoteRightOption?.UnloadCachedSprite();
            EmoteBottomOption?.UnloadCachedSprite();
            EmoteLeftOption?.UnloadCachedSprite();
            //NicknameOption does not load sprites so is excluded here.
        }

        public override string ToString()
        {
            // Nickname and nameplate are shown by ItemId and the other slots by object name. A
            // null slot adds nothing after its label, because concatenating null adds an empty
            // string.
            return " Customisations: ColourName=" + ColourOption?.name +
                " PatternName="+PatternOption?.name+ 
                " CostumeTopName="+CostumeTopOption?.name +
                " CostumeBottomName="+CostumeBottomOption?.name +
                " CostumeFullName="+CostumeFullOption?.name+
                " FaceplateName="+FaceplateOption?.name +
                " VictoryPoseName="+VictoryPoseOption?.name +
                " NicknameName="+NicknameOption?.ItemId +
                " NameplateName="+NameplateOption?.ItemId +
                " EmoteNames="+EmoteTopOption?.name +"/"+ EmoteRightOption?.name +"/"+EmoteBottomOption?.name +"/"+EmoteLeftOption?.name;
        }
    }
}
