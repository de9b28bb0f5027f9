/*
 * Fills a loading-screen view model from a CMS Round so bound UI can show the round name,
 * description, image, tags and bonus medals. SetData takes the Round, closes the leave-match
 * popup, runs UpdateLoadingScreenData, then broadcasts OnShowLoadingGameScreenEvent.
 * UpdateLoadingScreenData calls InitTexts, InitImage, InitTags and InitMedals in that order, and
 * each of them writes bindable properties that raise change notifications. The image arrives
 * through a callback that sets CurrentScreen and clears IsLoading, and OnDestroy releases that
 * sprite by name. Subclasses override the Init steps and UpdateLoadingScreenData to feed the same
 * properties from other data.
 */
using Events;
using FG.Common;
using FG.Common.CMS;
using static FG.Common.CMS.RoundBonus;
using FG.Common.Loadables;
using Rennelor.Tools.ParsingUtils;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using BrisaRa.UI.Core;

using UnityEngine;

namespace BrisaRa
{
    public class LoadingGameScreenViewModel : ScreenViewModel
    {
        [DefaultToFirstInstance(typeof(LoadingScreenAssetsSO)),SerializeField]
        protected LoadingScreenAssetsSO _loadingScreenAssets;

        [SerializeField]
        protected Sprite _defaultScreen;

        [DefaultToFirstInstance(typeof(LocalisedStrings)),SerializeField]
        protected LocalisedStrings _localisedStrings;

        /// <summary>
        /// Sprite from the loading-screen asset lookup; OnDestroy releases it through
        /// AddressableAssetManager by its name.
        /// </summary>
        private Sprite _currentScreen = null;

        public Sprite CurrentScreen
        {
            get => _currentScreen;

            set
            {
                _currentScreen = value;
                RaisePropertyChanged(nameof(CurrentScreen));
            }
        }

        /// <summary>
        /// Round being shown; set in SetData and read by every Init step, which all assume it is
        /// non-null.
        /// </summary>
        protected Round _round;

        private bool _isLoading = false;

        /// <summary>
        /// Computed with no setter, so UpdateLoadingScreenData raises its change notification by
        /// hand once _round is set.
        /// </summary>
        public bool IsFinalRound => _round != null && _round.GameRules.IsFinalRound;

        private string _waitingForPlayers;

        public string WaitingForPlayers
        {
            get => _waitingForPlayers;

            set
            {
                _waitingForPlayers = value;
                RaisePropertyChanged(nameof(WaitingForPlayers));
            }
        }

        private string _roundNameText;

        public string RoundNameText
        {
            get => _roundNameText;

            set
            {
                _roundNameText = value;
                RaisePropertyChanged(nameof(RoundNameText));
            }
        }

        private string _roundDescriptionText;

