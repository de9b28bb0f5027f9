/*
 * Drives the store screen: it builds the storefront list, tracks loading, and reacts to remote
 * store updates, season changes, reloads and screen focus. When the store opens or regains focus,
 * GenerateStorefronts starts a coroutine that waits for native prices, loads storefronts, starts
 * expiry timers and counts sections. It then relies on broadcast section events to learn when each
 * section exists and when each is populated. Instantiation events start frame-spread bundle tile
 * generation, and the last population event marks the store loaded. Most handlers share the
 * _shouldRegenerateStore and _storeMenuEnabled flags: when the store cannot rebuild right away,
 * they set the flag so a later enable, focus or popup confirmation rebuilds it.
 */
#pragma warning disable 0649
using System.Collections.Generic;
using System.Collections;
using System;
using Events;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Catapult.Network.Time;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common.CMS;
using FG.Benchmarking;
using FG.Benchmarking.MainMenuLoad;
using FG.Common;
using FG.Common.UI;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.LiveEvents;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using static global::CatapultAnalyticsClient.Store;
using App = BrisaRa.PlayerTargetSettings;
using FallGuys.Lobby.Protocol.Common;
using UniRx;

namespace BrisaRa.Store
{
    public class SymphonyStoreManagerViewModel : FocusableViewModel
    {
        /// <summary>
        /// Set to Confirmation when a confirmation screen opens and back to MainStore on focus
        /// gain. OnSymphonyStoreUpdateStart reads it to choose between closing confirmations and
        /// showing the update popup.
        /// </summary>
        public enum StoreScreenState
        {
            None,
            MainStore,
            Confirmation
        }

        [SerializeField] private CanvasGroup _canvasGroup = null;
        [SerializeField] private GraphicRaycaster _graphicRaycaster = null;
        [SerializeField] private RectMask2D _storeMask = null;

        private bool _hideStore = false;
        private Vector4 _storeMaskPadding = Vector4.zero;
        private SymphonyStoreManagerViewModel.LoadingState _loadingState = SymphonyStoreManagerViewModel.LoadingState.None;
        private SymphonyStoreManagerViewModel.StoreScreenState _screenState = SymphonyStoreManagerViewModel.StoreScreenState.None;
        /// <summary>
        /// Section view models in the order their instantiation events arrive.
        /// SectionBundleGenerationCoroutine indexes this list from 0 to _totalSectionCount, so it
        /// must hold that many entries before that coroutine starts.
        /// </summary>
        private List<SymphonyStoreSectionViewModel> _instantiatedSectionViewModels = null;
        /// <summary>
        /// Starts true so the first enable builds the store. It is cleared only in
        /// OnStoreFinishedLoading, and many handlers set it again when they cannot rebuild
        /// immediately.
        /// </summary>
        private bool _shouldRegenerateStore = true;
        /// <summary>
        /// Counts populated events since the last GenerateStorefronts; the store counts as loaded
        /// when this reaches _totalSectionCount.
        /// </summary>
        private int _populatedSectionCount = 0;
        /// <summary>
        /// Sum of section counts across all loaded storefronts, computed in
        /// GenerateStorefrontsCoroutine.
        /// </summary>
        private int _totalSectionCount = 0;
        /// <summary>
        /// Reset on every GenerateStorefronts call. After the first wait popup, later ones in the
        /// same cycle open without fade transitions.
        /// </summary>
        private bool _hasSeenWaitUpdatePopup = false;
        /// <summary>
        /// The parent's raycaster, switched on and off together with this object's own raycaster.
        /// </summary>
        private GraphicRaycaster _parentGraphicRaycaster = null;
        private Coroutine _generateStorefrontCoroutine = null;
        private Coroutine _sectionGenerationCoroutine = null;
        /// <summary>
        /// True between OnEnable and OnDisable. It gates bundle generation, the loaded state and
        /// whether updates show a popup or only defer a rebuild.
        /// </summary>
        private bool _storeMenuEnabled = false;
        /// <summary>
        /// Copied from settings once in Awake; controls whether focus gain clears the new-content
        /// pip and stores the next update time.
        /// </summary>
        private bool _storeNotificationPipEnabledCms = false;

        private FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto _currentStore;

