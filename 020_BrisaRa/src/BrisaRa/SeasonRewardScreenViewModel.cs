/*
 * Drives the season reward screen, which steps the player through rewards newly unlocked this
 * season. OnEnable registers for scroll-index, reward-preview, season-pass and player-season
 * events, then asks the season service for the player's season. Each player-season update stores
 * the current season DTO, schedules a delayed RefreshView of the reward scroll, and waits for the
 * CanInitialize flag that RefreshView sets before running Initialize. Initialize rebuilds the list
 * of newly unlocked rewards, which the scroll-index events then measure against to drive the next,
 * last and counter properties. Preview events show the first item of a reward on the plinth or
 * name tag, and Equip sends a loadout change that is rolled back if it fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Catapult;
using DG.Tweening;
using Events;
using MIVAREX.Utility;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.UI;
using BrisaRa.UI;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
    public class SeasonRewardScreenViewModel : FocusableViewModel
    {
        /// <summary>
        /// Punch sizes and durations handed to DOPunchScale: the name tag values in
        /// PreviewInterface, the currency values for the crown, kudos and gem roots.
        /// </summary>
        [Header("Preview")]
        [SerializeField]
        private float _nameTagScalePunch = 0.1f;
        [SerializeField]
        private float _nameTagScalePunchDuration = 0.2f;
        [SerializeField]
        private float _currencyScalePunch = 5;
        [SerializeField]
        private float _currencyScalePunchDuration = 0.2f;

        [SerializeField]
        private TweenOnButton _tweenEquipButton;

        [SerializeField]
        [DefaultToFirstInstance]
        private LocalisedStrings _localisedStrings;
        [SerializeField]
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        private PlayerProfile _playerProfile;
        [SerializeField]
        [DefaultToFirstInstance(typeof(RewardsSO))]
        private RewardsSO _rewardsSO;
        [SerializeField]
        private ItemDefinitionViewModel _selectedItemViewModel;
        [SerializeField]
        private NameTagViewModel _nameTag;

        [Header("References")]
        [SerializeField]
        private SeasonScreenRewardsScrollViewModel _rewardScroll = null;
        
        /// <summary>
        /// Localisation key whose format string gets the count of new unlocked rewards as argument
        /// {0} in UnlockedRewardsNumber.
        /// </summary>
        private const string _numberRewardsUnlockedKey = "number_rewards_unlocked";
        /// <summary>
        /// Seconds TryRefreshView waits before RefreshView runs. Further calls in that window only
        /// replace the stored season DTO, so the single pending refresh uses the latest one.
        /// </summary>
        private const float RefreshDelay = 0.25f;

        public List<SeasonRewardData> FameTiers { get; private set; } = new List<SeasonRewardData>();
        
        private PlinthController _plinthController;
        /// <summary>
        /// Non-null while an equip save is in flight. Only the success and error callbacks in
        /// EquipReward set it back to null, and Equip ignores presses until then.
        /// </summary>
        private Coroutine _equipRoutine;

        private bool _selectedShouldShowItemType = false;

        private EventSystem.Handle? _rewardSelectedHandle;

        private Tween _punchNameTagTween;
        private Tween _crownPreviewTween;
        private Tween _kudosPreviewTween;
        private Tween _gemPreviewTween;

        /// <summary>
        /// Rebuilt by Initialize in ascending scroll order: instant rewards first, then fame tiers.
        /// The lookups below find entries by reference in the scroll's lists, and the scroll
        /// methods rely on that order.
        /// </summary>
        private List<SeasonRewardData> _newUnlockedRewards = new List<SeasonRewardData>();
        
        private bool _shouldShowCelebrationPreview;
        /// <summary>
        /// Starts true. Unlike the other flags, its setter raises a change on every set, even when
        /// the value is the same.
        /// </summary>
        private bool _shouldShowRewardSequenceScreen = true;

        public bool SelectedIsEquippable { get; private set; }

        public bool SelectedShouldShowItemType
        {
            get { return _selectedShouldShowItemType; }
            private set
            {
                if (_selectedShouldShowItemType != value)
                {
                    _selectedShouldShowItemType = value;
                    // The new value is raised with the change, and only when it differs from the
                    // old one.
                    RaisePropertyChanged(nameof(SelectedShouldShowItemType), SelectedShouldShowItemType);
                }
            }
        }


        public bool ShouldShowCelebrationPreview
        {
            get => _shouldShowCelebrationPreview;
            set
            {
                if (value != _shouldShowCelebrationPreview)
                {
                    _shouldShowCelebrationPreview = value;
                    RaisePropertyChanged(nameof(ShouldShowCelebrationPreview), value);
                }
            }
        }
        
        public bool ShouldShowRewardSequenceScreen {
            get => _shouldShowRewardSequenceScreen;
            set {
                _shouldShowRewardSequenceScreen = value;
                RaisePropertyChanged(nameof(ShouldShowRewardSequenceScreen), value);
            }
        }

        /// <summary>
        /// True between the moment TryRefreshView starts its delayed coroutine and the moment
        /// RefreshView runs; it keeps at most one refresh pending.
        /// </summary>
        private bool _awaitingRefresh = false;
        /// <summary>
        /// The last scroll-index event received. It stays null until the scroll sends one, and
        /// ScrollToNextReward, IsLastRewardReached and UnlockedRewardsVisualised return early or
        /// give defaults while it is null.
        /// </summary>
        private SeasonScreenRewardsScrollCurrentIndexChangedEvent _currentSeasonScreenRewardsScrollCurrentIndexChanged;
        private EventSystem.Handle? _seasonScreenRewardsScrollCurrentIndexChangedEventHandler;
        /// <summary>
        /// Set by RefreshView and cleared by Initialize. Each player-season update starts a
        /// coroutine that polls it, so Initialize always runs after the scroll has its new fame
        /// tiers.
        /// </summary>
        private bool CanInitialize { get; set; }
        private EventSystem.Handle? _playerSeasonUpdateEventHandler;
        private EventSystem.Handle? _seasonPassDataUpdatedEventHandler;
        /// <summary>
        /// Written only by TryRefreshView. Initialize reads AccruedFame from it, so a refresh must
        /// have stored it first.
        /// </summary>
        private FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto _currentSeasonHistoryDto;

        private void OnEnable()
        {
            // Clears the counter label with an empty string until Initialize raises the real text.
            RaisePropertyChanged(nameof(UnlockedRewardsNumber), string.Empty);
            
            // Caches each scroll-index event, then re-raises the two properties that are computed
            // from it.
            _seasonScreenRewardsScrollCurrentIndexChangedEventHandler = Broadcaster.Instance.Register<SeasonScreenRewardsScrollCurrentIndexChangedEvent>(evt => {
                _currentSeasonScreenRewardsScrollCurrentIndexChanged = evt;
                RaisePropertyChanged(nameof(IsLastRewardReached), IsLastRewardReached);
                RaisePropertyChanged(nameof(UnlockedRewardsVisualised), UnlockedRewardsVisualised);
            });
            _rewardSelectedHandle = Broadcaster.Instance.Register<SeasonScreenRewardGridPreviewEvent>(PreviewReward);
            _seasonPassDataUpdatedEventHandler = Broadcaster.Instance.Register<BrisaRa.CatapultServices.PlayerSeasonPassesUpdateEvent>((_) => TryRefreshView());
            // A season update refreshes the view, then waits for RefreshView to set CanInitialize
            // before running Initialize. Every update starts a new waiting coroutine.
            _playerSeasonUpdateEventHandler = Broadcaster.Instance.Register<BrisaRa.CatapultServices.PlayerSeasonUpdateEvent>((_) => {
                TryRefreshView();
                StartCoroutine(CoroutineUtils.ExecuteAfterPredicate(() => CanInitialize, () => Initialize()));
            });

            Broadcaster.Instance.RaiseEvent(new SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenShown());
            Broadcaster.Instance.RaiseEvent(new SetTopBarVisibilityEvent(false));
            
            // Asks the season service for the player's season. Any error is only logged with this
            // message. The properties are raised again here so the bindings reflect whatever state
            // the screen already holds.
            ObservablesUtils.SubscribeAndLogAnyErrors(BrisaRa.CatapultServices.CatapultServices.Instance.PlayerSeasonService.GetPlayerSeason(), "[SeasonRewardScreenViewModel] Failed to refresh season");
            RaisePropertyChanged(nameof(IsLastRewardReached), IsLastRewardReached);
            RaisePropertyChanged(nameof(UnlockedRewardsVisualised), UnlockedRewardsVisualised);
        }

        /// <summary>
        /// Cancelling the preview goes through SetPreviewType, which calls _plinthController, so
        /// SetData must have supplied it before the screen is disabled. Each handle is deregistered
        /// only if set and then cleared, so the next OnEnable starts from no registrations.
        /// </summary>
        private void OnDisable()
        {
            // Cleanup highlighted reward
            CancelPreviewReward();

            if (_rewardSelectedHandle.HasValue)
            {
                Broadcaster.Instance.Deregister(_rewardSelectedHandle);
                _rewardSelectedHandle = null;
            }

            if (_seasonPassDataUpdatedEventHandler.HasValue)
            {
                Broadcaster.Instance.Deregister(_seasonPassDataUpdatedEventHandler);
                _seasonPassDataUpdatedEventHandler = null;
            }

            if (_seasonScreenRewardsScrollCurrentIndexChangedEventHandler.HasValue)
            {
                Broadcaster.Instance.Deregister(_seasonScreenRewardsScrollCurrentIndexChangedEventHandler);
                _seasonScreenRewardsScrollCurrentIndexChangedEventHandler = null;
            }

            if (_playerSeasonUpdateEventHandler.HasValue)
            {
                Broadcaster.Instance.Deregister(_playerSeasonUpdateEventHandler);
                _playerSeasonUpdateEventHandler = null;
            }

            Broadcaster.Instance.RaiseEvent(new SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenHidden());
            Broadcaster.Instance.RaiseEvent(new SetTopBarVisibilityEvent(true));
        }

        private void Initialize()
        {
            // Cleared first so any coroutines still polling CanInitialize wait for the next
            // RefreshView.
            CanInitialize = false;

            // Show-all mode, or a player with no starting fame index and no accrued fame, starts
            // at the first reward. Otherwise the scroll goes to the instant reward count plus
            // StartingFameIndex. For example, 3 instant rewards and StartingFameIndex 4 give 7.
            if (SeasonPass.Instance.ShowAllPremiumRewards || (SeasonPass.Instance.StartingFameIndex < 0 && _currentSeasonHistoryDto.AccruedFame == 0))
            {
                // We don't sequence the rewards screen for admin or external reward display mode, scroll to the start
                _rewardScroll.ScrollToFirstReward(true);
            }
            else
            {
                // From the start of instant rewards, to how many fame rewards there were pre-season rewards screen
                int instantRewardsAndStartingFameIndex = _rewardScroll.InstantRewards.Count + SeasonPass.Instance.StartingFameIndex;
                _rewardScroll.ScrollToTierLevelReward(instantRewardsAndStartingFameIndex, true);
            }

            _newUnlockedRewards.Clear();

            // Admin or external reward display mode
            if (SeasonPass.Instance.ShowAllPremiumRewards)
            {
                // In show-all mode, every instant reward is listed, plus only the premium fame
                // tiers below StartingFameIndex.
                for (int i = 0; i < _rewardScroll.InstantRewards.Count; i++)
                {
                    _newUnlockedRewards.Add(_rewardScroll.InstantRewards[i]);
                }
                
                for (int i = 0; i < SeasonPass.Instance.StartingFameIndex; i++)
                {
                    if (_rewardScroll.FameTiers[i].IsPremium)
                    {
                        _newUnlockedRewards.Add(_rewardScroll.FameTiers[i]);
                    }
                }
            }

            // The scroll's reached fame index after UpdateFameTiers. The tiers after the starting
            // index, up to and including this one, count as new.
            int currentPlayerSeasonStartingFame = _rewardScroll.GetIndexReachedWithFame;
            // Find all fame rewards during this instance go through the rewards scroll setup
            if ((SeasonPass.Instance.StartingFameIndex >= 0 || _currentSeasonHistoryDto.AccruedFame > 0) && currentPlayerSeasonStartingFame > SeasonPass.Instance.StartingFameIndex)
            {
                // Example: StartingFameIndex 2 and a reached index of 5 add tiers 3, 4 and 5. With
                // StartingFameIndex -1 and some accrued fame, the loop starts at tier 0.
                for (int i = SeasonPass.Instance.StartingFameIndex + 1; i <= currentPlayerSeasonStartingFame; i++)
                {
                    _newUnlockedRewards.Add(_rewardScroll.FameTiers[i]);
                }
            }
            
            RaisePropertyChanged(nameof(IsLastRewardReached), IsLastRewardReached);
            RaisePropertyChanged(nameof(UnlockedRewardsNumber), UnlockedRewardsNumber);
            RaisePropertyChanged(nameof(UnlockedRewardsVisualised), UnlockedRewardsVisualised);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // Maps the touch back prompt to leaving this screen and switches Rewired to this
            // screen's input map. OnLoseFocus clears the prompts and restores the menu map.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(
                new Dictionary<NavPrompt, System.Action>
                {
                    { NavPrompt.TouchBack, ReturnToMainSeasonScreen },

                }));
            RewiredManager.Instance.SetActiveMap(22);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            RewiredManager.Instance.SetActiveMap(RewiredManager.MenuControlMap);
        }

        private void TryRefreshView()
        {
            // Read on every call. The null-conditional chain leaves the field null if the service,
            // the player season or its current season is missing.
            _currentSeasonHistoryDto = BrisaRa.CatapultServices.CatapultServices.Instance?.PlayerSeasonService?.PlayerSeason?.CurrentSeason;

            if (!_awaitingRefresh)
            {
                StartCoroutine(CoroutineUtils.ExecuteAfterXSeconds(RefreshDelay, RefreshView));
                _awaitingRefresh = true;
            }
        }

        /// <summary>
        /// Pushes the latest stored DTO into the scroll, then releases the refresh guard. It sets
        /// CanInitialize even when the scroll is missing, so a waiting Initialize still runs.
        /// </summary>
        private void RefreshView()
        {
            if (_rewardScroll != null)
            {
                _rewardScroll.UpdateFameTiers(_currentSeasonHistoryDto);
            }
            else
            {
                GDbg.DebugLogError($"Rewards scroll is not supposed to be null. Mayber we are calling RefreshView()  outside of the Season Pass screen?");
            }
            
            _awaitingRefresh = false;
            CanInitialize = true;
        }

        public override void SetData(object data)
        {
            // Only a Data payload is used; any other object leaves the previous plinth controller
            // in place. The preview methods use that controller without a null check.
            if (data is Data screenData)
            {
                _plinthController = screenData.PlinthController;
            }
        }

        public void ScrollToNextReward()
        {
            // Does nothing until the scroll has reported a current index.
            if (_currentSeasonScreenRewardsScrollCurrentIndexChanged == null)
            {
                return;
            }

            Broadcaster.Instance.RaiseEvent(new SeasonRewardBackgroundSpawner.OnPlayCelebrationVFX());

            // On an instant reward, the first new instant reward past the current one wins.
            // Failing that, the first new fame tier is chosen. Because the list is in ascending
            // order, the first match is the nearest one. The scroll receives the list index plus
            // one.
            if (_currentSeasonScreenRewardsScrollCurrentIndexChanged.IsInstantReward)
            {
                // Look for the next instant reward
                for (int i = 0; i < _newUnlockedRewards.Count; i++)
                {
                    int foundIndex = GetInstantIndexForReward(_newUnlockedRewards[i]);

                    if (foundIndex >= 0 && foundIndex > _currentSeasonScreenRewardsScrollCurrentIndexChanged.CurrentInstantIndex)
                    {
                        _rewardScroll.ScrollToInstantTierLevelReward(foundIndex + 1, true);
                        return;
                    }
                }

                // Now check the fame rewards
                for (int i = 0; i < _newUnlockedRewards.Count; i++)
                {
                    int foundIndex = GetFameIndexForReward(_newUnlockedRewards[i]);

                    if (foundIndex >= 0)
                    {
                        _rewardScroll.ScrollToTierLevelReward(foundIndex + 1, true);
                        return;
                    }
                }
            }
            else
            {
                // Look for the next fame reward
                for (int i = 0; i < _newUnlockedRewards.Count; i++)
                {
                    int foundIndex = GetFameIndexForReward(_newUnlockedRewards[i]);

                    if (foundIndex >= 0 && foundIndex > _currentSeasonScreenRewardsScrollCurrentIndexChanged.CurrentFameIndex)
                    {
                        _rewardScroll.ScrollToTierLevelReward(foundIndex + 1, true);
                        return;
                    }
                }
            }
        }

        public void ScrollToLastReward()
        {
            // If we did not reach fame rewards, scroll to last instant reward
            if (_rewardScroll.GetIndexReachedWithFame <= 0)
            {
                _rewardScroll.ScrollToInstantTierLevelReward(_rewardScroll.InstantRewards.Count, true);
            }
            else
            {
                _rewardScroll.ScrollToNextReward(true, false);
            }
        }

        public void OnContinueClicked()
        {
            // Announces that the screen ended before raising the return event.
            Broadcaster.Instance.RaiseEvent(new SeasonRewardScreenEndedEvent());
            ReturnToMainSeasonScreen();
        }

        private void ReturnToMainSeasonScreen()
        {
            Broadcaster.Instance.RaiseEvent(new SeasonScreenManager.ReturnToMainSeasonScreenEvent());
        }

        

        

        /// <summary>
        /// Returns the fame index of the last new reward when the scroll has a reached index of
        /// zero or more and there is at least one new reward. That is -1 if the last one is an
        /// instant reward. Otherwise it returns 0.
        /// </summary>
        private int GetLastFameRewardIndex()
        {
            int foundIndex = _rewardScroll.GetIndexReachedWithFame;
            
            // starting fame, rewards given starting from that fame value
            if (foundIndex >= 0 && _newUnlockedRewards.Count > 0)
            {
                foundIndex = GetFameIndexForReward(_newUnlockedRewards[_newUnlockedRewards.Count - 1]);
                return foundIndex;
            }

            return 0;
        }

        /// <summary>
        /// Linear search by reference, since SeasonRewardData does not overload ==. It returns -1
        /// when the reward is not a fame tier. GetInstantIndexForReward does the same over the
        /// instant rewards.
        /// </summary>
        private int GetFameIndexForReward(SeasonRewardData reward)
        {
            int foundIndex = -1;

            for (int i = 0; i < _rewardScroll.FameTiers.Count; i++)
            {
                if (_rewardScroll.FameTiers[i] == reward)
                {
                    foundIndex = i;
                    break;
                }
            }

            return foundIndex;
        }

        private int GetInstantIndexForReward(SeasonRewardData reward)
        {
            int foundIndex = -1;

            for (int i = 0; i < _rewardScroll.InstantRewards.Count; i++)
            {
                if (_rewardScroll.InstantRewards[i] == reward)
                {
                    foundIndex = i;
                    break;
                }
            }

            return foundIndex;
        }

        /// <summary>
        /// True once the current fame index is at or past the last new fame reward and the current
        /// instant index is the final instant reward. Example: last new tier 5, current fame index
        /// 5, 3 instant rewards and current instant index 2 give true.
        /// </summary>
        public bool IsLastRewardReached
        {
            get
            {
                if (_rewardScroll?.InstantRewards == null || _currentSeasonScreenRewardsScrollCurrentIndexChanged == null)
                {
                    return false;
                }

                int foundIndex = GetLastFameRewardIndex();
                return _currentSeasonScreenRewardsScrollCurrentIndexChanged.CurrentFameIndex >= foundIndex &&
                       _currentSeasonScreenRewardsScrollCurrentIndexChanged.CurrentInstantIndex == _rewardScroll.InstantRewards.Count - 1;
            }
        }
        

        /// <summary>
        /// Counts the new rewards still ahead of the current position, as text. On an instant
        /// reward, that is later new instant rewards plus every new fame tier. On a fame tier, it
        /// is only later new fame tiers. Example: new instant rewards 0 and 1 and new tiers 3 and
        /// 4, viewed at instant 0, give "3".
        /// </summary>
        public string UnlockedRewardsVisualised
        {
            get
            {
                if (_currentSeasonScreenRewardsScrollCurrentIndexChanged == null)
                {
                    return string.Empty;
                }
                
                int visualisedCount = 0;
                if (_currentSeasonScreenRewardsScrollCurrentIndexChanged.IsInstantReward)
                {
                    for (int i = 0; i < _newUnlockedRewards.Count; i++)
                    {
                        int foundIndex = GetInstantIndexForReward(_newUnlockedRewards[i]);
                        
                        if (foundIndex < 0)
                        {
                            foundIndex = GetFameIndexForReward(_newUnlockedRewards[i]);

                            if (foundIndex >= 0)
                            {
                                // Should check but not substract unlocked reward number
                                visualisedCount++;
                            }
                        }
                        else if (foundIndex > _currentSeasonScreenRewardsScrollCurrentIndexChanged.CurrentInstantIndex)
                        {
                            visualisedCount++;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _newUnlockedRewards.Count; i++)
                    {
                        int foundIndex = GetFameIndexForReward(_newUnlockedRewards[i]);

                        if (foundIndex >= 0 && foundIndex > _currentSeasonScreenRewardsScrollCurrentIndexChanged.CurrentFameIndex)
                        {
                            visualisedCount++;
                        }
                    }
                }

                return visualisedCount.ToString();
            }
        }
        
        /// <summary>
        /// Empty until the scroll and its instant list exist. After that it shows the full count of
        /// new rewards, not the remaining one.
        /// </summary>
        public string UnlockedRewardsNumber 
        {
            get
            {
                if (_rewardScroll == null || _rewardScroll.InstantRewards == null)
                {
                    return string.Empty;
                }
                return string.Format(_localisedStrings.GetString(_numberRewardsUnlockedKey), _newUnlockedRewards.Count.ToString());
            }
        }
        
        public void Equip()
        {
            // While a save is in progress, further presses are ignored; the callbacks below clear
            // the routine. An item that cannot be equipped starts no routine, as none would clear it.
            IItemDefinition item = _selectedItemViewModel.ItemData;
            if (_equipRoutine != null || !item.IsEquippable)
            {
                return;
            }
            _equipRoutine = StartCoroutine(EquipReward(item));
        }

        /// <summary>
        /// The equip button scale-up tween is awaited before any loadout change is made.
        /// </summary>
        private IEnumerator EquipReward(IItemDefinition item)
        {
            if (item.IsEquippable == false)
            {
                // don't equip this item
                yield break;
            }
            
            if (_tweenEquipButton != null)
            {
                yield return _tweenEquipButton.ScaleUp();
            }

            // A copy of the selections is taken before equipping, so a failed request can restore
            // the exact previous loadout. The live selections object is what goes to the helper.
            CustomisationSelections previousCustomisations = new CustomisationSelections();
            _playerProfile?.CustomisationSelections?.CopyTo(previousCustomisations);
            CustomisationSelections customisationSelections = _playerProfile?.CustomisationSelections;
            // The success path recomputes SelectedIsEquippable, which becomes false once the item
            // is equipped. Both paths clear _equipRoutine to re-enable Equip.
            PlayerUtils.EquipItemAndSendConfigureLoadoutCommand(item, customisationSelections, () =>
            {
                UpdateSelectedIsEquippable(item);
                _equipRoutine = null;
            }).SubscribeWithOnError(e =>
            {
                HandleConfigureLoadoutRequestFailed(e, previousCustomisations);
                _equipRoutine = null;
            });
        }
        
        /// <summary>
        /// Shows an error popup and sends a report. The snapshot is restored and broadcast only
        /// when the loadout actually differs from it, so an unchanged loadout triggers no redundant
        /// broadcast.
        /// </summary>
        private void HandleConfigureLoadoutRequestFailed(Exception error, CustomisationSelections previousCustomisations)
        {
            PopupUtils.ShowErrorPopup("request_error", "request_error_save_config");
            FGReporting.SendReportForFailedRequest("ConfigureLoadoutOrEmotes", error);
            
            // Undo the equipping on a failure 
            if (previousCustomisations.LoadoutSelectionEquals(_playerProfile.CustomisationSelections) == false)
            {
                _playerProfile.CustomisationSelections = previousCustomisations;
                CustomisationSelectionUtils.BroadcastCustomisationSelections(previousCustomisations);
            }
        }

        /// <summary>
        /// Only the first item of the reward's contents is previewed, with that item's quantity and
        /// the premium flag of the selected reward. Missing or empty contents clear the item view
        /// and cancel any preview.
        /// </summary>
        public void PreviewReward(SeasonScreenRewardGridPreviewEvent evt)
        {
            int selectedIndex = evt.SelectedIndex;
            SeasonRewardData selectedReward = evt.SelectedReward;
            string rewardContentId = evt.RewardContentId;
            _rewardsSO.TryGetReward(rewardContentId, out RewardContents rewardContents);

            if (rewardContents != null && rewardContents.Items.Length > 0)
            {
                RewardItem rewardItem = rewardContents.Items[0];
                IItemDefinition itemDefinition = CMSDatabaseSO.GetAssetWithId(rewardItem.GroupIdString, rewardItem.ItemId);
                // UpdateSelectedShouldShowItemType runs after SetData because it reads ItemType
                // and ItemData from the view model.
                UpdateSelectedIsEquippable(itemDefinition);
                
                _selectedItemViewModel.SetData(itemDefinition);
                PreviewReward(itemDefinition, rewardContents.Items[0].Quantity, selectedReward.IsPremium);
                UpdateSelectedShouldShowItemType(_selectedItemViewModel);
            }
            else
            {
                _selectedItemViewModel.SetData(null);
                CancelPreviewReward();
            }
        }

        private void UpdateSelectedShouldShowItemType(ItemDefinitionViewModel selectedItemViewModel)
        {
            //Tempararilly used for DisplayName hiding Reward type if displayed rewarard is Crown(s) type.
            bool shouldHideReward = selectedItemViewModel.ItemType == ItemType.Currency && CMSConstants.Currencies.Crowns == selectedItemViewModel.ItemData.ItemId;
            SelectedShouldShowItemType = !shouldHideReward;
        }
        
        /// <summary>
        /// The previous preview is cancelled first, so the plinth and name tag are reset before the
        /// new one. A null item leaves everything cancelled and sends no preview event.
        /// </summary>
        private void PreviewReward(IItemDefinition item, int quantity = 1, bool isPremium = false)
        {
            CancelPreviewReward();

            if (item == null)
            {
                return;
            }
            
            if (item.ItemType == ItemType.Interface)
            {
                PreviewInterface(item);
            }
            else if (item.ItemType == ItemType.Currency)
            {
                // Gems go to PreviewHardCurrency. Other currencies go to PreviewCurrency, which
                // animates only crowns and kudos.
                if (item.ItemId == CMSConstants.Currencies.Gems)
                {
                    PreviewHardCurrency(item);
                }
                else
                {
                    PreviewCurrency(item);
                }
            }
            
            SetPreviewType(item.ItemType, item.ItemId, item);
            
            Broadcaster.Instance.Broadcast(new PreviewItemEvent(item, quantity).SetId(PreviewEventId.Reward).SetPremium(isPremium));
        }
        
        /// <summary>
        /// Uses the scroll's currently selected reward rather than the event's. If either value is
        /// null, the previous SelectedIsEquippable stays. Equippable means unlocked, equippable and
        /// not already equipped.
        /// </summary>
        private void UpdateSelectedIsEquippable(IItemDefinition itemDefinition)
        {
            SeasonRewardData data = _rewardScroll.GetCurrentlySelected();
            if (data == null || itemDefinition == null)
            {
                return;
            }
            
            SelectedIsEquippable = data.IsUnlocked && itemDefinition.IsEquippable && 
                                   (!_playerProfile.CustomisationSelections.IsEquipped(itemDefinition));
            RaisePropertyChanged(nameof(SelectedIsEquippable));
        }

        private void PreviewInterface(IItemDefinition item)
        {
            // A nameplate preview is shown with the player's current nickname, and a nickname
            // preview with the current nameplate, so only the previewed part changes.
            if (item is NameplateOption npo)
            {
                string playerKey = GlobalGameStateClient.Instance.GetLocalPlayerKey();
                NicknameOption nicknameOption = _playerProfile.CustomisationSelections?.NicknameOption;
                if (_nameTag != null)
                {
                    _nameTag.UpdateDisplay(playerKey, ClientBuildDetails.Platform, nicknameOption, npo);
                }
            }
            else if (item is NicknameOption nno)
            {
                string playerKey = GlobalGameStateClient.Instance.GetLocalPlayerKey();
                NameplateOption nameplateOption = _playerProfile.CustomisationSelections?.NameplateOption;
                if (_nameTag != null)
                {
                    _nameTag.UpdateDisplay(playerKey, ClientBuildDetails.Platform, nno, nameplateOption);
                }
            }

            // Completing the previous punch before starting a new one keeps repeated previews from
            // stacking their scale changes.
            _punchNameTagTween?.Complete();
            if (_nameTag != null)
            {
                _punchNameTagTween = _nameTag.transform.DOPunchScale(_nameTagScalePunch * Vector3.one, _nameTagScalePunchDuration);
            }
        }

        /// <summary>
        /// Each currency has its own tween, completed before restarting. Currencies other than
        /// crowns and kudos get no animation here.
        /// </summary>
        private void PreviewCurrency(IItemDefinition item)
        {
            if (item.ItemId == CMSConstants.Currencies.Crowns)
            {
                _crownPreviewTween?.Complete();
                _crownPreviewTween = _plinthController.CrownRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one, _currencyScalePunchDuration);
            }
            else if (item.ItemId == CMSConstants.Currencies.Kudos)
            {
                _kudosPreviewTween?.Complete();
                _kudosPreviewTween = _plinthController.KudosRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one, _currencyScalePunchDuration);
            }
        }
        
        private void PreviewHardCurrency(IItemDefinition item)
        {
            if(item.ItemId == CMSConstants.Currencies.Gems)
            {
                _gemPreviewTween?.Complete();
                _gemPreviewTween = _plinthController.GemRoot.transform.DOPunchScale(_currencyScalePunch * Vector3.one, _currencyScalePunchDuration);
            }
        }

        /// <summary>
        /// Broadcasts a cancel for reward previews. ItemType.None falls to the default branch,
        /// which hides the name tag and puts the plinth back to its Character state.
        /// </summary>
        private void CancelPreviewReward()
        {
            Broadcaster.Instance.Broadcast(new CancelPreviewItemEvent().SetId(PreviewEventId.Reward));
            SetPreviewType(ItemType.None);
        }
        
        /// <summary>
        /// The name tag is active only for Interface items. The celebration preview flag needs both
        /// a VictoryOption and the Celebration type.
        /// </summary>
        private void SetPreviewType(ItemType itemType, string itemId = "", IItemDefinition itemDefinition = null)
        {
            if (_nameTag != null)
            {
                _nameTag.gameObject.SetActive(itemType == ItemType.Interface);
            }

            VictoryOption victoryOption = null;
            if (itemDefinition is VictoryOption option)
            {
                victoryOption = option;
            }
            
            ShouldShowCelebrationPreview = victoryOption != null && itemType == ItemType.Celebration;
            
            switch (itemType)
            {
                case ItemType.Interface:
                    _plinthController.SetState(PlinthController.State.None);
                    break;
                case ItemType.Currency:
                {
                    if (itemId == CMSConstants.Currencies.Kudos)
                    {
                        _plinthController.SetState(PlinthController.State.Kudos);
                    }
                    else if (itemId == CMSConstants.Currencies.Crowns)
                    {
                        _plinthController.SetState(PlinthController.State.Crown);
                    }
                    else if (itemId == CMSConstants.Currencies.Gems)
                    {
                        _plinthController.SetState(PlinthController.State.Gems);
                    }
                    break;
                }
                case ItemType.Celebration:
                    // A celebration without a VictoryOption also leaves the plinth state as it
                    // was.
                    if (victoryOption != null)
                    {
                        // Can result in a pointer update run off being played in the hanger at a later point if user moves away during preview duration.
                        Broadcaster.Instance.Broadcast(new RequestCelebrationPreview { VictoryOption = victoryOption});
                        _plinthController.SetState(PlinthController.State.None);
                    }
                    break;
                default:
                    _plinthController.SetState(PlinthController.State.Character);
                    break;
            }
        }

        [System.Serializable]
        public class Data
        {
            public PlinthController PlinthController;
        }
    }
}
