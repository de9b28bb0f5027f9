/*
 * Defines the shows CMS group and its size sub-collection, and builds runtime copies of a show for
 * user-made levels. Most properties wrap a private field marked SerializeField, so Unity
 * serializes the backing fields while the CMS keys sit on the properties. CreateInstanceForUGC
 * shallow-clones a template, overwrites identity, text, sizes and episode from a LevelInfoDto, and
 * stores the copy in CMSLoader.Instance.CMSData.Shows under its new Id. RemoveUGCInstance calls
 * the episode's own RemoveUGCInstance and deletes that entry.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class ShowsData : Dictionary<string, Show>{}

    [Serializable, CMSGroup("shows")]
    public class Show : CMSDataGroup {

        [SerializeField]
        private LocalisedString _showName;
        [SerializeField]
        private LocalisedString _showDescription;
        [SerializeField]
        private string _showImage;
        [SerializeField]
        private LocalisedString _contentLabel;
        [SerializeField]
        private ShowTag _creatorTag;
        [SerializeField]
        private ShowTag _showTag;
        [SerializeField]
        private CMSColour _showSelectorTileColour;

        [CMSField("show_name")]
        [CMSReference]
        public LocalisedString ShowName
        {
            get => _showName;
            private set => _showName = value;
        }

        [CMSField("show_description")]
        [CMSReference]
        public LocalisedString ShowDescription
        {
            get => _showDescription;
            private set => _showDescription = value;
        }

        [CMSField("show_image")]
        [CMSDefault(null)]
        public string ShowImage
        {
            get => _showImage;
            private set => _showImage = value;
        }

        [CMSField("content_label")]
        [CMSReference]
        [CMSDefault]
        public LocalisedString ContentLabel
        {
            get => _contentLabel;
            private set => _contentLabel = value;
        }

        [CMSField("creator_tag")]
        [CMSReference]
        [CMSDefault]
        public ShowTag CreatorTag
        {
            get => _creatorTag;
            private set => _creatorTag = value;
        }

        [CMSField("show_tag")]
        [CMSReference]
        [CMSDefault]
        public ShowTag ShowTag
        {
            get => _showTag;
            private set => _showTag = value;
        }

        [CMSField("show_selector_tile_colour")]
        [CMSReference]
        [CMSDefault]
        public CMSColour ShowSelectorTileColour
        {
            get => _showSelectorTileColour;
            private set => _showSelectorTileColour = value;
        }

        /// <summary>
        /// DisplayBeforeActive is an auto-property with no SerializeField backing field, so Unity
        /// serialization does not keep it.
        /// </summary>
        [CMSField("display_while_upcoming")]
        [CMSDefault(false)]
        public bool DisplayBeforeActive { get; private set; }
        
        [SerializeField]
        private DlcImagesSchema _showImageCMS;
        [CMSDefault(null)]
        [CMSReference]
        [CMSField("show_image_cms")]
        public DlcImagesSchema ShowImageCMS
        {
            get => _showImageCMS;
            private set => _showImageCMS = value;
        }

        

        [SerializeField]
        private bool _hideCountdown;
        [CMSDefault(false)]
        [CMSField("hide_countdown")]
        public bool HideCountdown {
            get => _hideCountdown;
            private set => _hideCountdown = value;
        }

        [SerializeField]
        private int _minPartySize;
        /// <summary>
        /// Neither party size declares a default, and CreateInstanceForUGC overwrites only
        /// MaxPartySize, so a UGC copy keeps the template's MinPartySize.
        /// </summary>
        [CMSField("min_party_size")] public int MinPartySize {
            get => _minPartySize;
            private set => _minPartySize = value;
        }

        [SerializeField]
        private int _maxPartySize;
        [CMSField("max_party_size")] public int MaxPartySize {
            get => _maxPartySize;
            private set => _maxPartySize = value;
        }

        [SerializeField]
        private SizeSwitch _size;
        [CMSField("size")]
        [CMSDefault(null)]
        public SizeSwitch Size {
            get => _size;
            private set => _size = value;
        }
        
        [SerializeField]
        private SizeSwitch _privateLobbySize;
        [CMSField("private_lobby_size")]
        [CMSDefault(null)]
        public SizeSwitch PrivateLobbySize {
            get => _privateLobbySize;
            private set => _privateLobbySize = value;
        }

        /// <summary>
        /// _defaultEpisode, _opensAt and _closesAt lack SerializeField, so Unity serialization
        /// skips them. Their properties also have public setters, unlike the rest.
        /// </summary>
        private Episode _defaultEpisode;
        [CMSField("default_episode")]
        [CMSReference]
        public Episode DefaultEpisode
        {
            get => _defaultEpisode;
            set => _defaultEpisode = value;
        }

        [SerializeField]
        private SettingsEpisodeRewards _episodeRewards;
        [CMSField("episode_reward_settings_id")]
        [CMSReference]
        public SettingsEpisodeRewards EpisodeRewards {
            get => _episodeRewards;
            private set => _episodeRewards = value;
        }

        private DateTime _opensAt;
        [CMSField("opens_at")] 
        public DateTime OpensAt
        {
            get => _opensAt;
            set
            {
                _opensAt = value;
            }
        }
        
        [SerializeField] 
        private ThemeableOverrideSchema _themeableOverride;
        
        [CMSDefault(null)]
        [CMSField("themeable_override")]
        [CMSReference]
        public ThemeableOverrideSchema ThemeableOverride
        {
            get => _themeableOverride;
            private set => _themeableOverride = value;
        }

        private DateTime _closesAt;
        [CMSField("closes_at")] 
        public DateTime ClosesAt
        {
            get => _closesAt;
            set
            {
                _closesAt = value;
            }
        }
        
        [SerializeField]
        private ShowTypeSwitch _showType;
        [CMSField("show_type")]
        [CMSDefault(null)]
        public ShowTypeSwitch ShowType {
            get => _showType;
            private set => _showType = value;
        }

        /// <summary>
        /// ShowType defaults to null, so the null check makes a show without show_type count as
        /// non-squad instead of throwing.
        /// </summary>
        public bool IsSquadShow => ShowType != null && ShowType.Type == ShowTypeSwitch.ShowType.Squad;
        /// <summary>
        /// Non-squad shows, including those with no show_type, report 0; for squad shows,
        /// ShowTypeSwitch's SquadSize is cast to uint.
        /// </summary>
        public uint SquadSize => (uint)(IsSquadShow ? ShowType.SquadSize : 0);

        public static Show CreateInstanceForUGC(LevelInfoDto levelInfoDto, Show template, UGCTemplateManager.ShowType showType, bool hideCountdown = true)
        {
            // first thing we do is clone the template, and piece everything required to make this level, playable
            var newShow = (Show)template.MemberwiseClone();
            // The Id keys the Shows dictionary further down, and the indexer assignment there
            // replaces any entry already stored under the same Id.
            newShow.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);
            newShow.ShowName = LocalisedString.CreateInstanceForUGC(levelInfoDto.Title);
            newShow.ShowDescription = LocalisedString.CreateInstanceForUGC(levelInfoDto.Description);
            newShow.MaxPartySize = levelInfoDto.MaxPlayers;
            newShow.ShowImage = LevelInfoDto.ShowImageCMS(levelInfoDto);
            // By default UGC copies hide the countdown, whatever the template says.
            newShow.HideCountdown = hideCountdown;
            int minPlayers;
            // Both min-player values come from the private lobbies settings of the entry keyed
            // singleton, and the show type only picks which one applies.
            var fraggleLobbiesSettings = CMSLoader.Instance.CMSData.FraggleSettingsData["singleton"].PrivateLobbiesSettings;
            switch (showType)
            {
                // Validation shows take the preview minimum, and every other ShowType falls into
                // the default branch.
                case UGCTemplateManager.ShowType.Validation:
                    minPlayers = fraggleLobbiesSettings.MinPlayersPreviewOverridden;
                    break;
                default:
                    minPlayers = fraggleLobbiesSettings.MinPlayersOverridden;
                    break;
            }
            // Size and PrivateLobbySize get two separate objects with equal bounds. For example,
            // minPlayers 2 and a level with MaxPlayers 16 give 2 to 16 for both.
            newShow.Size = SizeSwitch.CreateInstanceForUGC(minPlayers, levelInfoDto.MaxPlayers);
            newShow.PrivateLobbySize = SizeSwitch
                .CreateInstanceForUGC(minPlayers, levelInfoDto.MaxPlayers);
            // Builds from the template's DefaultEpisode, which right after the clone is the same
            // object the copy still references.
            newShow.DefaultEpisode = Episode.CreateInstanceForUGC(levelInfoDto, template.DefaultEpisode);
            // Registration comes last, so the show appears in Shows only once every field above
            // has been assigned.
            CMSLoader.Instance.CMSData.Shows[newShow.Id] = newShow;
            return newShow;
        }

        public void RemoveUGCInstance()
        {
            // A null DefaultEpisode throws NullReferenceException here, before the show is removed
            // from Shows.
            DefaultEpisode.RemoveUGCInstance();
            CMSLoader.Instance.CMSData.Shows.Remove(Id);
        }
        
    }

    [Serializable]
    public class SizeSwitch : CMSDataCollection
    {
        public enum ESizeSubType
        {
            Default,
            Override,
            Party, Numeric, ExplicitMax
        }

        [SerializeField]
        private ESizeSubType _sizeSubType;
        [CMSField("type")]
        public ESizeSubType SizeSubType
        {
            get => _sizeSubType;
            private set => _sizeSubType = value;
        }

        [SerializeField]
        private int _minPlayers;
        [CMSField("min_players")]
        [CMSDefault]
        public int MinPlayers
        {
            get => _minPlayers;
            private set => _minPlayers = value;
        }
        
        [SerializeField]
        private int _maxPlayers;
        [CMSDefault]
        [CMSField("max_players")]
        public int MaxPlayers
        {
            get => _maxPlayers;
            private set => _maxPlayers = value;
        }
        
        /// <summary>
        /// Sets only the two bounds and stores them as given without checking their order.
        /// SizeSubType keeps the enum's zero value, Default.
        /// </summary>
        public static SizeSwitch CreateInstanceForUGC(int minPlayers, int maxPlayers)
        {
            var size = new SizeSwitch
            {
                MinPlayers = minPlayers,
                MaxPlayers = maxPlayers,
            };
            return size;
        }
    }
}
