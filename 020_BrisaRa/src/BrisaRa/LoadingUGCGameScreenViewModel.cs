/*
 * Specialises the loading game screen for user-created levels, taking a UGCLoadingGameScreenDto
 * that pairs a CMS Round with level info. SetData reads play-count options from SROptions.Current
 * and builds the share-code image table before storing the DTO and running the base
 * UpdateLoadingScreenData, whose Init steps are overridden here. Texts and tags come from the
 * level info, with non-null round values preferred for name and description, and the loading image
 * is picked from the first character of the level's share code. The play-count tag text is built
 * the same way in InitTags and GetPlayCountTagDataName.
 */
using Events;
using FG.Common;
using FG.Common.CMS;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Payload for SetData: the round plus its level info; the Init overrides check levelInfoDto
    /// before reading it.
    /// </summary>
    public class UGCLoadingGameScreenDto
    {
        public Round Round { get; set; }
        public LevelInfoDto levelInfoDto;
    }

    public class LoadingUGCGameScreenViewModel : LoadingGameScreenViewModel
    {
        private int _playCountOverride = 0;
        private UGCLoadingGameScreenDto _loadingGameScreenDto;

        public bool IsCuratedLevel { get; set; }

        private Dictionary<string, string> _loadingScreenNames;

        private const string LoadingImageName1 = "Splash_Loading_UGC_1_4_7";
        private const string LoadingImageName2 = "Splash_Loading_UGC_2_5_8";
        private const string LoadingImageName3 = "Splash_Loading_UGC_3_6_9";

        private const string MaxPlayerString = "level_loading_tag_max_players";
        private const string WaitingFopPlayersString = "waiting_for_players";

        /// <summary>
        /// Copied from SROptions.Current on each SetData: one forces the play-count tag to show,
        /// the other replaces the real play count with _playCountOverride.
        /// </summary>
        bool _enablePlayCountOverride;
        bool _forceShowPlayCount;

        public override void SetData(object data)
        {
            _forceShowPlayCount = SROptions.Current.ToggleNumberOfPlays;
            _enablePlayCountOverride = SROptions.Current.OverrideNumberOfPlays;
            _playCountOverride = SROptions.Current.NumberOfPlays;

            // Rebuilt on every SetData call. Digits 0, 1, 4 and 7 map to the first image, 2, 5 and
            // 8 to the second, and 3, 6 and 9 to the third.
            _loadingScreenNames = new Dictionary<string, string>
            {
                { "0", LoadingImageName1},
                { "1", LoadingImageName1},
                { "4", LoadingImageName1},
                { "7", LoadingImageName1},

                { "2", LoadingImageName2},
                { "5", LoadingImageName2},
                { "8", LoadingImageName2},

                { "3", LoadingImageName3},
                { "6", LoadingImageName3},
                { "9", LoadingImageName3},
            };

            // Checks for the DTO instead of a bare Round, then follows the base order: store,
            // close the popup, fill the data, broadcast.
            if (data is UGCLoadingGameScreenDto cmsData)
            {
                _loadingGameScreenDto = cmsData;
                _round = cmsData.Round;
                LeaveMatchPopupManager.Instance.CloseScreen();
                UpdateLoadingScreenData();

                Broadcaster.Instance.Broadcast(new OnShowLoadingGameScreenEvent());
            }
        }

        protected override void UpdateLoadingScreenData()
        {
            base.UpdateLoadingScreenData();
            // Set after the base Init steps have run; a templated round counts as not curated.
            IsCuratedLevel = _round.IsTemplatedRound == false;
        }

        public string GetAddressableLoadingImageName(string sharecode)
        {
            // Only the first character counts: share code "5ABC" looks up "5" and gets the second
            // image. Any other first character falls back to the first image with a log, and an
            // empty string throws IndexOutOfRangeException.
            string firstChar = sharecode[0].ToString();

            if (_loadingScreenNames.TryGetValue(firstChar, out var imageName))
            {
                return imageName;
            }

            GDbg.DebugLog("[LoadingUGCGameScreenViewModel] couldnt find image for the sharecode:" + sharecode + " using default");
            return LoadingImageName1;
        }

        protected override void InitTexts()
        {
            // Texts change only when both round and level info exist; round values win whenever
            // non-null, even if empty, and unlike the base class the name is not stripped of
            // markup.
            if (_loadingGameScreenDto?.Round != null && _loadingGameScreenDto?.levelInfoDto != null)
            {
                RoundDescriptionText = _loadingGameScreenDto.Round.GameRules.RoundDescription != null
                    ? _loadingGameScreenDto.Round.GameRules.RoundDescription
                    : _loadingGameScreenDto.levelInfoDto.Description;

                RoundNameText = _loadingGameScreenDto.Round.DisplayName != null
                    ? _loadingGameScreenDto.Round.DisplayName
                    : _loadingGameScreenDto.levelInfoDto.Title;
            }

            WaitingForPlayers = _localisedStrings.GetString(WaitingFopPlayersString);
        }

        protected override void InitTags()
        {
            // Tags are appended in a fixed order: max players, the race archetype string, play
            // count, then not-tested for incomplete levels; each CMS-string tag is skipped when
            // its key is absent.
            List<LevelTag> tags = new List<LevelTag>();

            if (_loadingGameScreenDto.levelInfoDto != null)
            {
                tags.Add(
                    new LevelTag(
                        _localisedStrings.GetString(MaxPlayerString, _loadingGameScreenDto.levelInfoDto.MaxPlayers.ToString()), "", "player_count"));

                if (CMSLoader.Instance.CMSData.LocalisedStrings.TryGetValue("archetype_race", out LocalisedString l))
                {
                    tags.Add(new LevelTag(l));
                }

                if (PlayerTargetSettings.UGCNumberOfPlaysEnabled || _forceShowPlayCount)
                {
                    string playCount = _enablePlayCountOverride ? FragglePlobbiesManager.Instance.GetPlayerCountString(_playCountOverride) : FragglePlobbiesManager.Instance.GetPlayerCountString(_loadingGameScreenDto.levelInfoDto.PlayCount);
                    tags.Add(new LevelTag(playCount));
                }

                if (!_loadingGameScreenDto.levelInfoDto.IsCompleted)
                {
                    if (CMSLoader.Instance.CMSData.LocalisedStrings.TryGetValue("wle_levelbrowser_nottested", out LocalisedString p))
                    {
                        tags.Add(new LevelTag(p));
                    }
                }
            }

            // Only archetype tags with an icon go into LoadingTagsIconData, built from the tag's
            // name directly rather than through ArchetypeTagToLoadingTag; with no archetype tags
            // the earlier icon array is kept.
            if (_round?.Archetype?.Tags != null)
            {
                List<LevelTag> roundTags = new List<LevelTag>();
                foreach (LevelArchetypeTag tag in _round.Archetype.Tags)
                {
                    //we only want the archetypetag data that includes the icon
                    if (!string.IsNullOrEmpty(tag.Icon))
                    {
                        roundTags.Add(new LevelTag(tag.Name, tag.Colour, tag.Icon));
                    }
                }

                LoadingTagsIconData = roundTags.ToArray();
            }

            LoadingTagsData = tags.ToArray();
            RaisePropertyChanged(nameof(LoadingTagsIconData));
            RaisePropertyChanged(nameof(LoadingTagsData));
        }

        protected override void InitImage()
        {
            IsLoading = true;

            // Without level info no sprite is requested, so IsLoading stays true and CurrentScreen
            // keeps its earlier value.
            if (_loadingGameScreenDto.levelInfoDto != null)
            {
                string addressReference = GetAddressableLoadingImageName(_loadingGameScreenDto.levelInfoDto.ShareCode);

                _loadingScreenAssets.GetLoadingScreenSpriteSafe(addressReference, this, sprite =>
                {
                    CurrentScreen = sprite;
                    IsLoading = false;
                }, _defaultScreen);
            }
        }

        public string GetPlayCountTagDataName()
        {
            // Same rule as the play-count tag in InitTags; returns null when the count is neither
            // enabled nor forced.
            if (PlayerTargetSettings.UGCNumberOfPlaysEnabled || _forceShowPlayCount)
            {
                string playCount = _enablePlayCountOverride ? FragglePlobbiesManager.Instance.GetPlayerCountString(_playCountOverride) : FragglePlobbiesManager.Instance.GetPlayerCountString(_loadingGameScreenDto.levelInfoDto.PlayCount);
                return playCount;
            }
            return null;
        }
    }
}