        private MainMenuManager _mainMenuManager;
        private CMSStoreSymphonyStorefrontsData _storefrontCMS;
        /// <summary>
        /// One disposable expiry timer per loaded storefront. All are disposed and the list is
        /// cleared at the start of each generation.
        /// </summary>
        private List<IDisposable> _storefrontRemoveTimer;
        private SymphonyStoreInputHandler _inputHandler;

        /// <summary>
        /// Broadcaster registrations kept so OnDestroy can deregister each of them.
        /// </summary>
        private EventSystem.Handle? _confirmationScreenOpenHandle;
        private EventSystem.Handle? _symphonyStoreStartUpdateHandle;
        private EventSystem.Handle? _symphonyStoreUpdatedHandle;
        private EventSystem.Handle? _playerSeasonUpdateHandle;
        private EventSystem.Handle? _reloadGameHandle;
        private EventSystem.Handle? _sectionPopulatedHandle;
        private EventSystem.Handle? _sectionInstantiatedHandle;
        private EventSystem.Handle? _storeMenuEnabledStateHandle;

        private SymphonyStoreGenericPopup _genericUpdatePopup;

        private const string TimersDisclaimerMessageKey = "timers_disclaimer";
        private const string TimersDisclaimerTitleKey = "timers";
        
        public enum LoadingState
        {
            None,
            Loading,
            Loaded
        }

        /// <summary>
        /// Nav prompts appear only when the store is interactable, not hidden, not in the season
        /// pass purchase flow and not in a remote update.
        /// </summary>
        private bool ShouldShowNavPrompt => _canvasGroup.interactable && !SeasonPass.Instance.IsSeasonPassPurchasingFlow && !HideStore &&  !_symphonyStoreService.RemoteService.IsUpdating;

        /// <summary>
        /// Both services are looked up through CatapultServices on each access and yield null when
        /// it has no instance.
        /// </summary>
        private Catapult.Network.Time.ITimeRemoteService _timeService => CatapultServices.CatapultServices.Instance?.TimeService;
        private SymphonyStoreService _symphonyStoreService => CatapultServices.CatapultServices.Instance?.SymphonyStoreService;

        private bool IsSeasonPassActive => SeasonPass.Instance.IsCurrentSeasonPassEnabled;

        public List<SymphonyStorefrontData> Storefronts { get; private set; }

        public Vector4 StoreMaskPadding
        {
            get => _storeMaskPadding;
            // Raises a change notification on every set, even when the value is the same.
            set
            {
                _storeMaskPadding = value;
                RaisePropertyChanged(nameof(StoreMaskPadding));
            }
        }

        public bool HideStore
        {
            get => _hideStore;
            set
            {
                // Unlike StoreMaskPadding, raises a notification only when the value actually
                // changes.
                if (value != _hideStore)
                {
                    _hideStore = value;
                    RaisePropertyChanged(nameof(HideStore), _hideStore);
                }
            }
        }

        public bool IsLoadingStore => _loadingState == SymphonyStoreManagerViewModel.LoadingState.Loading;
        public bool HasLoadedStore => _loadingState == SymphonyStoreManagerViewModel.LoadingState.Loaded;

        protected override void Awake()
        {
            base.Awake();

            // Every lifecycle handler checks this setting, so a disabled store does no setup,
            // registration or cleanup.
            if (!App.SymStoreEnabled)
            {
                return;
            }

            _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            _inputHandler = GetComponent<SymphonyStoreInputHandler>();

            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }

            if (_graphicRaycaster == null)
            {
                _graphicRaycaster = GetComponent<GraphicRaycaster>();
            }

            Transform parent = this.transform.parent;
            // The parent must carry a GraphicRaycaster, because SetCanvasVisibilityAndInput
            // enables it without a null check.
            _parentGraphicRaycaster = parent.GetComponent<GraphicRaycaster>();

            _instantiatedSectionViewModels = new List<SymphonyStoreSectionViewModel>();
            // The update start and end listeners are registered here in Awake, earlier than the
            // listeners added in Start.
            _symphonyStoreStartUpdateHandle = Broadcaster.Instance.Register<SymphonyStoreStartUpdateEvent>(OnSymphonyStoreUpdateStart);
            _symphonyStoreUpdatedHandle = Broadcaster.Instance.Register<SymphonyStoreUpdatedEvent>(OnSymphonyStoreUpdateEnd);
            // Makes this instance available through the service locator until OnDestroy
            // unregisters it.
            ServiceLocator.Service<SymphonyStoreManagerViewModel>.Register(this);
            _storeNotificationPipEnabledCms = App.StoreRefreshNotificationPipEnabled;
        }

