/*
 * Drives a developer menu screen that receives Prefab_UI_DevMenuData through SetData and hands
 * every action back through that data's callbacks. It lists episodes filtered by a text field and
 * a type filter, and each list item's click selects either a plain episode or a round episode.
 * Selecting a round builds its variant keys and options; each key starts on its first option and
 * can be changed through OnSelectedVariant. ForceLaunchGame then sends the current selection,
 * bucket, bot and variant settings to the matching requester and starts the game. Property setters
 * raise change notifications only when the value really changes, so bound controls refresh.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using BrisaRa.UI.Core;
using Events;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using FG.Common;
using FG.Common.CMS;

namespace BrisaRa.UI
{
    /// <summary>
    /// One variant key with its option values, plus the menu that built it, as handed to the
    /// variants list.
    /// </summary>
    public class VariationViewModelData
    {
        public string Key;
        public string[] VariantValues;
        public Prefab_UI_DevMenu PrefabDevMenuDelegate;
    }

    public class Prefab_UI_DevMenu : ScreenViewModel
    {
        private int _mirrorsPerClient = 5;
        private int _playerCountMultiplier = 1;
        private int _mirrorFormation = 0;
        private bool _isBotsEnabled = true;

        /// <summary>
        /// This field and _selectedGeneratedEpisode are only written by OnSelectedEpisode, which
        /// clears one whenever it sets the other, so at most one of them is non-null.
        /// </summary>
        private EpisodeListRawItemData _selectedEpisode = null;
        private EpisodeListRawItemData _selectedGeneratedEpisode = null;

        private bool _useSelectedVariants = true;
        private bool _blockInstantQualifications = false;

        private bool _isMirrorClientsEnabled;
        private bool _isMirrorOnlyMeEnabled;
        private bool _isMirrorRandomCostumeEnabled;

        private int _matchmakingBucketIdIndex;

        private Prefab_UI_DevMenuData _data;
        EventSystem.Handle _devMenuCloseEvent;
        private int _roundSelectedIndex;
        /// <summary>
        /// This maps variant key to its option list, and _selectedVariantSets maps the same keys to
        /// the chosen option. Both are rebuilt together in UpdateVariationsForSelectedRound.
        /// </summary>
        private Dictionary<string, string[]> _variantValuesForSelectedRound;
        private Dictionary<string, string> _selectedVariantSets;

        enum EnumEpisodeTypeFilter
        {
            ALL,
            ONLY_EPISODES,
            ONLY_ROUNDS
        };

        private EnumEpisodeTypeFilter _episodeTypeFilter;

        [SerializeField] private TMP_InputField _episodeFilterInput;
        [SerializeField] private PooledGridLayout _scrollEpisodes;
        [SerializeField] private TMP_Text _roundFacingNameText;
        [SerializeField] private TMP_Text _roundNameText;
        [SerializeField] private PooledGridLayout _scrollVariants;

        public static void Show(Prefab_UI_DevMenuData data)
        {
            UIManager.Instance.ShowScreen<Prefab_UI_DevMenu>(new ScreenMetaData
            {
                Transition = ScreenTransitionType.None,
                Data = data
            });
        }

        public override void SetData(object data)
        {
            base.SetData(data);
            // A non-null object of another type throws here. A null argument leaves _data null,
            // which the null-conditional calls elsewhere tolerate.
            _data = (Prefab_UI_DevMenuData)data;
            RaiseAllPropertiesChanged();
        }

        public void OnEnable()
        {
            CursorManager.Instance.cursorVisible = true;
            // The handle is kept so OnDisable can deregister exactly this registration.
            _devMenuCloseEvent = Broadcaster.Instance.Register<Prefab_UI_DevMenuCloseEvent>(OnDevMenuCloseEvent);
            // Preselects one episode by id. If _data is not set yet, or no entry has that id,
            // nothing is selected.
            EpisodeListRawItemData selectedEpisode = _data?.EpisodeList.Find(s => s.EpisodeId == "episode_just_door_dash");
            if (selectedEpisode != null)
            {
                OnSelectedEpisode(selectedEpisode);
            }
        }

        public void OnDisable()
        {
            CursorManager.Instance.cursorVisible = false;
            Broadcaster.Instance.Deregister(_devMenuCloseEvent);
        }

        private void OnDevMenuCloseEvent(Prefab_UI_DevMenuCloseEvent evt)
        {
            HideScreen();
        }

        public void ForceLaunchGame()
        {
            // The qualification flag is pushed before any requester runs, so it is in place when
            // the game is requested.
            _data?.RequestSetBlockInstantQualifications?.Invoke(BlockInstantQualifications);
            if (_selectedGeneratedEpisode != null)
            {
                // The round episode takes precedence. Variants are sent only when the option is on
                // and a selection exists; otherwise an empty array is passed.
                object[] selectedVariantsArray = (_useSelectedVariants && _selectedVariantSets != null) ? ConvertVariantsToObjectArray() : new object[0];
                _selectedGeneratedEpisode.GeneratedEpisodeRequester(_selectedGeneratedEpisode.EpisodeId, MatchmakingBucketsIdList[MatchmakingBucketIdIndex], BotsEnabled, 1, selectedVariantsArray);
                _data?.ForceGameStarter?.Invoke();
            }

            else if (_selectedEpisode != null)
            {
                _selectedEpisode.EpisodeRequester(_selectedEpisode.EpisodeData, MatchmakingBucketsIdList[MatchmakingBucketIdIndex], BotsEnabled, 1, (int)PlayerCountMultiplier);
                _data?.ForceGameStarter?.Invoke();
            }
            else
            {
                // With nothing selected, the game is still started, just without an episode
                // request.
                _data?.ForceGameStarter?.Invoke();
            }

            HideScreen();
        }

        /// <summary>
        /// Keeps only the chosen values, in the dictionary's enumeration order. For example, {a: x,
        /// b: y} becomes [x, y], and the keys are dropped.
        /// </summary>
        private object[] ConvertVariantsToObjectArray()
        {
            object[] result = new object[_selectedVariantSets.Count];
            int index = 0;
            foreach (var item in _selectedVariantSets)
            {
                result[index] = item.Value;
                index++;
            }
            return result;
        }

        public void RequestApplyMirrorClientsSettings()
        {
            ApplyMirrorClientsSettings();
        }

        public void RequestStopServerProfiler()
        {
            _data?.RequestServerProfiler?.Invoke(false);
        }

        public void RequestStartServerProfiler()
        {
            _data?.RequestServerProfiler?.Invoke(true);
        }

        void ApplyMirrorClientsSettings()
        {
            // The byte casts keep only the low eight bits in C#'s default unchecked context, so
            // counts above 255 wrap.
            _data?.ApplyMirrorClientSettings?.Invoke(IsMirrorClientsEnabled, IsMirrorOnlyMeEnabled, (byte)MirrorsPerClient, (byte)MirrorFormation, IsMirrorRandomCostumeEnabled);
        }

        public void RequestToggleStartBotPadding()
        {
            // The property is set first so bound controls update, and so the callback and later
            // launches see the same value.
            BotsEnabled = true;
            _data?.RequestToggleBotPadding?.Invoke(BotsEnabled);
        }

        public void RequestToggleStopBotPadding()
        {
            BotsEnabled = false;
            _data?.RequestToggleBotPadding?.Invoke(BotsEnabled);
        }

        private List<EpisodeListViewModelItemData> EpisodeListRawItemDataToEpisodeListViewModelItemData(List<EpisodeListRawItemData> rawEpisodeList)
        {
            var list = new List<EpisodeListViewModelItemData>();

            // A null list from GetFilteredEpisodes ends here as an empty list.
            if (rawEpisodeList.IsNullOrEmpty())
                return list;

            foreach (EpisodeListRawItemData rawEpisode in rawEpisodeList)
            {

                string episodeDisplayName = "";

                // Entries with a round get the archetype name in brackets, for example "id
                // (Name)", so rounds can be told apart in the list.
                if (rawEpisode.Round == null)
                    episodeDisplayName = rawEpisode.EpisodeId;
                else
                    episodeDisplayName = rawEpisode.EpisodeId + " (" + rawEpisode.Round.Archetype.Name + ")";

                list.Add(new EpisodeListViewModelItemData
                {
                    EpisodeName = episodeDisplayName,
                    ClickCallback = () =>
                    {
                        // Each iteration captures its own rawEpisode, so each item selects the
                        // entry it was built from.
                        OnSelectedEpisode(rawEpisode);
                    }
                });
            }

            return list;
        }

        private void OnSelectedEpisode(EpisodeListRawItemData rawEpisode)
        {
            if (rawEpisode.IsRoundEpisode)
            {
                // Clicking the already selected round does nothing, which keeps its current
                // variant choices instead of resetting them.
                if (rawEpisode != _selectedGeneratedEpisode)
                {
                    _selectedEpisode = null;
                    _selectedGeneratedEpisode = rawEpisode;
                    _roundNameText.text = rawEpisode.EpisodeId;
                    _roundFacingNameText.text = rawEpisode.Round.DisplayName + " (" + rawEpisode.Round.Archetype.Name + ")";
                    UpdateVariationsForSelectedRound();                    
                }
            }
            else
            {
                if (rawEpisode != _selectedEpisode)
                {
                    _selectedEpisode = rawEpisode;
                    _selectedGeneratedEpisode = null;
                    _roundNameText.text = "None (Variants are only for rounds)";
                    _roundFacingNameText.text = "";
                    // Only the displayed variants are cleared. The dictionaries keep the last
                    // round's data, which ForceLaunchGame ignores while a plain episode is
                    // selected.
                    _scrollVariants.SetCollection(null);
                }
            }
        }

        public void OnClearVariantsButtonClick()
        {
            // Rebuilding from scratch sets every key back to its first option.
            UpdateVariationsForSelectedRound();
        }

        private void UpdateVariationsForSelectedRound()
        {
            // With no round or no switchers, both dictionaries are emptied and the view gets an
            // empty list.
            if (_selectedGeneratedEpisode == null || _selectedGeneratedEpisode.Round.SetSwitchers == null)
            {
                Debug.LogError("[Prefab_UI_DevMenu] No SetSwitchers available for selected round");
                _variantValuesForSelectedRound = new Dictionary<string, string[]>();
                _selectedVariantSets = new Dictionary<string, string>();
                _scrollVariants.SetCollection(VariantsList);
                return;
            }

            _variantValuesForSelectedRound = new Dictionary<string, string[]>();
            foreach (FG.Common.CMS.SetSwitcher setSwitcher in _selectedGeneratedEpisode.Round.SetSwitchers)
            {
                // A repeated switcher key overwrites the earlier entry, since this assigns through
                // the indexer.
                _variantValuesForSelectedRound[setSwitcher.Key] = Array.ConvertAll(setSwitcher.Weightings, w => w.Key);
            }

            _selectedVariantSets = new Dictionary<string, string>();

            int index = 0;
            foreach (KeyValuePair<string, string[]> pair in _variantValuesForSelectedRound)
            {
                // The first weighting key becomes the default choice, so each switcher needs at
                // least one weighting.
                _selectedVariantSets.Add(pair.Key, pair.Value[0]);
                index++;
            }

            _scrollVariants.SetCollection(VariantsList);
        }

        public void OnSelectedVariant(string variantName, string optionSelected)
        {
            // Keys outside the current round are ignored. The option string itself is stored as
            // given, without being checked against the list.
            if (!_variantValuesForSelectedRound.ContainsKey(variantName))
            {
                return;
            }

            _selectedVariantSets[variantName] = optionSelected;
        }

        public void OnEpisodeFilterChanged()
        {
            _scrollEpisodes.SetCollection(EpisodeList);
        }

        private List<EpisodeListRawItemData> GetFilteredEpisodes()
        {
            if (_data == null || _data.EpisodeList.IsNullOrEmpty())
            {
                return null;
            }

            // An entry stays only if it passes both the type filter and the text filter.
            List<EpisodeListRawItemData> episodeList = _data.EpisodeList.FindAll(MatchesEpisodeFilterCriteria);

            return episodeList;
        }
        private bool MatchesEpisodeFilterCriteria(EpisodeListRawItemData episodeData)
        {
            return AccomplishEpisodeTypeFilter(episodeData) && EpisodeLabelMatchesFilter(episodeData);
        }

        private bool EpisodeLabelMatchesFilter(EpisodeListRawItemData episodeData)
        {
            // String.Contains is an ordinal, case-sensitive substring test. An empty filter text
            // therefore matches every id, so everything is listed.
            bool satisfiesEpisodeFilter = episodeData.EpisodeId.Contains(_episodeFilterInput.text);

            // The archetype name must match the whole filter text, ignoring case; a partial name
            // does not match.
            bool satisfiesNameFilter = episodeData.Round != null && episodeData.Round.Archetype.Name.ToLower() == _episodeFilterInput.text.ToLower();

            return satisfiesEpisodeFilter || satisfiesNameFilter;
        }

        private bool AccomplishEpisodeTypeFilter(EpisodeListRawItemData episodeData)
        {
            if (_episodeTypeFilter == EnumEpisodeTypeFilter.ALL)
                return true;
            else
            {
                bool isNotRoundEpisode = !episodeData.IsRoundEpisode;
                bool isOnlyEpisodesEnabled = _episodeTypeFilter == EnumEpisodeTypeFilter.ONLY_EPISODES;
                // ONLY_EPISODES keeps entries where isNotRoundEpisode is true, and ONLY_ROUNDS
                // keeps entries where it is false, because both sides of the comparison must
                // agree.
                return isNotRoundEpisode == isOnlyEpisodesEnabled;
            }
        }

        public List<EpisodeListViewModelItemData> EpisodeList
        {
            get
            {
                // Each read filters again and builds new item objects and click closures.
                return this.EpisodeListRawItemDataToEpisodeListViewModelItemData(GetFilteredEpisodes());
            }
        }

        public string ForceStartButtonText
        {
            get;
            set;
        } = "Force Start";

        public List<string> MatchmakingBucketsIdList
        {
            get
            {
                return _data?.MatchmakingBucketIdList;
            }
            set
            {
                // The comparison is by reference. The change is raised under the name
                // MatchmakingBucketIdList, which comes from the nameof expression.
                if (_data != null && value != _data.MatchmakingBucketIdList)
                {
                    _data.MatchmakingBucketIdList = value;
                    RaisePropertyChanged(nameof(_data.MatchmakingBucketIdList), _data.MatchmakingBucketIdList);
                }
            }
        }

        public bool IsMirrorClientsEnabled
        {
            get
            {
                return _isMirrorClientsEnabled;
            }
            set
            {
                if (value != _isMirrorClientsEnabled)
                {
                    _isMirrorClientsEnabled = value;
                    RaisePropertyChanged(nameof(IsMirrorClientsEnabled), _isMirrorClientsEnabled);
                }
            }
        }

        public bool IsMirrorOnlyMeEnabled
        {
            get
            {
                return _isMirrorOnlyMeEnabled;
            }
            set
            {
                if (value != _isMirrorOnlyMeEnabled)
                {
                    _isMirrorOnlyMeEnabled = value;
                    RaisePropertyChanged(nameof(IsMirrorOnlyMeEnabled), _isMirrorOnlyMeEnabled);
                }
            }
        }

        public bool IsMirrorRandomCostumeEnabled
        {
            get
            {
                return _isMirrorRandomCostumeEnabled;
            }
            set
            {
                if (value != _isMirrorRandomCostumeEnabled)
                {
                    _isMirrorRandomCostumeEnabled = value;
                    RaisePropertyChanged(nameof(IsMirrorRandomCostumeEnabled), _isMirrorRandomCostumeEnabled);
                }
            }
        }

        public string MirrorsPerClientText => string.Format(@"Mirrors / Client: {0}", MirrorsPerClient);

        public float MirrorsPerClient
        {
            get
            {
                return _mirrorsPerClient;
            }
            set
            {
                // The float from the control is truncated toward zero, so 3.7 stores 3. A value
                // that truncates to the current count raises nothing. The text property is raised
                // too, because it is derived from this count.
                if (((int)value) != _mirrorsPerClient)
                {
                    _mirrorsPerClient = (int)value;

                    RaisePropertyChanged(nameof(MirrorsPerClient), _mirrorsPerClient);

                    RaisePropertyChanged(nameof(MirrorsPerClientText));
                }
            }
        }

        public string PlayerCountMultiplierText => string.Format(@"Multiplier : {0}", PlayerCountMultiplier);

        public float PlayerCountMultiplier
        {
            get
            {
                return _playerCountMultiplier;
            }
            set
            {
                if (((int)value) != _playerCountMultiplier)
                {
                    _playerCountMultiplier = (int)value;

                    RaisePropertyChanged(nameof(PlayerCountMultiplier), _playerCountMultiplier);

                    RaisePropertyChanged(nameof(PlayerCountMultiplierText));
                }
            }
        }

        public int MirrorFormation
        {
            get
            {
                return _mirrorFormation;
            }
            set
            {
                if (value != _mirrorFormation)
                {
                    _mirrorFormation = value;
                    RaisePropertyChanged(nameof(MirrorFormation), _mirrorFormation);
                }
            }
        }

        public int EpisodeTypeFilter
        {
            get
            {
                return (int)_episodeTypeFilter;
            }
            set
            {
                if (value != (int)_episodeTypeFilter)
                {
                    // The int is cast to the enum without a range check: 0 is ALL, 1 is
                    // ONLY_EPISODES and 2 is ONLY_ROUNDS. The episode list is reloaded directly
                    // instead of raising a property change.
                    _episodeTypeFilter = (EnumEpisodeTypeFilter)value;
                    OnEpisodeFilterChanged();
                }
            }
        }

        public int MatchmakingBucketIdIndex
        {
            get
            {
                return _matchmakingBucketIdIndex;
            }
            set
            {
                if (value != _matchmakingBucketIdIndex)
                {
                    _matchmakingBucketIdIndex = value;
                    RaisePropertyChanged(nameof(MatchmakingBucketIdIndex), _matchmakingBucketIdIndex);
                }
            }
        }

        public bool BotsEnabled
        {
            get
            {
                return _isBotsEnabled;
            }
            set
            {
                if (value != _isBotsEnabled)
                {
                    _isBotsEnabled = value;
                    RaisePropertyChanged(nameof(BotsEnabled), _isBotsEnabled);
                }
            }
        }

        public int EpisodeRoundIndex
        {
            get
            {
                return _roundSelectedIndex;
            }
            set
            {
                if (value != _roundSelectedIndex)
                {
                    _roundSelectedIndex = value;
                    RaisePropertyChanged(nameof(EpisodeRoundIndex), _roundSelectedIndex);
                }
            }
        }

        public bool UseSelectedVariants
        {
            get
            {
                return _useSelectedVariants;
            }
            set
            {
                if (value != _useSelectedVariants)
                {
                    _useSelectedVariants = value;
                    RaisePropertyChanged(nameof(UseSelectedVariants), _useSelectedVariants);
                }
            }
        }

        public bool BlockInstantQualifications
        {
            get
            {
                return _blockInstantQualifications;
            }
            set
            {
                if (value != _blockInstantQualifications)
                {
                    _blockInstantQualifications = value;
                    RaisePropertyChanged(nameof(BlockInstantQualifications), _blockInstantQualifications);
                }
            }
        }

        public List<VariationViewModelData> VariantsList
        {
            get
            {
                var list = new List<VariationViewModelData>();

                // If no round has been prepared yet, the result is an empty list.
                if (_variantValuesForSelectedRound == null)
                    return list;

                foreach (KeyValuePair<string, string[]> pair in _variantValuesForSelectedRound)
                {
                    list.Add(new VariationViewModelData()
                    {
                        Key = pair.Key,
                        VariantValues = pair.Value,
                        PrefabDevMenuDelegate = this
                    });
                }

                return list;
            }
        }
    }
}
