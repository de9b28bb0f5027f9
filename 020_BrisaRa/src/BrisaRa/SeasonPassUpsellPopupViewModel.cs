/*
 * Runs the season pass upsell popup, which offers the current season pass and a larger bundle side
 * by side. Awake fills the texts and image IDs from the CMS schema for the current season and
 * listens for game reloads until destroyed. Each enable listens for new seasons and fills prices
 * from the season pass store bundle. The two purchase buttons record which option was chosen and
 * open the confirmation flow. On regaining focus, the popup either closes because a purchase flow
 * is running or restores the back prompts and refocuses the chosen button.
 */
using FallGuys.Store.Protocol.Client.Dtos;
using System;
using System.Collections.Generic;
using Events;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using BrisaRa.Store;
using BrisaRa.UI.Core;
using Localisation;
using MIVAREX.Utility;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BrisaRa
{
    public class SeasonPassUpsellPopupViewModel : ScreenViewModel
    {
        [DefaultToFirstInstance(typeof(LocalisedStrings))]
        [SerializeField]
        private LocalisedStrings _localisedStrings = null;

        /// <summary>
        /// Read live from the SeasonPass singleton on each access.
        /// </summary>
        public bool HasSeasonPass => Singleton<SeasonPass>.Instance.HasCurrentSeasonPass;

        public DateTime SeasonEndDate { get; private set; }
        public string SeasonEndDateString { get; private set; }
        public string SeasonEndText { get; private set; }

        public string SeasonPassFootnote { get; private set; }
        public string SeasonPassTitle { get; private set; }
        public string SeasonPassSubtitle { get; private set; }
        public string SeasonPassLine1 { get; private set; }
        public string SeasonPassLine2 { get; private set; }
        public string SeasonPassLine3 { get; private set; }
        public string SeasonPassLine4 { get; private set; }
        public string SeasonPassId { get; private set; }
        public string SeasonPassCurrency { get; private set; }
        public int SeasonPassCost { get; private set; }

        public string SeasonPassBundleTitle { get; private set; }
        public string SeasonPassBundleSubtitle { get; private set; }
        public string SeasonPassBundleLine1 { get; private set; }
        public string SeasonPassBundleLine2 { get; private set; }
        public string SeasonPassBundleLine3 { get; private set; }
        public string SeasonPassBundleLine4 { get; private set; }
        public string SeasonPassBundleId { get; private set; }
        public string SeasonPassBundleCurrency { get; private set; }
        public int SeasonPassBundleCost { get; private set; }

        public string BackgroundImageId { get; private set; }
        public string CharactersImageId { get; private set; }

        public List<SeasonPassSymphonyBundleSlotData> SeasonPassSymphonyBundleSlotDataList { get; private set; } = new List<SeasonPassSymphonyBundleSlotData>();

        /// <summary>
        /// Null until PopulatePasses first finds the single pass option; the null check there means
        /// the price is filled once per instance.
        /// </summary>
        private CurrencyPanelViewModel.CurrencyPanelData _seasonPassCurrencyPanelData = null;
        public CurrencyPanelViewModel.CurrencyPanelData SeasonPassCurrencyPanelData
        {
            get => _seasonPassCurrencyPanelData;
            set
            {
                if (_seasonPassCurrencyPanelData != value)
                {
                    _seasonPassCurrencyPanelData = value;

                    RaisePropertyChanged(nameof(SeasonPassCurrencyPanelData));
                }
            }
        }

        private CurrencyPanelViewModel.CurrencyPanelData _seasonPassBundleCurrencyPanelData = null;
        public CurrencyPanelViewModel.CurrencyPanelData SeasonPassBundleCurrencyPanelData
        {
            get => _seasonPassBundleCurrencyPanelData;
            set
            {
                if (_seasonPassBundleCurrencyPanelData != value)
                {
                    _seasonPassBundleCurrencyPanelData = value;

                    RaisePropertiesChanged(nameof(SeasonPassBundleCurrencyPanelData));
                }
            }
        }

        /// <summary>
        /// Reset on each open; OnClosed starts the rewards sequence only when this is true.
        /// </summary>
        private bool _completed = false;

        [SerializeField]
        private Animator _seasonPassAnimator = null;

        [SerializeField]
        private FocusableButton _seasonPassFocusableButton = null;

        [SerializeField]
        private FocusableButton _seasonPassBundleFocusableButton = null;

        /// <summary>
        /// Hash of the animator name Play, computed once in Awake.
        /// </summary>
        private int _playPassAnimationPassHash = 0;

        private SeasonPassBundleDto _seasonPassBundleDto = null;

        /// <summary>
        /// Remembers the most recent purchase choice so OnGainFocus can refocus the matching
        /// button.
        /// </summary>
        private SymphonySeasonPassPurchaseConfirmationData _lastSymphonySeasonPassPurchaseConfirmationData = null;

        /// <summary>
        /// Kept so OnDestroy can remove the reload listener. That listener is registered in Awake
        /// and so stays active while the popup is disabled.
        /// </summary>
        private EventSystem.Handle _reloadGameHandle;

        protected override void Awake()
        {
            base.Awake();

            _reloadGameHandle = Broadcaster.Instance.Register<ReloadGameEvent>((e) =>
            {
                // A game reload closes the popup.
                HideScreen();
            });

            _playPassAnimationPassHash = Animator.StringToHash("Play");
            // The season pass animation object starts hidden.
            _seasonPassAnimator.gameObject.SetActive(false);

            // If the CMS has no schema for this season's popup ID, every text and image property
            // keeps its default and no change is raised.
            if (CMSLoader.Instance.CMSData.SeasonPassUpsellPopupData.TryGetValue(Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.SeasonPassUpsellPopup.Id, out SeasonPassUpsellPopupSchema seasonPassUpsellPopupSchema))
            {
                BackgroundImageId = seasonPassUpsellPopupSchema.BgImage.Id;
                CharactersImageId = seasonPassUpsellPopupSchema.CharactersImage.Id;

                SeasonEndDate = Singleton<SeasonPass>.Instance.CurrentSeason.EndTime;
                SeasonEndDateString = Singleton<SeasonPass>.Instance.CurrentSeason.GetEndSeasonString(_localisedStrings);
                SeasonEndText = seasonPassUpsellPopupSchema.SeasonEndText;

                SeasonPassFootnote = seasonPassUpsellPopupSchema.Footnote;
                SeasonPassTitle = seasonPassUpsellPopupSchema.SeasonPassTitle;
                SeasonPassSubtitle = seasonPassUpsellPopupSchema.SeasonPassSubtitle;
                SeasonPassLine1 = seasonPassUpsellPopupSchema.SeasonPassLine1;
                SeasonPassLine2 = seasonPassUpsellPopupSchema.SeasonPassLine2;
                SeasonPassLine3 = seasonPassUpsellPopupSchema.SeasonPassLine3;
                SeasonPassLine4 = seasonPassUpsellPopupSchema.SeasonPassLine4;
                // SeasonPassId and SeasonPassBundleId both take the same season pass bundle ID.
                SeasonPassId = Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.Bundle.Id;

                SeasonPassBundleTitle = seasonPassUpsellPopupSchema.SeasonPassBundleTitle;
                SeasonPassBundleSubtitle = seasonPassUpsellPopupSchema.SeasonPassBundleSubtitle;
                SeasonPassBundleLine1 = seasonPassUpsellPopupSchema.SeasonPassBundleLine1;
                SeasonPassBundleLine2 = seasonPassUpsellPopupSchema.SeasonPassBundleLine2;
                SeasonPassBundleLine3 = seasonPassUpsellPopupSchema.SeasonPassBundleLine3;
                SeasonPassBundleLine4 = seasonPassUpsellPopupSchema.SeasonPassBundleLine4;
                SeasonPassBundleId = Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.Bundle.Id;

                // A single notification after the batch, since the auto-properties above raise
                // nothing themselves.
                RaiseAllPropertiesChanged();
            }
        }

        private void OnEnable()
        {
            // Registered on every enable and removed on disable, so subscriptions stay paired with
            // enables.
            Broadcaster.Instance.Register<SeasonPassNewSeasonStartedEvent>(OnNewSeasonStarted);
            
            PopulatePasses();
            HideTopNavBar();
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<SeasonPassNewSeasonStartedEvent>(OnNewSeasonStarted);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Broadcaster.Instance.Deregister(_reloadGameHandle);
        }

        private void PopulatePasses()
        {
            // Without the services instance, prices stay as they were, which means null panel data
            // on a first open.
            if (CatapultServices.CatapultServices.Instance == null)
            {
                return;
            }

            var symphonyStores = CatapultServices.CatapultServices.Instance.SymphonyStoreService?.SymphonyStores;
            // With no stores loaded, the prices are also left untouched and no change is raised.
            if (symphonyStores?.Stores == null || symphonyStores.Stores.Count == 0)
            {
                return;
            }

            // Bundles are looked up by the current season pass's store, storefront and section
            // IDs.
            List<SymphonyStoreBundleDto> storeBundleList = SymphonyDtoUtils.GetBundles(Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.Store.Id,
                Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.StoreFront.Id,
                Singleton<SeasonPass>.Instance.CurrentSeason?.SeasonPass?.StoreSection.Id);

            foreach (SymphonyStoreBundleDto storeBundle in storeBundleList)
            {
                // Only bundles in the season_pass category count. If several match,
                // _seasonPassBundleDto ends as the last one, while the panel data keeps the first
                // one's prices because of the null checks below.
                if (storeBundle.CategoryName == "season_pass")
                {
                    // The as cast yields null for a bundle of another type.
                    _seasonPassBundleDto = storeBundle as SeasonPassBundleDto;

                    // Option indexes 0 and 1 are each matched against the integer value of one
                    // SeasonPassPurchaseMode.
                    for (int i = 0; i < 2; ++i)
                    {
                        SeasonPassOptionDto seasonPassOptionDto = SymphonyDtoUtils.GetBundleOption(_seasonPassBundleDto, i);

                        if (i == (int) SeasonPassPurchaseMode.SeasonPass && SeasonPassCurrencyPanelData == null)
                        {
                            ItemPaymentLineDto itemPaymentLine = SymphonyDtoUtils.GetItemPaymentLineFromBundle(_seasonPassBundleDto, i);
                            if (itemPaymentLine != null)
                            {
                                // Quantity is cast to int, dropping any fraction. Without a
                                // payment line, cost and currency keep their earlier values (0 and
                                // null on the first pass), and the panel is still built from them.
                                SeasonPassCost = (int) itemPaymentLine.Quantity.Value;
                                SeasonPassCurrency = itemPaymentLine.Id;
                            }

                            SeasonPassCurrencyPanelData = new CurrencyPanelViewModel.CurrencyPanelData(SeasonPassCurrency, SeasonPassCost.ToLocalizedCultureString());
                        }
                        else if (i == (int) SeasonPassPurchaseMode.SeasonPassBundle && SeasonPassBundleCurrencyPanelData == null)
                        {
                            // The bundle cost starts from the option's purchase quantity, or 0
                            // when that is null, and a payment line then overrides it. For
                            // example, a null quantity and no payment line give a cost of 0.
                            SeasonPassBundleCost = seasonPassOptionDto.PurchaseOption.PurchaseQuantity ?? 0;
                            ItemPaymentLineDto itemPaymentLine = SymphonyDtoUtils.GetItemPaymentLineFromBundle(_seasonPassBundleDto, i);
                            if (itemPaymentLine != null)
                            {
                                SeasonPassBundleCost = (int) itemPaymentLine.Quantity.Value;
                                SeasonPassBundleCurrency = itemPaymentLine.Id;
                            }

                            SeasonPassBundleCurrencyPanelData = new CurrencyPanelViewModel.CurrencyPanelData(SeasonPassBundleCurrency, SeasonPassBundleCost.ToLocalizedCultureString());
                        }
                    }
                }
            }

            RaisePropertyChanged(nameof(SeasonPassSymphonyBundleSlotDataList));
        }

        public void OnCloseButtonClicked()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
            HideScreen();
        }

        public void OnPurchaseSeasonPassButtonClicked()
        {
            // Clicks are ignored while the screen is being removed.
            if (IsBeingRemoved)
            {
                return;
            }

            // Each click creates a fresh confirmation object holding the shared bundle DTO and the
            // option index for the single pass.
            _lastSymphonySeasonPassPurchaseConfirmationData = new SymphonySeasonPassPurchaseConfirmationData();
            _lastSymphonySeasonPassPurchaseConfirmationData.StoreBundleDto = _seasonPassBundleDto;
            _lastSymphonySeasonPassPurchaseConfirmationData.BundleOptionIndex = (int) SeasonPassPurchaseMode.SeasonPass;

            SeasonPass.ShowFamePassIntroAndConfirmationPopup(_lastSymphonySeasonPassPurchaseConfirmationData);
        }

        public void OnPurchaseSeasonPassBundleButtonClicked()
        {
            if (IsBeingRemoved)
            {
                return;
            }

            _lastSymphonySeasonPassPurchaseConfirmationData = new SymphonySeasonPassPurchaseConfirmationData();
            _lastSymphonySeasonPassPurchaseConfirmationData.StoreBundleDto = _seasonPassBundleDto;
            // Same as the single pass purchase, but with the bundle option index.
            _lastSymphonySeasonPassPurchaseConfirmationData.BundleOptionIndex = (int) SeasonPassPurchaseMode.SeasonPassBundle;

            SeasonPass.ShowFamePassIntroAndConfirmationPopup(_lastSymphonySeasonPassPurchaseConfirmationData);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // Regaining focus while a purchase flow is running closes the popup and allows the
            // purchase flourish.
            if (Singleton<SeasonPass>.Instance.IsSeasonPassPurchasingFlow)
            {
                HideScreen();
                Singleton<SeasonPass>.Instance.IsAbleToShowPurchaseFlourish = true;
            }
            else
            {
                // Back and TouchBack both map to the close handler, which plays the cancel sound
                // before hiding.
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>
                {
                    { NavPrompt.Back, OnCloseButtonClicked },
                    { NavPrompt.TouchBack, OnCloseButtonClicked }
                }));

                if (_lastSymphonySeasonPassPurchaseConfirmationData != null)
                {
                    // Any index other than the single pass refocuses the bundle button; if no
                    // purchase has been started yet, nothing is focused here.
                    if (_lastSymphonySeasonPassPurchaseConfirmationData.BundleOptionIndex == (int) SeasonPassPurchaseMode.SeasonPass)
                    {
                        _seasonPassFocusableButton?.SetFocus(true);
                    }
                    else
                    {
                        _seasonPassBundleFocusableButton?.SetFocus(true);
                    }
                }
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // Raised with no prompt actions, in contrast to the mapping set in OnGainFocus.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        protected override void OnOpened()
        {
            base.OnOpened();

            _completed = false;
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            // Same empty prompt event as on focus loss.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());

            if (_completed)
            {
                Broadcaster.Instance.Broadcast(new OnRewardsSequence(true));
            }
        }

        private void HideTopNavBar()
        {
            // Raised with true each time the popup is enabled.
            Broadcaster.Instance.RaiseEvent(new MenuSubscreenOpenCloseEvent(true));
        }

        private void OnNewSeasonStarted(SeasonPassNewSeasonStartedEvent evt)
        {
            // A new season starting while the popup is enabled closes it.
            HideScreen();
        }
    }
}
