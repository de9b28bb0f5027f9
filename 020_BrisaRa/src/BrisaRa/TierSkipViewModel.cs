/*
 * Drives a season-screen panel where the player picks how many fame tiers to skip and buys that
 * skip through the store. On enable it reads the current season and the store's tier-skip bundle,
 * builds one TierSkipSlotData per bundle item and marks the largest one. It then waits in a
 * coroutine until every slot has registered and the rewards collection is ready before selecting
 * the first slot. Selecting a slot, by tabbing or by picking a reward in the grid, recomputes
 * affordability, the target tier label, the overridden fame bar and which reward cards show as
 * skipped. Purchasing opens a confirmation popup when the wallet can pay, or the currency screen
 * when it cannot, and a flag blocks a second transaction while one is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Events;
using UnityEngine;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using FallGuys.Store.Protocol.Client;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using BrisaRa.Store;
using BrisaRa.CatapultServices;
using static CatapultAnalyticsClient.Season;
using static CatapultAnalyticsClient.Season.SeasonReachTierEvent;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class TierSkipViewModel : FG.Common.UI.FocusableViewModel
    {
        /// <summary>
        /// One entry per item in the tier-skip bundle options, rebuilt on every OnEnable. Its count
        /// is the number of slots _Start waits for before selecting a default.
        /// </summary>
        public List<TierSkipSlotData> TierSkipData { get; private set; } = new List<TierSkipSlotData>();
        
        [UnityEngine.SerializeField]
        private SeasonScreenInputHandler _inputHandler = null;
        [UnityEngine.SerializeField]
        private SeasonScreenRewardsScrollViewModel _rewardsScroll = null;

        // localisation
        const string kSkipToTierLabelLocalisationKey = "tier_skip_label_skip";
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [UnityEngine.SerializeField]
        private LocalisedStrings _localisedStrings = null;

        // season data
        private FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto _currentSeason;

        // Slot references
        private SeasonRewardViewModel[] _seasonRewardComponents = null;
        /// <summary>
        /// Registered slots keyed by their skip quantity, so two slots with the same quantity
        /// cannot coexist: Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Dictionary<int, TierSkipSlot> _tierSkipSlots = new Dictionary<int, TierSkipSlot>();

        // Input
        private bool _isPopupOpen = false;

        // Events
        private EventSystem.Handle _elementSelectedHandler;

        //Interactivity linked fields
        private TierSkipSlot _currentSelectedSlot = null;
        /// <summary>
        /// True only while a slot is selected. OnPurchaseClicked refuses to act when it is false.
        /// </summary>
        private bool _canPurchase = false;
        private bool _isPurchaseAffordable = false;
        #region Interface

        /// <summary>
        /// Raises a change notification only when the value actually changes, so bindings are not
        /// refreshed for repeated identical writes. IsPurchaseAffordable and PurchaseButtonAlpha
        /// follow the same pattern.
        /// </summary>
        public bool CanPurchase
        {
            get { return _canPurchase; }
            set
            {
                if (_canPurchase != value)
                {
                    _canPurchase = value;
                    RaisePropertyChanged("CanPurchase");
                }
            }
        }

        public bool IsPurchaseAffordable
        {
            get { return _isPurchaseAffordable; }
            set
            {
                if (_isPurchaseAffordable != value)
                {
                    _isPurchaseAffordable = value;
                    RaisePropertyChanged("IsPurchaseAffordable");
                }
            }
        }
        private float _purchaseButtonAlpha = 1.0f;
        const float kAlphaWhenNotAffordable = 0.5f;
        /// <summary>
        /// 1 when the selected slot is affordable. It drops to kAlphaWhenNotAffordable both when
        /// the wallet is short and when nothing is selected.
        /// </summary>
        public float PurchaseButtonAlpha
        {
            get { return _purchaseButtonAlpha; }
            set
            {
                if (_purchaseButtonAlpha != value)
                {
                    _purchaseButtonAlpha = value;
                    RaisePropertyChanged("PurchaseButtonAlpha");
                }
            }
        }

        /// <summary>
        /// Tier number shown in the label, derived in UpdateSelectedSlot as last unlocked tier
        /// index + skip quantity + 2, and 0 when nothing is selected.
        /// </summary>
        private int _currentNewTier = 0;

        [SerializeField]
        private CollectionBinding _fameRewardsCollectionBinding;

        public CurrencyPanelViewModel.CurrencyPanelData CurrencyPanelData
        {
            get
            {
                return _currencyPanelData;
            }
            private set
            {
                if (value != _currencyPanelData)
                {
                    _currencyPanelData = value;
                    RaisePropertyChanged("CurrencyPanelData");
                }
            }
        }
        private CurrencyPanelViewModel.CurrencyPanelData _currencyPanelData;

        /// <summary>
        /// Set when a transaction request begins and cleared on failure or on the next OnEnable. It
        /// keeps a second confirmation from starting another purchase, and it keeps ReturnFromPopup
        /// from reselecting the default slot.
        /// </summary>
        private bool _isTierSkipPurchaseStarted;
        private bool _isFameRewardsCollectionReady;
        /// <summary>
        /// Fame required for the target tier of the current selection, reused for reward cards that
        /// scroll into view after selection.
        /// </summary>
        private int _newRequiredFameCached;
        public string CurrentNewTierText
        {
            get { return string.Format(_localisedStrings.GetString(kSkipToTierLabelLocalisationKey), _currentNewTier); }
        }

        /// <summary>
        /// Slots register themselves under the quantity of their own item, taken from the option at
        /// the slot's ItemIndex. _Start counts these registrations against TierSkipData.
        /// </summary>
        public void RegisterTierSkipSlot(TierSkipSlot slot)
        {
            int quantity = slot.SeasonPassOptionDto.Items.ElementAtOrDefault(slot.ItemIndex).Quantity.Value;
            _tierSkipSlots.Add(quantity, slot);
        }
        #endregion Interface

        protected override void Awake()
        {
            base.Awake();
            // Readiness is read before subscribing, so a collection that became ready before this
            // Awake is not missed.
            _isFameRewardsCollectionReady = _fameRewardsCollectionBinding.IsCollectionReady;
            _fameRewardsCollectionBinding.OnCollectionReady += OnCollectionReady;
        }

        protected override void OnDestroy()
        {
            _fameRewardsCollectionBinding.OnCollectionReady -= OnCollectionReady;
            base.OnDestroy();
        }

        private IEnumerator _Start()
        {
            // Blocks until every data entry has a registered slot and the fame rewards collection
            // has reported ready. Without this wait, SelectDefaultTier could find no slot with
            // GlobalIndex 0, and the reward components would not exist yet.
            yield return CoroutineUtils.WaitUntil(() => _tierSkipSlots.Count == TierSkipData.Count && _isFameRewardsCollectionReady);
            if (_seasonRewardComponents == null)
            {
                UpdateSeasonRewardsHierarchy();
            }
            yield return null; // Waiting for FocusableViewModel.Awake to finish in order to get focus
            SelectDefaultTier();
        }

        private void OnEnable()
        {
            // Subscriptions made here are undone one for one in OnDisable, so enabling the panel
            // repeatedly does not stack handlers.
            _fameRewardsCollectionBinding.OnShowNextElement += OnShowNextElement;
            _fameRewardsCollectionBinding.OnShowPreviousElement += OnShowPreviousElement;

            ((EventSystem)Broadcaster.Instance).RaiseEvent(new MenuSubscreenOpenCloseEvent(true, false, 1));
            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(false, false, true));

            // A fresh opening starts with no purchase in flight and no popup open, whatever state
            // the last session left behind.
            _isTierSkipPurchaseStarted = false;
            _isPopupOpen = false;

            _elementSelectedHandler = ((EventSystem)Broadcaster.Instance).Register<SeasonScreenRewardGridPreviewEvent>(OnRewardSelected);
            _inputHandler.onTabLeft += OnTabLeft;
            _inputHandler.onTabRight += OnTabRight;

            // Going to take next reward count of fame into consideration to show what the user is about to progress into
            _currentSeason = BrisaRa.CatapultServices.CatapultServices.Instance?.PlayerSeasonService.PlayerSeason.CurrentSeason;
            // Zero-based index of the last unlocked tier, or -1 when no tier is unlocked yet. All
            // later tier arithmetic builds on this value.
            int lastUnlockedTier = _currentSeason.GetLastUnlockedTierInfo()?.FameTierIndex ?? -1;
            int maxTier = _currentSeason.FameTiers.Count - 1;

            // Both collections are emptied before rebuilding, so slots left from a previous
            // opening do not count toward the _Start wait.
            _tierSkipSlots.Clear();
            TierSkipData.Clear();

            // obtain and populate tier skip data from the skip tier bundle and season tiers
            SymphonyStoresDto symphonyStores = BrisaRa.CatapultServices.CatapultServices.Instance.SymphonyStoreService?.SymphonyStores;
            SymphonyStoreSectionDto storeSection = SymphonyDtoUtils.GetStoreSection(SeasonPass.Instance.CurrentSeason?.SeasonPass?.Store.Id,
                                                                                    SeasonPass.Instance.CurrentSeason?.SeasonPass?.StoreFront.Id,
                                                                                    SeasonPass.Instance.CurrentSeason?.SeasonPass?.TierSkipSection.Id);
            List<SymphonyStoreBundleDto> bundles = SymphonyDtoUtils.GetBundles(storeSection);
            int maxSlotIndex = 0;
            int maxSlotSize = 0;
            int totalIndex = 0;
            if (bundles != null)
            {
                foreach (SymphonyStoreBundleDto sssd in bundles)
                {
                    SeasonPassBundleDto bundle = sssd as SeasonPassBundleDto;
                    // Skips entries that are not SeasonPassBundleDto or are not in the
                    // fame_tier_skip category. The first entry that passes ends the loop through
                    // the break below.
                    if (bundle == null || sssd.CategoryName != "fame_tier_skip")
                    {
                        continue;
                    }
                    for (int x = 0; x < bundle.Options.Count; x++)
                    {
                        SeasonPassOptionDto option = SymphonyDtoUtils.GetBundleOption(bundle, x);
                        // There is one item for each option within a bundle;
                        int itemIndexer = 0;
                        foreach (SymphonyStoreBundleItemDto item in option.Items)
                        {
                            // A skip is out of range when it would pass the final tier. For
                            // example, with 20 tiers (maxTier 19) and lastUnlockedTier 15, a
                            // quantity of 5 gives 20 > 19. A null quantity makes the lifted sum
                            // null, so the comparison is false.
                            bool outOfRange = item.Quantity + lastUnlockedTier > maxTier;
                            TierSkipData.Add(new TierSkipSlotData
                            {
                                SymphonyStoreBundleDto = sssd,
                                SymphonyStoreSectionDto = storeSection,
                                SeasonPassOptionDto = option,
                                TireSkipOutOfRange = outOfRange,
                                TierSkipVM = this,
                                ItemIndex = itemIndexer,
                                GlobalIndex = totalIndex
                            });
                            // Tracks the item with the largest quantity. The strict comparison
                            // keeps the first of equal quantities.
                            if (item.Quantity is int quantity && quantity > maxSlotSize)
                        {
                                maxSlotIndex = totalIndex;
                                maxSlotSize = item.Quantity.Value;
                            }
                            itemIndexer++;
                            totalIndex++;
                        }
                    }
                    // Only one bundle will be of type "fame_tier_skip". Break out once found.
                    break;
                }
            }
            if (TierSkipData.Count > 0)
            {
                // Only the largest-quantity entry is flagged as the valuable option.
                TierSkipData[maxSlotIndex].TireSkipValuable = true;
            }
            RaisePropertyChanged("TierSkipData");

            // Starts with nothing selected, which disables purchase and resets the fame bar until
            // _Start selects the default slot.
            UpdateSelectedSlot(null);
            StartCoroutine(_Start());
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
           
            // While focused, both the back prompt and touch back return to the main season screen.
            // OnLoseFocus clears them with an empty prompt set.
            NavPromptChanged navPromptChanged = new NavPromptChanged(new Dictionary<NavPrompt, System.Action>()
            {
                {NavPrompt.Back,        ReturnToMainSeasonScreen},
                {NavPrompt.TouchBack,   ReturnToMainSeasonScreen}
            });

            ((EventSystem)Broadcaster.Instance).RaiseEvent(navPromptChanged);
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            var navPromptChanged = new NavPromptChanged();
            ((EventSystem)Broadcaster.Instance).RaiseEvent(navPromptChanged);
        }

        private void OnDisable()
        {
            _fameRewardsCollectionBinding.OnShowNextElement -= OnShowNextElement;
            _fameRewardsCollectionBinding.OnShowPreviousElement -= OnShowPreviousElement;

            ((EventSystem)Broadcaster.Instance).RaiseEvent(new MenuSubscreenOpenCloseEvent(false, true, 1));
            Broadcaster.Instance.Broadcast(new MainMenuPlinthRigSetStateEvent(true, false, true));

            foreach (KeyValuePair<int, TierSkipSlot> pair in _tierSkipSlots)
            {
                pair.Value.Deselect();
            }
            // reset the fame bar
            Broadcaster.Instance.Broadcast(new OverrideSeasonProgressEvent(_currentSeason.AccruedFame));

            ((EventSystem)Broadcaster.Instance).Deregister(_elementSelectedHandler);

            _inputHandler.onTabLeft -= OnTabLeft;
            _inputHandler.onTabRight -= OnTabRight;
        }

        /// <summary>
        /// Called when the confirmation popup or the currency screen closes. It hands input back to
        /// this screen and, unless a purchase was started, returns the selection to the first slot.
        /// </summary>
        private void ReturnFromPopup()
        {
            ((EventSystem)Broadcaster.Instance).RaiseEvent(new InputHandlersManager.FocusInputHandlerEvent(_inputHandler.InputHandlerType));
            _isPopupOpen = false;

            if (!_isTierSkipPurchaseStarted)
            {
                SelectDefaultTier();
            }
        }

        /// <summary>
        /// Linear search over the registered slots for the given GlobalIndex. It triggers the
        /// slot's own click handling and does nothing when no slot matches.
        /// </summary>
        private void SelectTierByIndex(int index)
        {
            foreach (KeyValuePair<int, TierSkipSlot> pair in _tierSkipSlots)
            {
                if (pair.Value.GlobalIndex == index)
                {
                    pair.Value.OnClick();
                    break;
                }
            }
        }

        private void SelectDefaultTier()
        {
            // Picking the first slot
            SelectTierByIndex(0);
        }

        /// <summary>
        /// Handles a reward chosen in the grid. A tier already unlocked clears the selection.
        /// Otherwise the smallest in-range skip that reaches the chosen tier is selected, falling
        /// back to the largest in-range skip when none reaches it.
        /// </summary>
        private void OnRewardSelected(SeasonScreenRewardGridPreviewEvent evt)
        {
            UpdateSeasonRewardsHierarchy();
            _currentSeason = BrisaRa.CatapultServices.CatapultServices.Instance?.PlayerSeasonService.PlayerSeason.CurrentSeason;
            int lastUnlockedTier = _currentSeason.GetLastUnlockedTierInfo()?.FameTierIndex ?? -1;

            // Picking a reward at or below the last unlocked tier has nothing to skip to, so every
            // slot is deselected.
            if (evt.SelectedIndex <= lastUnlockedTier)
            {
                foreach (KeyValuePair<int, TierSkipSlot> pair in _tierSkipSlots)
                {
                    pair.Value.Deselect();
                }

                UpdateSelectedSlot(null);
            }
            else
            {
                TierSkipSlot minOption = null;
                TierSkipSlot maxOption = null;

                foreach (KeyValuePair<int, TierSkipSlot> pair in _tierSkipSlots)
                {
                    int value = pair.Value.SeasonPassOptionDto.Items.ElementAtOrDefault(pair.Value.ItemIndex).Quantity.Value;

                    // Min option rule
                    if (!pair.Value.OutOfRange && lastUnlockedTier + value >= evt.SelectedIndex && (minOption == null || value < minOption.SeasonPassOptionDto.Items.First().Quantity.Value))
                    {
                        minOption = pair.Value;
                    }

                    // Max option rule
                    if (!pair.Value.OutOfRange && (maxOption == null || value > maxOption.SeasonPassOptionDto.Items.ElementAtOrDefault(maxOption.ItemIndex).Quantity.Value))
                    {
                        maxOption = pair.Value;
                    }
                }

                // When no skip reaches the chosen tier, such as index 20 in the example above, the
                // largest in-range skip (10) is used instead.
                if (minOption == null)
                {
                    minOption = maxOption;
                }

                foreach (KeyValuePair<int, TierSkipSlot> pair in _tierSkipSlots)
                {
                    if (minOption != null && pair.Value == minOption)
                    {
                        pair.Value.Select();
                        UpdateSelectedSlot(pair.Value);
                    }
                    else
                    {
                        pair.Value.Deselect();
                    }
                }
            }
        }

        /// <summary>
        /// Central refresh for a selection change. It updates the purchase flags, the target tier
        /// label, the overridden fame bar, the skipped state of reward cards and the currency panel
        /// price. Passing null resets these to the unselected state.
        /// </summary>
        private void UpdateSelectedSlot(TierSkipSlot slot)
        {
            _currentSelectedSlot = slot;
            if (_currentSelectedSlot == null)
            {
                CanPurchase = false;
                _currentNewTier = 0;
                PurchaseButtonAlpha = kAlphaWhenNotAffordable;
                    RaisePropertyChanged("CurrentNewTierText");

                // reset the fame bar
                Broadcaster.Instance.Broadcast(new OverrideSeasonProgressEvent(_currentSeason.AccruedFame));
            }
            else
            {
                CanPurchase = true;
                var fameTierSkipBundle = _currentSelectedSlot.SeasonPassBundleDto;
                var itemPaymentLineDto = SymphonyDtoUtils.GetItemPaymentLineFromBundle(fameTierSkipBundle, fameTierSkipBundle.Index);
                var playerWalletService = BrisaRa.CatapultServices.CatapultServices.Instance.PlayerWalletService;
                // Affordability is checked against the payment line of the selected bundle, and
                // the button alpha mirrors the result.
                IsPurchaseAffordable = playerWalletService.CheckIfEnoughCurrency(itemPaymentLineDto);
                PurchaseButtonAlpha = IsPurchaseAffordable ? 1f : kAlphaWhenNotAffordable;

                int lastUnlockedTier = _currentSeason.GetLastUnlockedTierInfo()?.FameTierIndex ?? -1;
                int value = _currentSelectedSlot.SeasonPassOptionDto.Items.ElementAtOrDefault(_currentSelectedSlot.ItemIndex).Quantity.Value;
                // With lastUnlockedTier 4 and a quantity of 3, the label tier is 4 + 3 + 2 = 9.
                // OnShowNextElement and OnShowPreviousElement compare against this value with the
                // same +2 offset.
                _currentNewTier = lastUnlockedTier + value + 2;
                RaisePropertyChanged("CurrentNewTierText");
                
                int quantity = _currentSelectedSlot.SeasonPassOptionDto.Items.ElementAtOrDefault(slot.ItemIndex).Quantity.Value;
                // Looks up the fame required for tier index lastUnlockedTier + quantity, for
                // example 4 + 3 = 7, and broadcasts it so the fame bar previews the post-skip
                // progress.
                _newRequiredFameCached = _currentSeason.GetTierInfoForLevel(lastUnlockedTier is var unlocked && unlocked != null ? lastUnlockedTier + quantity : quantity - 1).FameRequired;
                Broadcaster.Instance.Broadcast(new OverrideSeasonProgressEvent(_newRequiredFameCached));
                // The leading instant-reward components are always shown as covered by the skip.
                for (int i = 0; i < _rewardsScroll.InstantRewards.Count; i++)
                {
                    _seasonRewardComponents[i].SetTierSkipsMode(true, true);
                }
                for (int i = _rewardsScroll.InstantRewards.Count; i < _seasonRewardComponents.Length; i++)
                {
                    // Maps each remaining component to its collection element by offsetting from
                    // the first element on screen. With 2 instant rewards and
                    // FirstElementOnScreenIndex 10, component 3 maps to element 11, which is
                    // marked skipped when 11 <= lastUnlockedTier + value.
                    int elementIndex = _fameRewardsCollectionBinding.FirstElementOnScreenIndex + i - _rewardsScroll.InstantRewards.Count;
                    _seasonRewardComponents[i].SetTierSkipsMode(true, elementIndex <= lastUnlockedTier + value);
                }

                // Feeds the currency panel the payment currency id and the slot price, so the
                // displayed cost follows the selection.
                CurrencyPanelData = new CurrencyPanelViewModel.CurrencyPanelData(itemPaymentLineDto.Id, _currentSelectedSlot.Price);
            }
        }

        /// <summary>
        /// Scrolls the reward list to the tier a skip of this quantity lands on. With
        /// lastUnlockedTier 4 and quantity 3, that is tier level 8.
        /// </summary>
        public void OnTierSkipSelected(int quantity)
        {
            int lastUnlockedTier = _currentSeason.GetLastUnlockedTierInfo()?.FameTierIndex ?? -1;
            _rewardsScroll.ScrollToTierLevelReward(lastUnlockedTier + 1 + quantity, true);
        }

        /// <summary>
        /// Reward cards scrolled into view after selection receive the cached preview fame and a
        /// skipped state based on the last on-screen index compared with _currentNewTier.
        /// </summary>
        private void OnShowNextElement(ViewModel viewModel)
        {
            var seasonRewardVM = viewModel as SeasonRewardViewModel;
            if (seasonRewardVM != null)
            {
                seasonRewardVM.OverrideSeasonProgress(_newRequiredFameCached);
                seasonRewardVM.SetTierSkipsMode(true, _fameRewardsCollectionBinding.LastElementOnScreenIndex + 2 <= _currentNewTier);
            }
        }

        private void OnShowPreviousElement(ViewModel viewModel)
        {
            var seasonRewardVM = viewModel as SeasonRewardViewModel;
            if (seasonRewardVM != null)
            {
                seasonRewardVM.OverrideSeasonProgress(_newRequiredFameCached);
                seasonRewardVM.SetTierSkipsMode(true, _fameRewardsCollectionBinding.FirstElementOnScreenIndex + 2 <= _currentNewTier);
            }
        }

        /// <summary>
        /// Ignores the click when nothing is selected, purchase is disabled or a popup is already
        /// open. Otherwise it opens either the confirmation popup or the currency screen, and both
        /// call ReturnFromPopup when closed.
        /// </summary>
        public void OnPurchaseClicked()
        {
            if (_currentSelectedSlot == null || !CanPurchase || _isPopupOpen)
            {
                return;
            }

            // Retrieve data from hierarchical TierSkipSlot
            SeasonPassBundleDto seasonPassBundleDto = _currentSelectedSlot.SeasonPassBundleDto;
            SymphonyStoreSectionDto storeSection = _currentSelectedSlot.SymphonyStoreSectionDto;
            int bundleOption = _currentSelectedSlot.SeasonPassOptionDto.Index;

            // The payment line comes from the option index of the selected slot and is used both
            // for the wallet check and for the purchase request.
            ItemPaymentLineDto itemPaymentLineDto = SymphonyDtoUtils.GetItemPaymentLineFromBundle(seasonPassBundleDto, bundleOption);
            ItemPurchaseDto itemPurchaseDto = new ItemPurchaseDto() { Item = itemPaymentLineDto };
            
            _currentSeason = BrisaRa.CatapultServices.CatapultServices.Instance?.PlayerSeasonService.PlayerSeason.CurrentSeason;
            int? lastUnlockedTier = _currentSeason.GetLastUnlockedTierInfo()?.FameTierIndex;
            var playerWalletService = BrisaRa.CatapultServices.CatapultServices.Instance.PlayerWalletService;
            if (playerWalletService.CheckIfEnoughCurrency(itemPaymentLineDto))
            {
                var data = new TierSkipPurchaseConfirmationPopup.Data()
                {
                    NewLevel = _currentNewTier,
                    OnConfirmation = () =>
                    {
                        // The flag is set before the request is made, so repeated confirmations
                        // cannot begin a second transaction. The failure callback clears it again
                        // to allow a retry.
                        if (!_isTierSkipPurchaseStarted)
                        {
                            _isTierSkipPurchaseStarted = true;
                            var storeFrontId = SeasonPass.Instance.CurrentSeason?.SeasonPass?.StoreFront?.Id;

                            SymphonyFGProduct symphonyFGProduct = new SymphonyFGProduct(
                                SeasonPass.Instance.CurrentSeason?.SeasonPass?.Store?.Id,
                                storeFrontId,
                                storeSection.Id,
                                seasonPassBundleDto.BundleSlotId,
                                seasonPassBundleDto.BundleId,
                                itemPurchaseDto);

                            TierSkip.Instance.BeginTierSkipTransactionRequest(symphonyFGProduct, bundleOption,
                        () =>
                        {
                            // Analytics are sent only from the success callback, after the
                            // transaction request completes.
                            SendSeasonPassAnalytics(seasonPassBundleDto, bundleOption);
                        },
                        (e) =>
                        {
                            Debug.LogError("Error on BeginTierSkipTransactionRequest");
                            _isTierSkipPurchaseStarted = false;
                        });
                        }
                        else
                        {
                            GDbg.DebugLogWarning("Tier skip purchase in progress, cannot repurchase until first purchase complete.");
                        }
                    },
                    SeasonPassBundleDto = _currentSelectedSlot.SeasonPassBundleDto,
                    SeasonPassOptionDto = _currentSelectedSlot.SeasonPassOptionDto
                };

                TierSkip.ShowConfirmationPopup(data, ReturnFromPopup);
            }
            else
            {
                // When the wallet is short, store navigation analytics are sent and the currency
                // screen opens for the missing currency instead of the confirmation popup.
                AnalyticsUtilsClient.CacheStoreOpened();
                AnalyticsUtilsClient.SendStoreNavigationAnalyticsEvent("store");
                AnalyticsUtilsClient.SendStoreNavigationAnalyticsEvent($"store/productinfo/{seasonPassBundleDto.BundleId}/getcurrency");
                SymphonyStoreCurrencyScreenViewModel.ShowScreen(itemPaymentLineDto.Id, ReturnFromPopup);
            }

            // Set on both branches, blocking further purchase clicks and OnClose until
            // ReturnFromPopup clears it.
            _isPopupOpen = true;
        }

            /// <summary>
            /// Sends one reach-tier analytics event for each fame_tier_skip item in the purchased
            /// option, counting a missing quantity as 0.
            /// </summary>
            private void SendSeasonPassAnalytics(SeasonPassBundleDto seasonPassBundleDto, int bundleOption)
        {
            SymphonyStoreBundleItemDto[] itemsInBundleOption = SymphonyDtoUtils.GetItemsFromBundleOption(seasonPassBundleDto, bundleOption).ToArray();

            foreach (SymphonyStoreBundleItemDto item in itemsInBundleOption)
            {
                if (item.ContentId == "fame_tier_skip")
                {
                    int quantity = item.Quantity.HasValue ? item.Quantity.Value : 0;
                    SeasonReachTierEvent.TrackEvent(MethodReachedType.TierSkip, quantity);
                }
            }
        }

        /// <summary>
        /// Moves the selection one slot left and wraps from the first slot to the last. With
        /// nothing selected, it starts from the last slot.
        /// </summary>
        public void OnTabLeft()
        {
            int newIndex = _currentSelectedSlot != null ? _currentSelectedSlot.GlobalIndex - 1 : _tierSkipSlots.Count - 1;
            if (newIndex < 0)
            {
                newIndex = _tierSkipSlots.Count - 1;
            }
            SelectTierByIndex(newIndex);
        }

        public void OnTabRight()
        {
            // Moves the selection one slot right and wraps with modulo. With 3 slots, index 2 goes
            // to 0, and with nothing selected it starts at 0.
            int newIndex = _currentSelectedSlot != null ? (_currentSelectedSlot.GlobalIndex + 1) % _tierSkipSlots.Count : 0;
            SelectTierByIndex(newIndex);
        }

        /// <summary>
        /// Closing is ignored while a popup is open, so the screen cannot be left under the
        /// confirmation or currency screen.
        /// </summary>
        public void OnClose()
        {
            if (_isPopupOpen)
            {
                return;
            }
            ReturnToMainSeasonScreen();
        }

        private void ReturnToMainSeasonScreen()
        {
            ((EventSystem)Broadcaster.Instance).RaiseEvent(new SeasonScreenManager.ReturnToMainSeasonScreenEvent());
            Broadcaster.Instance.Broadcast(new MainMenuCharacterResetPositionEvent());
        }

        private void OnCollectionReady(bool ready)
        {
            _isFameRewardsCollectionReady = ready;
        }

        #region Hierarchy

        /// <summary>
        /// Refreshes the rewards scroll hierarchy and caches its components, which
        /// UpdateSelectedSlot indexes by position.
        /// </summary>
        private void UpdateSeasonRewardsHierarchy()
        {
            _rewardsScroll.UpdateRewardsHierarchy();
            _seasonRewardComponents = _rewardsScroll.SeasonRewardComponents;
        }

        #endregion Hierarchy
    }
}