        public string RoundDescriptionText
        {
            get => _roundDescriptionText;

            set
            {
                _roundDescriptionText = value;
                RaisePropertyChanged(nameof(RoundDescriptionText));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;

            set
            {
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }
        /// <summary>
        /// Tier list picked from the round bonus by InitMedals; each entry becomes one
        /// MedalContainerData tagged with the round's badge name.
        /// </summary>
        private CommonBonusData[] _bonusMedals;
        public MedalContainerData[] MedalContainerDatas { get; private set; }
        public LevelTag[] LoadingTagsIconData { get; protected set; }
        public LevelTag[] LoadingTagsData { get; protected set; }

        /// <summary>
        /// Only a Round payload updates the screen; any other data goes to the base class alone.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is Round cmsData)
            {
                _round = cmsData;
                LeaveMatchPopupManager.Instance.CloseScreen();
                UpdateLoadingScreenData();

                Broadcaster.Instance.Broadcast(new OnShowLoadingGameScreenEvent());
            }
        }

        protected override void OnDestroy()
        {
            // Release is skipped when no manager instance exists; CurrentScreen is cleared
            // afterwards so the same sprite is not released twice.
            if (CurrentScreen != null && AddressableAssetManager.HasInstance)
            {
                AddressableAssetManager.Instance.Release(CurrentScreen.name);
                CurrentScreen = null;
            }

            base.OnDestroy();
        }
        
        public override void OnGainFocus()
        {
            base.OnGainFocus();
            QuitAnywhere.HideQuitButton();
        }
        
        protected virtual void UpdateLoadingScreenData()
        {
            // Guards the Init steps, which all dereference _round; without a round nothing changes
            // and a warning is logged.
            if (_round == null)
            {
                Debug.LogWarning("Round not set yet");
                return;
            }

            InitTexts();
            InitImage();
            InitTags();
            InitMedals();
            RaisePropertyChanged(nameof(IsFinalRound));
        }

        protected void InitMedals()
        {
            // Each bonus type maps to its own tier array; qualification has a single tier, wrapped
            // into a one-element array. An unlisted type throws ArgumentOutOfRangeException.
            switch (_round.Bonus.Type)
            {
                case BonusType.position:
                    _bonusMedals = _round.Bonus.PositionTiers;
                    break;
                case BonusType.team_position:
                    _bonusMedals = _round.Bonus.TeamPositionTiers;
                    break;
                case BonusType.team_score:
                    _bonusMedals = _round.Bonus.TeamScoreTiers;
                    break;
                case BonusType.possession:
                    _bonusMedals = _round.Bonus.PossessionTiers;
                    break;
                case BonusType.qualification:
                    _bonusMedals = new[] {_round.Bonus.QualificationTier };
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A null tier array leaves MedalContainerDatas at its earlier value, but the change
            // notification below is still raised.
            if (_bonusMedals != null)
            {
                MedalContainerDatas = new MedalContainerData[_bonusMedals.Length];
                for (int i = 0; i < _bonusMedals.Length; i++)
                {
                    MedalContainerDatas[i] = new MedalContainerData(_bonusMedals[i], _round.LevelBadgeName);
                }
            }
            
            RaisePropertyChanged(nameof(MedalContainerDatas));
        }

        protected virtual void InitTags()
        {
            // Without archetype tags both tag arrays keep their earlier values; the notifications
            // below are still raised.
            if (_round?.Archetype?.Tags != null)
            {
                LoadingTagsData = new LevelTag[_round.Archetype.Tags.Length];

                for (int i = 0; i < _round.Archetype.Tags.Length; ++i)
                {
                    LevelArchetypeTag tag = _round.Archetype.Tags[i];

                    LoadingTagsData[i] = ArchetypeTagToLoadingTag(tag);
                }

                // Second pass keeps only tags with a non-empty icon, so LoadingTagsIconData is a
                // subset of LoadingTagsData in the same order.
                var tagsIconList = new List<LevelTag>();

                foreach (var levelTag in LoadingTagsData)
                {
                    if (!String.IsNullOrEmpty(levelTag.Icon))
                    {
                        tagsIconList.Add(levelTag);
                    }
                }

                LoadingTagsIconData = tagsIconList.ToArray();
            }

            RaisePropertyChanged(nameof(LoadingTagsIconData));
            RaisePropertyChanged(nameof(LoadingTagsData));
        }

        protected virtual void InitImage()
        {
            // IsLoading stays true until the sprite callback runs; that callback sets
            // CurrentScreen and clears IsLoading. _defaultScreen is passed as the lookup's last
            // argument.
            IsLoading = true;
            _loadingScreenAssets.GetLoadingScreenSpriteSafe(_round.LoadingScreenName, this, sprite =>
            {
                CurrentScreen = sprite;
                IsLoading = false;
            }, _defaultScreen);
        }

        protected virtual void InitTexts()
        {
            // A null or empty description from the round's rules is replaced by the localised
            // standard description.
            var description = string.IsNullOrEmpty(_round.GameRules.RoundDescription) ? _localisedStrings.GetString("level_loading_standard_description") : _round.GameRules.RoundDescription;
            RoundDescriptionText = description;

            // The display name is stripped of markup tags and repeated spaces before display.
            RoundNameText = RemoveIndentation(_round.DisplayName);
            WaitingForPlayers = _localisedStrings.GetString("waiting_for_players");
        }

        protected string RemoveIndentation(string inputString)
        {
            // The lazy match removes each angle-bracket tag on its own, so "<b>Big  Fans</b>"
            // becomes "Big  Fans" and the next pass gives "Big Fans". A null input makes
            // Regex.Replace throw ArgumentNullException.
            string outputString = System.Text.RegularExpressions.Regex.Replace(inputString, "<.*?>", String.Empty);
            outputString = System.Text.RegularExpressions.Regex.Replace(outputString, "  +", " "); // 2 or more spaces to one
            return outputString;
        }

        protected LevelTag ArchetypeTagToLoadingTag(LevelArchetypeTag cmsTag, params object[] parameters)
        {
            string localisedName;

            // Extra parameters select the formatting overload of GetString; with none, the plain
            // lookup is used. Colour and icon are copied from the CMS tag unchanged.
            if (parameters.Length > 0)
            {
                localisedName = _localisedStrings.GetString(cmsTag.Name.Id, parameters);
            }
            else
            {
                localisedName = _localisedStrings.GetString(cmsTag.Name.Id);
            }

            return new LevelTag(localisedName, cmsTag.Colour, cmsTag.Icon);
        }
    }
}