        private void Start()
        {
            if (!App.SymStoreEnabled)
            {
                return;
            }

            HandleNavPrompts();
            _confirmationScreenOpenHandle = Broadcaster.Instance.Register<ConfirmationScreenOpen>(OnConfirmationScreenOpen);
            _playerSeasonUpdateHandle = Broadcaster.Instance.Register<PlayerSeasonUpdateEvent>(OnPlayerSeasonUpdated);
            _reloadGameHandle = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGame);
            _sectionPopulatedHandle = Broadcaster.Instance.Register<SymphonyStoreSectionPopulatedEvent>(OnSectionPopulated);
            _sectionInstantiatedHandle = Broadcaster.Instance.Register<SymphonyStoreSectionInstantiatedEvent>(OnSectionInstantiated);
        }

        /// <summary>
        /// Called from outside this class. The handle it stores is deregistered in OnDestroy or by
        /// the handler itself once this object is destroyed.
        /// </summary>
        public void RegisterEnableStateEvent()
        {
            _storeMenuEnabledStateHandle =
                Broadcaster.Instance.Register<SymphonyStoreMenuEnabledStateEvent>(OnSymphonyStoreMenuEnabledStateEvent);
        }

        private void OnSymphonyStoreMenuEnabledStateEvent(SymphonyStoreMenuEnabledStateEvent evt)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to false, so a
            // late event removes its own listener and does nothing else.
            if (this == false)
            {
                Broadcaster.Instance.Deregister(_storeMenuEnabledStateHandle);
                return;
            }
            
            if (evt.Enabled)
            {
                // If the parent is inactive, the handler activates it and returns. Unity then runs
                // OnEnable itself as the object becomes active, so the explicit call below would
                // run it a second time.
                if (transform.parent.gameObject.activeInHierarchy == false)
                {
                    transform.parent.gameObject.SetActive(true);
                    return;
                }
                
                SetCanvasVisibilityAndInput(true);

                // The object is already active, so Unity would not call OnEnable; it is invoked
                // directly to rerun the enable path.
                OnEnable();
            }
            else
            {
                SetCanvasVisibilityAndInput(false);

                OnDisable();
            }
        }

        /// <summary>
        /// Shows or hides the store. Alpha, interactivity, the mask and both raycasters always
        /// change together, so a hidden store takes no pointer input.
        /// </summary>
        private void SetCanvasVisibilityAndInput(bool value)
        {
            _storeMask.enabled = value;
            _canvasGroup.alpha = value ? 1 : 0;
            _canvasGroup.interactable = value;
            _parentGraphicRaycaster.enabled = value;
            _graphicRaycaster.enabled = value;           
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (!App.SymStoreEnabled)
            {
                return;
            }

            Broadcaster.Instance?.Deregister(_confirmationScreenOpenHandle);
            Broadcaster.Instance?.Deregister(_symphonyStoreStartUpdateHandle);
            Broadcaster.Instance?.Deregister(_symphonyStoreUpdatedHandle);
            Broadcaster.Instance?.Deregister(_playerSeasonUpdateHandle);
            Broadcaster.Instance?.Deregister(_reloadGameHandle);
            Broadcaster.Instance?.Deregister(_sectionPopulatedHandle);
            Broadcaster.Instance?.Deregister(_sectionInstantiatedHandle);
            Broadcaster.Instance?.Deregister(_storeMenuEnabledStateHandle);

            ServiceLocator.Service<SymphonyStoreManagerViewModel>.Unregister(this);
        }

        private void OnEnable()
        {
            if (!App.SymStoreEnabled)
            {
                return;
            }

            _storeMenuEnabled = true;
            
            AnalyticsUtilsClient.CacheStoreOpened();
            AnalyticsUtilsClient.SendStoreNavigationAnalyticsEvent("store");

            // Live event updates pause while the store is open, and OnDisable resumes them.
            LiveEventsManager.Instance.SetShouldUpdate(false);
            HandleNavPrompts();

            // Subscribed here and removed in OnDisable, so view switches are handled only while
            // the store is enabled.
            _mainMenuManager.MainMenuBuilder.SwitchableView.onSwitchedView += OnSwitchViewChanged;

            _storefrontCMS = CMSLoader.Instance.CMSData.SymphonyStorefronts;

            HandleDisplayState();

            // Rebuilds on enable only if the store is visible, flagged for rebuild and not in a
            // remote update. If an update is running, the update handlers trigger the rebuild
            // later.
            if (!HideStore && _shouldRegenerateStore && !_symphonyStoreService.RemoteService.IsUpdating)
            {
                GenerateStorefronts();
            }
        }

        private void OnDisable()
        {
            if (!App.SymStoreEnabled)
            {
                return;
            }

            _storeMenuEnabled = false;
            
            // Leaving before the load finished leaves the sections incomplete, so the next enable
            // must rebuild from scratch.
            if (!HasLoadedStore)
            {
                _shouldRegenerateStore = true;
            }

            _mainMenuManager.MainMenuBuilder.SwitchableView.onSwitchedView -= OnSwitchViewChanged;

            HideStorePopups();
            LiveEventsManager.Instance?.SetShouldUpdate(true);

            // A NavPromptChanged with no prompt map clears the prompts.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());

            // Stops any running generation or bundle coroutine. Any partly built store is covered
            // by the rebuild flag set above.
            StopGenerationCoroutines();
        }

        private void HandleNavPrompts()
        {
            if (ShouldShowNavPrompt)
            {
                // Maps the Timers prompt to the timers disclaimer popup and TouchBack to a return
                // to the main menu screen.
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>
                {
                    {NavPrompt.Timers, ShowTimersPopup},
                    {NavPrompt.TouchBack, _mainMenuManager.SwitchToMainMenuScreen}
                }));
            }
            else
            {
                Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
            }
        }

        private void StopGenerationCoroutines()
        {
            if (_generateStorefrontCoroutine != null)
            {
                StopCoroutine(_generateStorefrontCoroutine);
            }

            if (_sectionGenerationCoroutine != null)
            {
                StopCoroutine(_sectionGenerationCoroutine);
            }
        }

        private void SetLoadingState(SymphonyStoreManagerViewModel.LoadingState state)
        {
            _loadingState = state;
            // Padding is positive infinity while Loading and zero otherwise; the change goes out
            // through the StoreMaskPadding notification.
            StoreMaskPadding = _loadingState == SymphonyStoreManagerViewModel.LoadingState.Loading ? Vector4.positiveInfinity : Vector4.zero;
            RaisePropertyChanged(nameof(IsLoadingStore));
        }

        private void HandleDisplayState(bool forceHide = false)
        {
            // The store is hidden when the caller forces it or when the store service reports no
            // store, for example after an empty storefront load.
            HideStore = forceHide || !_symphonyStoreService.StoreExists;

            if (IsViewOnTop)
            {
                HandleNavPrompts();
            }

            // Input stays blocked as long as the store is hidden.
            _inputHandler.SetBlockInput(_hideStore);
        }

        private void GenerateStorefronts(bool ignoreAvailabilityWindow = false)
        {
            // Reset before the HideStore check, so even a skipped rebuild starts a fresh popup
            // cycle.
            _hasSeenWaitUpdatePopup = false;

            if (HideStore)
            {
                return;
            }

            RuntimeProfiler.Begin<GenerateStoreFronts>();

            SetLoadingState(LoadingState.Loading);
            
            // The canvas is shown and popups closed only while the menu is enabled; otherwise
            // loading happens with the content left as it is.
            if (_storeMenuEnabled)
            {
                ToggleStoreContent(true);

                HideStorePopups();
            }
            
            // Input stays off during generation; OnStoreFinishedLoading turns it back on.
            _inputHandler.enabled = false;
            // Both counters and the instantiated list restart at zero so the section events of
            // this generation are counted from scratch.
            _instantiatedSectionViewModels.Clear();
            _populatedSectionCount = 0;
            _totalSectionCount = 0;

            // Only one generation coroutine runs at a time; a newer request replaces an older one.
            if (_generateStorefrontCoroutine != null)
            {
                StopCoroutine(_generateStorefrontCoroutine);
            }

            _generateStorefrontCoroutine = StartCoroutine(GenerateStorefrontsCoroutine(ignoreAvailabilityWindow));
        }

        private IEnumerator GenerateStorefrontsCoroutine(bool ignoreAvailabilityWindow = false)
        {
            // Waits until native in-app purchase prices are loaded when a platform service exists,
            // so storefront data is read only once prices can be shown.
            if (PlatformServices.Current != null && !PlatformServices.Current.NativeStore.IapProductPricesLoaded)
            {
                INativeStore nativeStore = PlatformServices.Current.NativeStore;
                yield return CoroutineUtils.WaitUntil(() => nativeStore.IapProductPricesLoaded);
            }

            StoreItemsBundlesRemovedEvent.ClearData();
            Storefronts = SymphonyDataUtils.GetStorefronts(true, ignoreAvailabilityWindow);

            _symphonyStoreService.HandleStoreItemsAnalyticsOnFirstStoreOpenOfSession(Storefronts, _mainMenuManager.PreviousNavigationView);
            
            // Old expiry timers are disposed so they cannot remove entries from the new
            // Storefronts list.
            if (_storefrontRemoveTimer != null)
            {
                foreach (IDisposable timer in _storefrontRemoveTimer)
                {
                    timer?.Dispose();
                }

                _storefrontRemoveTimer.Clear();
            }
            else
            {
                _storefrontRemoveTimer = new List<IDisposable>();
            }

            DateTime currentServerTime = _timeService.GetCurrentServerTime();

            if (Storefronts != null && Storefronts.Count > 0)
            {
                foreach (SymphonyStorefrontData storefront in Storefronts)
                {
                    // Time left in the storefront's availability window, measured against server
                    // time. For example, an end time of 12:00 with server time 11:30 gives a
                    // 30-minute timer. The end time is read with .Value, so each storefront here
                    // must carry one.
                    TimeSpan remainingAvailableWindow = storefront.StorefrontDto.TargetingResult.AvailabilityWindow.EndsAt.Value - currentServerTime;
                    IDisposable disposableTimer = Observable.Timer(remainingAvailableWindow).Subscribe(x =>
                    {
                        // When the window closes, every storefront with this Id is removed from
                        // the current list and listeners are notified of the smaller list.
                        Storefronts.RemoveAll(sf => sf.StorefrontDto.Id == storefront.StorefrontDto.Id);
                        NotifyStorefrontUpdated();
                    });
                    _storefrontRemoveTimer.Add(disposableTimer);
                    // For example, storefronts with 3 and 2 sections give a total of 5.
                    _totalSectionCount += storefront.Sections.Count;
                }

                // This second pass is needed because the total is known only after the first loop
                // finishes; in the example each section receives 5.
                foreach (SymphonyStorefrontData storefrontData in Storefronts)
                {
                    foreach (SymphonyStoreSectionData section in storefrontData.Sections)
                    {
                        section.TotalStoreSectionCount = _totalSectionCount;
                    }
                }
                
                NotifyStorefrontUpdated();
            }
            else
            {
                // No storefronts means nothing to show, so the store is force-hidden.
                HandleDisplayState(true);
            }
        }

        private void OnSectionInstantiated(SymphonyStoreSectionInstantiatedEvent evt)
        {
            _instantiatedSectionViewModels.Add(evt.SectionViewModel);

            // Bundle generation starts once the event count equals the expected total. With a
            // total of 5, the fifth instantiation event starts it.
            if (_instantiatedSectionViewModels.Count == _totalSectionCount)
            {
                StartSectionBundleGeneration();
            }
        }

        private void StartSectionBundleGeneration()
        {
            if (_sectionGenerationCoroutine != null)
            {
                StopCoroutine(_sectionGenerationCoroutine);
            }

            // Starts only while the menu is enabled. Otherwise the list is not cleared here and
            // the next GenerateStorefronts clears it.
            if (_storeMenuEnabled)
            {
                _sectionGenerationCoroutine = StartCoroutine(SectionBundleGenerationCoroutine());
            }
        }

        /// <summary>
        /// Spreads tile creation over frames: one frame before each section, then one frame per
        /// bundle in it. For example, a section with 3 bundles takes 4 frames.
        /// </summary>
        private IEnumerator SectionBundleGenerationCoroutine()
        {
            for (int i = 0; i < _totalSectionCount; ++i)
            {
                yield return null;

                _instantiatedSectionViewModels[i].GenerateBundleTiles();

                int bundleCount = _instantiatedSectionViewModels[i].BundleDataCount;

                for (int j = 0; j < bundleCount; ++j)
                {
                    yield return null;
                }
            }

            // Emptied after all sections are handled so no view model references stay behind.
            _instantiatedSectionViewModels.Clear();
        }

        private void OnSectionPopulated(SymphonyStoreSectionPopulatedEvent evt)
        {
            _populatedSectionCount++;

            // The check is for equality, so extra population events beyond the total do not finish
            // loading a second time.
            if (_populatedSectionCount == _totalSectionCount)
            {
                OnStoreFinishedLoading();
            }
        }

        /// <summary>
        /// The profiler sample always ends here. The loaded state, input and the rebuild flag
        /// change only while the menu is enabled, so a store closed mid-load stays flagged for a
        /// rebuild.
        /// </summary>
        private void OnStoreFinishedLoading()
        {
            RuntimeProfiler.End<GenerateStoreFronts>();

            if (_storeMenuEnabled)
            {
                _inputHandler.enabled = true;
                _inputHandler.LoadBundlesInput();

                SetLoadingState(LoadingState.Loaded);
                _shouldRegenerateStore = false;

                StoreItemsBundlesRemovedEvent.TrackEvent("storeOpening");

                Broadcaster.Instance.RaiseEvent(new SymphonyStoreLoaded());
            }
        }

        private void OnStoreClosedPopupConfirm(bool isOk)
        {
            // Always goes to the lobby view; the isOk argument is ignored.
            _mainMenuManager.NavigateToView(MainMenuViews.Lobby);
        }

        /// <summary>
        /// OK action of the update popup. It re-evaluates visibility, rebuilds unless the store is
        /// hidden or already loading, and then closes the popup.
        /// </summary>
        private void OnStoreUpdatedPopupConfirm()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAcceptMid);
            HandleDisplayState();

            if (!HideStore && !IsLoadingStore)
            {
                GenerateStorefronts();
            }

            HideWaitUpdatePopup();
        }

        private void DisplayWaitUpdatePopup()
        {
            // If the popup is already showing, its request restarts instead of a second popup
            // opening.
            if (_genericUpdatePopup != null && _genericUpdatePopup.gameObject.activeInHierarchy)
            {
                _genericUpdatePopup.OnRequestRestarted();
            }
            else
            {
                // While the remote service reports IsUpdating, ShouldShowNavPrompt is false, so
                // this call clears the prompts.
                HandleNavPrompts();
                HideConfirmationScreens();

                SymphonyStorePopupData waitUpdatePopupData = new SymphonyStorePopupData
                {
                    Title = "notification_title_store_updated",
                    Message = "notification_body_store_updated",
                    OkButtonAction = OnStoreUpdatedPopupConfirm
                };

                ScreenMetaData metaData = null;

                // The second popup in a generation cycle appears with no transitions; the first
                // one fades in.
                if (_hasSeenWaitUpdatePopup)
                {
                    metaData = new ScreenMetaData
                    {
                        UseScrim = true,
                        ScreenStack = ScreenStackType.Popup,
                        Transition = ScreenTransitionType.None,
                        ScrimTransition = ScreenTransitionType.None,
                        AudioOnShow = AudioManager.EventMasterData.GenericPopUpAppears,
                        Data = waitUpdatePopupData
                    };
                }
                else
                {
                    metaData = new ScreenMetaData
                    {
                        UseScrim = true,
                        ScreenStack = ScreenStackType.Popup,
                        Transition = ScreenTransitionType.FadeIn,
                        AudioOnShow = AudioManager.EventMasterData.GenericPopUpAppears,
                        Data = waitUpdatePopupData
                    };
                }

                _genericUpdatePopup = UIManager.Instance.ShowScreen<SymphonyStoreGenericPopup>(metaData);
                _hasSeenWaitUpdatePopup = true;
            }
        }

        /// <summary>
        /// Moves the open update popup to its finished state, which shows the OK button; if there
        /// is no popup, it only logs an error.
        /// </summary>
        private void DisplayStoreUpdatedPopupOkButton()
        {
            if (_genericUpdatePopup != null)
            {
                _genericUpdatePopup.OnRequestFinished();
            }
            else
            {
                GDbg.DebugLogError($"[{nameof(SymphonyStoreManagerViewModel)}] Update Popup is null on update finishing.");
            }
        }

        private void OnSymphonyStoreUpdateStart(SymphonyStoreStartUpdateEvent obj)
        {
            // If the store is closed, the season pass purchase flow is active or the upsell popup
            // is open, the rebuild is deferred. If a confirmation screen is open, it is cancelled
            // and the store is shown again. Otherwise the wait popup appears.
            if ((!_storeMenuEnabled || SeasonPass.Instance.IsSeasonPassPurchasingFlow) || UIManager.Instance.GetScreen<SeasonPassUpsellPopupViewModel>(ScreenStackType.Popup) != null)
            {
                _shouldRegenerateStore = true;
            }
            else if (_screenState == StoreScreenState.Confirmation)
            {
                ToggleStoreContent(true);
                HideConfirmationScreens();
            }
            else
            {
                DisplayWaitUpdatePopup();
            }
        }

        private void OnSymphonyStoreUpdateEnd(SymphonyStoreUpdatedEvent obj)
        {
            // Visibility is re-evaluated first because the update may have added or removed the
            // store.
            HandleDisplayState();

            if (_storeMenuEnabled && UIManager.Instance.GetScreen<SeasonPassUpsellPopupViewModel>(ScreenStackType.Popup) == null)
            {
                DisplayStoreUpdatedPopupOkButton();
            }

            // Always set, so the next OK confirmation, focus gain or enable rebuilds the store
            // with the updated data.
            _shouldRegenerateStore = true;
        }

        private void OnPlayerSeasonUpdated(PlayerSeasonUpdateEvent evt)
        {
            // Rebuilds immediately only when the store is open, visible, on top and outside the
            // purchase flow; otherwise the rebuild is deferred.
            if (_storeMenuEnabled && !HideStore && IsViewOnTop && !SeasonPass.Instance.IsSeasonPassPurchasingFlow)
            {
                GenerateStorefronts();
            }
            else
            {
                _shouldRegenerateStore = true;
            }
        }

        private void OnReloadGame(ReloadGameEvent evt)
        {
            HandleDisplayState();

            if (_storeMenuEnabled && !HideStore)
            {
                GenerateStorefronts();
            }
            else
            {
                _shouldRegenerateStore = true;
            }
        }

        /// <summary>
        /// Raises a property change and also broadcasts the same list reference to other listeners.
        /// </summary>
        private void NotifyStorefrontUpdated()
        {
            RaisePropertyChanged(nameof(Storefronts));
            Broadcaster.Instance.Broadcast(new SymphonyStorefrontsUpdated
            {
                Storefronts = Storefronts
            });
        }

        private void ToggleStoreContent(bool toggleValue)
        {
            SetCanvasVisibilityAndInput(toggleValue);
        }

        private void OnConfirmationScreenOpen(ConfirmationScreenOpen evt)
        {
            // A confirmation screen hides the store content; OnGainFocus or an update start shows
            // it again.
            ToggleStoreContent(false);
            _screenState = SymphonyStoreManagerViewModel.StoreScreenState.Confirmation;
        }

        private void OnSwitchViewChanged(int index)
        {
            // The index argument is not used; the current navigation view decides whether the
            // store content is hidden.
            if (_mainMenuManager.CurrentNavigationView != MainMenuViews.Shop)
            {
                ToggleStoreContent(false);
                HideStorePopups();
            }
        }

        private void HideStorePopups()
        {
            HideConfirmationScreens();
            
            // The wait popup stays open when the remote service wants to update after the store
            // regains focus; otherwise it is hidden together with the confirmations.
            if (_symphonyStoreService != null && _symphonyStoreService.RemoteService != null && !_symphonyStoreService.RemoteService.ShouldUpdateAfterStoreGainsFocus)
            {
                if (_genericUpdatePopup != null)
                {
                    HideWaitUpdatePopup();
                }
            }
        }

        private void HideConfirmationScreens()
        {
            // Cancels each of the four confirmation and currency screens that is currently on its
            // stack; missing screens are skipped.
            UIManager.Instance?.GetScreen<SymphonyStoreDefaultConfirmationScreen>(ScreenStackType.Default)?.OnCancel();
            UIManager.Instance?.GetScreen<SymphonyStoreCostumeSetConfirmationScreen>(ScreenStackType.Default)?.OnCancel();
            UIManager.Instance?.GetScreen<SymphonyStoreCurrencyScreenViewModel>(ScreenStackType.Popup)?.OnCancel();
            UIManager.Instance?.GetScreen<PurchaseConfirmationScreenViewModel>(ScreenStackType.Popup)?.OnCancel();
        }

        private void HideWaitUpdatePopup()
        {
            if (_genericUpdatePopup != null)
            {
                // Hidden immediately, and the field is cleared so DisplayWaitUpdatePopup creates a
                // new popup next time.
                UIManager.Instance?.HideScreenImmediate<SymphonyStoreGenericPopup>(_genericUpdatePopup);
                _genericUpdatePopup = null;
            }
        }

        private void ShowTimersPopup()
        {
            // Title and message are localisation keys, shown as an info popup with a single OK
            // button.
            PopupManager.Instance.Show(PopupInteractionType.Info, new ModalMessageData
            {
                Title = TimersDisclaimerTitleKey,
                Message = TimersDisclaimerMessageKey,
                ModalType = UIModalMessage.ModalType.MT_OK,
                Priority = PopupMessagePriority.Default,
                LocaliseMessage = UIModalMessage.LocaliseOption.Localised,
                LocaliseTitle = UIModalMessage.LocaliseOption.Localised,
                MessageTextAlignment = TextAlignmentOptions.Left
            });
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            if (!App.SymStoreEnabled)
            {
                return;
            }

            // Focus gain returns the screen state to MainStore, so a later update start shows the
            // wait popup instead of closing confirmations.
            _screenState = SymphonyStoreManagerViewModel.StoreScreenState.MainStore;

            HandleDisplayState();

            if (HideStore || !_storeMenuEnabled)
            {
                return;
            }

            ShowNativePlatformStoreIcon(true);
            ToggleStoreContent(true);
            
            // During a remote update the wait popup is shown instead of a rebuild; the rebuild
            // follows when the popup is confirmed.
            if (_symphonyStoreService.RemoteService.IsUpdating)
            {
                DisplayWaitUpdatePopup();
            }
            else if (_shouldRegenerateStore && !IsLoadingStore)
            {
                GenerateStorefronts();
            }

            // The store input handler gets focus only when the store is interactable and no update
            // is running.
            if (_canvasGroup.interactable && !_symphonyStoreService.RemoteService.IsUpdating)
            {
                Broadcaster.Instance.RaiseEvent(new InputHandlersManager.FocusInputHandlerEvent(InputHandlersManager.InputHandlerType.SymphonyStore));
                HandleNavPrompts();
                Broadcaster.Instance.RaiseEvent(new SymphonyStoreOnGainFocusEvent());

                // The current bundle is highlighted only after loading has finished and the
                // bundles exist.
                if (HasLoadedStore)
                {
                    _inputHandler.HighlightCurrentBundle(tween: false, playSFX: false);
                }
            }

            if (_storeNotificationPipEnabledCms)
            {
                // Viewing the store clears the new-content pip. The next update time is saved in
                // round-trip ISO 8601 format with invariant culture so it can be parsed back
                // exactly.
                Broadcaster.Instance.RaiseEvent(new NewStoreContentAvailable { ContentAvailable = false });

                DateTime? targetDateTime = _symphonyStoreService.RemoteService.NextUpdateTargetDateTime;
                if (targetDateTime != null)
                {
                    PlayerPrefsWrapper.SetString("NewStoreContentTargetDateTime",
                        targetDateTime.Value.ToString("O", System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    GDbg.DebugLogError(
                        $"[{nameof(SymphonyStoreManagerViewModel)}] Next content update time is not set, notification pip may display incorrectly");
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not check the store setting; it always hides
        /// the platform icon and clears the nav prompts.
        /// </summary>
        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            ShowNativePlatformStoreIcon(false);
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        private void ShowNativePlatformStoreIcon(bool show)
        {
            // Does nothing when there is no platform service or native store.
            if (PlatformServices.Current != null && PlatformServices.Current.NativeStore != null)
            {
                PlatformServices.Current.NativeStore.ShowPlatformStoreIcon(show);
            }
        }
    }
}
