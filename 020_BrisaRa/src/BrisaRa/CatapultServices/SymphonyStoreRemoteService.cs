/*
 * Keeps a cached copy of the Symphony store catalogue and refreshes it from the server on a timer
 * and after purchases, entitlement syncs and season changes. Load syncs native-store purchases
 * when a native store exists, fetches the stores, then starts a coroutine loop that waits until
 * the earliest availability-window end or section refresh time. When that time comes, the loop
 * refreshes only if the player is on a shop or seasons screen; otherwise it waits for a top-bar
 * menu change. Every successful fetch goes through UpdateSymphonyStoreCache, which stores the
 * result, stamps LastUpdate with server time, sends analytics and broadcasts
 * SymphonyStoreUpdatedEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Catapult;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Time;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Commands.Retrieve;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using FG.Benchmarking;
using FG.Benchmarking.MainMenuLoad;
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.Store;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class SymphonyStoreRemoteService
        : BaseConnectionRemoteService,
            ISymphonyStoreRemoteService,
            IConnectionRemoteService
    {
        /// <summary>
        /// Static, so every instance shares it, and ReadConfigFromCMS overwrites it. It is the
        /// upper bound for the random per-instance delay in _refreshJitterTime.
        /// </summary>
        private static float StoreJitterTime = 30.0f;
        /// <summary>
        /// Seconds added to each timed refresh wait, and also subtracted from section NextRefreshAt
        /// values when the loop picks its next wake-up time.
        /// </summary>
        private const float StoreRefreshVisualTimeDifferenceGracePeriod = 5f;
        /// <summary>
        /// Static and overwritten from CMS. If the next target time is closer than this to
        /// LastUpdate, the loop waits this long instead.
        /// </summary>
        private static TimeSpan MinTimeBetweenRequests = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Used as the wait when no store or refresh time is known: the next target becomes server
        /// time now plus one day.
        /// </summary>
        public static readonly TimeSpan RefreshDelayFallback = TimeSpan.FromDays(1);
        /// <summary>
        /// Message text of the exception GrantRewards throws when a purchase response is not
        /// successful.
        /// </summary>
        private const string BundleTransactionErrorKey = "store_bundle_transaction_error";

        private readonly IRewardService _rewardService;
        /// <summary>
        /// Assigned only in Load. CalculateTimeToRefreshSymphonyStore and UpdateSymphonyStoreCache
        /// read it, so Load must run before any fetch result reaches the cache.
        /// </summary>
        private ITimeRemoteService _timeService;
        /// <summary>
        /// Holds the one subscription that runs RefreshSymphonyStoreLoop. BeginRefreshStoreLoop
        /// disposes any previous one before storing a new one.
        /// </summary>
        private IDisposable _refreshStoreLoopDisposable;
        /// <summary>
        /// Random value between 0 and StoreJitterTime, drawn in the constructor and again after
        /// each CMS config read. For example, 12.3 plus the 5-second grace period gives a
        /// 17.3-second delay before a timed refresh request.
        /// </summary>
        private float _refreshJitterTime;
        /// <summary>
        /// Set by the debug event and read by the loop's skippable wait, which ends early while it
        /// is true. The loop resets it after each wait.
        /// </summary>
        private bool _debugForceRefresh = false;

        /// <summary>
        /// Registration handles kept so the finalizer can deregister them. _topBarMenuChangedHandle
        /// is the only one registered and cleared at runtime rather than in the constructor.
        /// </summary>
        private Events.EventSystem.Handle? _cmsParsedHandle;
        private Events.EventSystem.Handle? _bundlePurchasedHandle;
        private Events.EventSystem.Handle? _storeOnGainFocusHandle;
        private Events.EventSystem.Handle? _topBarMenuChangedHandle;
        private Events.EventSystem.Handle? _seasonPassClaimedHandle;
        private Events.EventSystem.Handle? _dlcItemsProcessedAddedHandle;
        private Events.EventSystem.Handle? _seasonPassUpdatedHandle;
        private Events.EventSystem.Handle? _debugGetSymphonyStoresByCurrencyHandle;
        private Events.EventSystem.Handle? _debugForceRefreshHandle;
        private Events.EventSystem.Handle? _getAllSymphonyStoresByDateHandle;

        /// <summary>
        /// Replaced only by a successful fetch in UpdateSymphonyStoreCache. It stays null until
        /// then.
        /// </summary>
        public SymphonyStoresDto SymphonyStores { get; private set; }
        /// <summary>
        /// Only the first store in the list is treated as current. It is null when no fetch has
        /// succeeded or the list is empty.
        /// </summary>
        public SymphonyStoreDto CurrentStore
        {
            get => StoreExists ? SymphonyStores.Stores[0] : null;
        }
        /// <summary>
        /// Null-conditional access makes the comparison false when SymphonyStores or Stores is
        /// null, as well as when the count is zero.
        /// </summary>
        public bool StoreExists
        {
            get => SymphonyStores?.Stores?.Count > 0;
        }
        /// <summary>
        /// Server time of the last successful cache update. It is the base of the minimum-interval
        /// check in CalculateTimeToRefreshSymphonyStore.
        /// </summary>
        public DateTime? LastUpdate { get; private set; }
        /// <summary>
        /// Written every time the loop computes its next wait: either the earliest refresh time
        /// found or now plus RefreshDelayFallback.
        /// </summary>
        public DateTime? NextUpdateTargetDateTime { get; private set; }
        public bool ShouldUpdate { get; set; }
        /// <summary>
        /// Set when a refresh is postponed until the store page regains focus.
        /// RefreshSymphonyStores clears it when a fetch starts.
        /// </summary>
        public bool ShouldUpdateAfterStoreGainsFocus { get; private set; }
        /// <summary>
        /// True from the start of a refresh coroutine until OnUpdateStore finishes, including the
        /// jitter wait in BeginRefreshStoreUpdate.
        /// </summary>
        public bool IsUpdating { get; private set; }

        /// <summary>
        /// Reads CMS config at once if it is already loaded, and also subscribes to later CMS
        /// parses, so config applies whichever comes first. All event handlers are registered here
        /// except the top-bar handler, which the refresh loop adds on demand.
        /// </summary>
        public SymphonyStoreRemoteService(IRewardService rewardService)
        {
            _rewardService = rewardService;
            _refreshJitterTime = UnityEngine.Random.Range(0f, StoreJitterTime);

            if (CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Ready)
            {
                ReadConfigFromCMS(CMSLoader.Instance.CMSData);
            }

            // Each handle is stored so the finalizer can pass it back to Deregister.
            _cmsParsedHandle = Events.Broadcaster.Instance.Register(
                (CMSDataParsedEvent evt) => ReadConfigFromCMS(evt.CMSData)
            );
            _bundlePurchasedHandle = Events.Broadcaster.Instance.Register(
                (SymphonyBundlePurchasedEvent evt) => BundlePurchasedHandler(evt.Bundle)
            );
            _storeOnGainFocusHandle = Events.Broadcaster.Instance.Register<SymphonyStoreOnGainFocusEvent>(StorePageOnGainFocus);
            _seasonPassClaimedHandle = Events.Broadcaster.Instance.Register(
                (SeasonPassClaimedEvent evt) => RefreshSymphonyStoreAfterItemObtained()
            );
            _dlcItemsProcessedAddedHandle = Events.Broadcaster.Instance.Register<OnDlcItemsProcessedAddedEvent>(
                OnDlcItemsProcessedAdded
            );
            _seasonPassUpdatedHandle = Events.Broadcaster.Instance.Register<SeasonPassNewSeasonStartedEvent>(OnSeasonPassUpdated);
            _debugForceRefreshHandle = Events.Broadcaster.Instance.Register(
                (SROptions.DebugSymphonyStoreForceRefreshEvent evt) => OnDebugForceRefresh(evt)
            );
            _debugGetSymphonyStoresByCurrencyHandle = Events.Broadcaster.Instance.Register<SROptions.DebugGetAllSymphonyStoresByCurrency>(
                OnDebugGetAllSymphonyStoresByCurrency
            );
            _getAllSymphonyStoresByDateHandle = Events.Broadcaster.Instance.Register<SROptions.GetAllSymphonyStoresByDate>(
                OnGetAllSymphonyStoresByDate
            );
        }

        /// <summary>
        /// Deregisters every handle, including _topBarMenuChangedHandle, which may be null if no
        /// top-bar wait is pending.
        /// </summary>
        ~SymphonyStoreRemoteService()
        {
            Events.Broadcaster.Instance.Deregister(_cmsParsedHandle);
            Events.Broadcaster.Instance.Deregister(_bundlePurchasedHandle);
            Events.Broadcaster.Instance.Deregister(_storeOnGainFocusHandle);
            Events.Broadcaster.Instance.Deregister(_topBarMenuChangedHandle);
            Events.Broadcaster.Instance.Deregister(_seasonPassClaimedHandle);
            Events.Broadcaster.Instance.Deregister(_dlcItemsProcessedAddedHandle);
            Events.Broadcaster.Instance.Deregister(_seasonPassUpdatedHandle);
            Events.Broadcaster.Instance.Deregister(_debugForceRefreshHandle);
            Events.Broadcaster.Instance.Deregister(_debugGetSymphonyStoresByCurrencyHandle);
            Events.Broadcaster.Instance.Deregister(_getAllSymphonyStoresByDateHandle);
        }

        /// <summary>
        /// Debug entry point. It subscribes and only logs errors, so the result reaches the service
        /// through the cache update inside the observable.
        /// </summary>
        private void OnGetAllSymphonyStoresByDate(SROptions.GetAllSymphonyStoresByDate evt)
        {
            DebugGetAllSymphonyStoresByDate(evt.AvailableAt)
                .SubscribeAndLogAnyErrors("[SymphonyStoreRemoteService] Failed to get all stores by date");
        }

        /// <summary>
        /// Asks the server for the stores available at targetDate and writes a successful result
        /// into the same cache as a normal refresh. The start-update event is broadcast before the
        /// request is sent, not on subscription.
        /// </summary>
        public IObservable<Result<SymphonyStoresDto>> DebugGetAllSymphonyStoresByDate(
            DateTime targetDate
        )
        {
            var queryMessage = new DebugGetAllSymphonyStoresByDateQuery
            {
                AvailableAt = targetDate,
            };

            Events.Broadcaster.Instance.Broadcast(new SymphonyStoreStartUpdateEvent());
            return SendRequest<DebugGetAllSymphonyStoresByDateQuery, SymphonyStoresDto>(
                    CreateRequestSender(),
                    RequestSenderConfig.Defaults.Config,
                    queryMessage.ToMessage()
                )
                .Do(UpdateSymphonyStoreCache)
                .DoOnError(
                    exception =>
                        Debug.LogWarning(
                            "[DebugGetAllSymphonyStoresByDate] Error while trying to get new stores by date "
                                + exception.Message
                        )
                );
        }

        /// <summary>
        /// Clears the native store's ISO currency code before querying by explicit codes, so later
        /// purchase commands read the cleared value.
        /// </summary>
        private void OnDebugGetAllSymphonyStoresByCurrency(
            SROptions.DebugGetAllSymphonyStoresByCurrency evt
        )
        {
            if (
                PlatformServices.Current != null
                && PlatformServices.Current.NativeStore != null
            )
            {
                PlatformServices.Current.NativeStore.ISOCurrencyCode = null;
            }

            DebugGetAllSymphonyStoresByCurrencyQuery(evt.CountryIso, evt.CurrencyIso)
                .SubscribeAndLogAnyErrors("[SymphonyStoreRemoteService] Failed to get all stores by currency");
        }

        /// <summary>
        /// Both codes are upper-cased, so a null argument throws before any request is sent. A
        /// successful result replaces the cached stores, as in a normal refresh.
        /// </summary>
        public IObservable<Result<SymphonyStoresDto>> DebugGetAllSymphonyStoresByCurrencyQuery(
            string countryIso,
            string currencyIso
        )
        {
            var queryMessage = new DebugGetAllSymphonyStoresByCurrencyQuery
            {
                CountryIso = countryIso.ToUpper(),
                CurrencyIso = currencyIso.ToUpper()
            };

            Events.Broadcaster.Instance.Broadcast(new SymphonyStoreStartUpdateEvent());
            return SendRequest<DebugGetAllSymphonyStoresByCurrencyQuery, SymphonyStoresDto>(
                    CreateRequestSender(),
                    RequestSenderConfig.Defaults.Config,
                    queryMessage.ToMessage()
                )
                .Do(UpdateSymphonyStoreCache)
                .DoOnError(
                    exception =>
                        Debug.LogWarning(
                            "[DebugGetAllSymphonyStoresByCurrencyQuery] Error while trying to get new stores by Currency and Country Iso: "
                                + exception.Message
                        )
                );
        }

        /// <summary>
        /// Only raises the flag; the running loop notices it during its skippable wait and
        /// refreshes at once.
        /// </summary>
        private void OnDebugForceRefresh(SROptions.DebugSymphonyStoreForceRefreshEvent evt)
        {
            _debugForceRefresh = true;
        }

        /// <summary>
        /// Returns without change if there is no store settings table or no "singleton" entry.
        /// Otherwise it replaces both static timings and redraws the jitter from the new bound.
        /// </summary>
        private void ReadConfigFromCMS(FallGuysCMSData cmsData)
        {
            if (cmsData?.SettingsStore is null)
            {
                return;
            }
            if (
                !cmsData.SettingsStore.TryGetValue(
                    "singleton",
                    out CMSSettingsStoreSchema schema
                )
            )
            {
                return;
            }
            StoreJitterTime = schema.StoreJitterTime;
            MinTimeBetweenRequests = TimeSpan.FromSeconds(schema.MinTimeBetweenRequests);
            _refreshJitterTime = UnityEngine.Random.Range(0f, StoreJitterTime);
            Debug.Log(
                $"[SymphonyStoreRemoteService] Config: {StoreJitterTime} - {MinTimeBetweenRequests}"
            );
        }

        private void BundlePurchasedHandler(SymphonyStoreBundleDto bundle)
        {
            // && binds tighter than ||, so this reads as: a season pass bundle outside the
            // "fame_tier_skip" category, or any bundle whose purchase option is an IapPurchaseDto.
            // Other bundles cause no refresh here.
            bool isIapPurchaseBundle =
                bundle is SeasonPassBundleDto && bundle.CategoryName != "fame_tier_skip"
                || SymphonyDtoUtils.GetBundlePurchaseOption(bundle) is IapPurchaseDto;

            if (!isIapPurchaseBundle)
            {
                return;
            }

            // The store counts as visible when the nav view is SymphonyShop or Shop and the store
            // manager view model reports that it is not on top.
            MainMenuManager menuManager = ServiceLocator.Service<MainMenuManager>.Get();

            bool onStorePageAndNotModal =
                (
                    menuManager.CurrentNavigationView == MainMenuViews.SymphonyShop
                    || menuManager.CurrentNavigationView == MainMenuViews.Shop
                )
                && !ServiceLocator.Service<SymphonyStoreManagerViewModel>.Get().IsViewOnTop;

            // A "season_pass" bundle always refreshes at once. Other IAP bundles bought while the
            // store is visible wait until StorePageOnGainFocus, which acts on the flag set here.
            if (bundle.CategoryName != "season_pass" && onStorePageAndNotModal)
            {
                ShouldUpdateAfterStoreGainsFocus = true;
                return;
            }

            RefreshSymphonyStoreAfterItemObtained();
        }

        /// <summary>
        /// The sync type is not used; every call takes the same deferred-or-immediate path.
        /// </summary>
        private void SyncEntitlementPurchaseHandler(SyncPointType syncType)
        {
            HandleStoreRefreshAfterIapPurchase();
        }

        /// <summary>
        /// Same visibility check as BundlePurchasedHandler but with no category exception: if the
        /// store is visible, the refresh waits for focus; otherwise it starts now.
        /// </summary>
        private void HandleStoreRefreshAfterIapPurchase()
        {
            MainMenuManager menuManager = ServiceLocator.Service<MainMenuManager>.Get();
            bool OnStorePageAndNotModal =
                (
                    menuManager.CurrentNavigationView == MainMenuViews.SymphonyShop
                    || menuManager.CurrentNavigationView == MainMenuViews.Shop
                )
                && !ServiceLocator.Service<SymphonyStoreManagerViewModel>.Get().IsViewOnTop;
            if (OnStorePageAndNotModal)
            {
                ShouldUpdateAfterStoreGainsFocus = true;
                return;
            }
            RefreshSymphonyStoreAfterItemObtained();
        }

        /// <summary>
        /// Entry point that must run before the timed loop: it fills _timeService, does the first
        /// fetch and starts the loop.
        /// </summary>
        public IObservable<Message> Load()
        {
            if (_timeService == null)
                _timeService = (CatapultServices.Instance.TimeService);

            if (
                PlatformServices.Current != null
                && PlatformServices.Current.NativeStore != null
            )
            {
                // Errors from the purchase restore and the entitlement step are logged and turned
                // into Unit, so the store fetch still runs. A fetch error becomes an empty
                // Message, so Do still starts the loop.
                return PlatformServices.Current.NativeStore
                    .RestoreSymphonyPurchases(SyncPointType.FrontEndStartup)
                    .Catch<UniRx.Unit, Exception>(HandleEntitlementSyncError)
                    .ContinueWith(
                        HandleSyncEpicEntitlements()
                            .Catch<UniRx.Unit, Exception>(HandleEntitlementSyncError)
                            .ContinueWith(_ => RefreshStore())
                            .Catch<Message, Exception>(HandleRefreshStoreError)
                            .Do(result => BeginRefreshStoreLoop())
                    );
            }
            else
            {
                // No Catch here: a fetch error reaches the caller, and because Do runs only on
                // OnNext, the loop is not started in that case.
                return RefreshStore().Do(result => BeginRefreshStoreLoop());
            }
        }

        /// <summary>
        /// Swallows the error after logging it, so one failed sync step does not stop Load's chain.
        /// </summary>
        private IObservable<UniRx.Unit> HandleEntitlementSyncError(Exception error)
        {
            Debug.LogError($"[SymphonyStoreRemoteService] Entitlement Sync Error: {error.Message}");
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Returns an empty Message so Load's chain completes normally and still starts the refresh
        /// loop.
        /// </summary>
        private IObservable<Message> HandleRefreshStoreError(Exception error)
        {
            Debug.LogError($"[SymphonyStoreRemoteService] RefreshStore Error: {error}");
            return Observable.Return(new Message());
        }

        /// <summary>
        /// Does nothing when SymStoreEnabled is false, leaving any existing subscription as it is.
        /// </summary>
        private void BeginRefreshStoreLoop()
        {
            if (PlayerTargetSettings.SymStoreEnabled)
            {
                _refreshStoreLoopDisposable?.Dispose();
                _refreshStoreLoopDisposable = Observable
                    .FromCoroutine(RefreshSymphonyStoreLoop, false)
                    .SubscribeWithOnError(OnRefreshStoreError);
            }
        }

        /// <summary>
        /// Safe to call when no loop is running; it clears the field so a later
        /// BeginRefreshStoreLoop starts fresh.
        /// </summary>
        public void EndRefreshStoreLoop()
        {
            if (_refreshStoreLoopDisposable != null)
            {
                _refreshStoreLoopDisposable.Dispose();
                _refreshStoreLoopDisposable = null;
            }
        }

        /// <summary>
        /// Each pass recomputes the wait from the cached store, so a cache update between passes
        /// changes the next wake-up time.
        /// </summary>
        private IEnumerator RefreshSymphonyStoreLoop()
        {
            while (true)
            {
                TimeSpan diff = CalculateTimeToRefreshSymphonyStore();

                // Wait until the refresh time is reached or the debug force refresh is called.
                yield return CoroutineUtils.WaitForSecondsRealtimeSkippable(
                    (float)diff.TotalSeconds,
                    () => _debugForceRefresh
                );

                _debugForceRefresh = false;

                var menuManager = ServiceLocator.Service<MainMenuManager>.Get();

                // Raised whenever the player is not on SymphonyShop or Shop, including on the
                // Seasons screen and when there is no menu manager.
                if (menuManager == null || (menuManager.CurrentNavigationView != MainMenuViews.SymphonyShop && menuManager.CurrentNavigationView != MainMenuViews.Shop))
                {
                    Events.Broadcaster.Instance.RaiseEvent(
                        new NewStoreContentAvailable { ContentAvailable = true }
                    );
                }

                // On a refreshable screen the update runs now. Otherwise a one-shot top-bar
                // listener is registered, and OnTopBarMenuChangedEvent starts the update when the
                // player reaches such a screen.
                if (
                    menuManager != null
                    && (IsOnRefreshableScreen(menuManager.CurrentNavigationView))
                )
                {
                    yield return BeginRefreshStoreUpdate();
                }
                else
                {
                    // The HasValue check keeps repeated passes from registering a second listener
                    // while one is pending.
                    if (!_topBarMenuChangedHandle.HasValue)
                    {
                        _topBarMenuChangedHandle = Events.Broadcaster.Instance.Register<TopBarMenuChangedEvent>(
                            OnTopBarMenuChangedEvent
                        );
                    }
                }
                // Disposes whatever subscription _refreshStoreLoopDisposable holds at this point.
                EndRefreshStoreLoop();
            }
        }

        /// <summary>
        /// Used both from the loop and from the top-bar listener. It finishes by calling
        /// BeginRefreshStoreLoop, so the loop is restarted with a wait computed from the fresh
        /// data.
        /// </summary>
        private IEnumerator BeginRefreshStoreUpdate()
        {
            SymphonyStoreService storeService = CatapultServices.Instance?.SymphonyStoreService;

            if (storeService?.TransactionInProgress ?? false)
            {
                // We want to wait for the transaction to finish to prevent race conditions.
                yield return CoroutineUtils.WaitUntil(
                    () => !storeService.TransactionInProgress
                );
            }

            // IsUpdating and the start event are set before the jitter wait, so listeners see the
            // update as in progress during the delay.
            IsUpdating = true;
            Events.Broadcaster.Instance.Broadcast(new SymphonyStoreStartUpdateEvent());
            // Realtime wait of jitter plus grace period; with the default 30-second bound this is
            // between 5 and 35 seconds.
            yield return CoroutineUtils.WaitForSecondsRealtime.Get(
                _refreshJitterTime + StoreRefreshVisualTimeDifferenceGracePeriod
            );
            yield return OnUpdateStore();
            BeginRefreshStoreLoop();
        }

        /// <summary>
        /// Seasons counts as refreshable here, but not for the NewStoreContentAvailable check in
        /// the loop.
        /// </summary>
        private bool IsOnRefreshableScreen(MainMenuViews screen) =>
            screen == MainMenuViews.SymphonyShop
            || screen == MainMenuViews.Shop
            || screen == MainMenuViews.Seasons;

        /// <summary>
        /// Deregisters itself on the first refreshable screen so the update starts once per pending
        /// wait. Other screens leave the listener in place.
        /// </summary>
        private void OnTopBarMenuChangedEvent(TopBarMenuChangedEvent evt)
        {
            if (IsOnRefreshableScreen(evt.Screen))
            {
                Events.Broadcaster.Instance.Deregister(_topBarMenuChangedHandle);
                _topBarMenuChangedHandle = null;
                Observable
                    .FromCoroutine(BeginRefreshStoreUpdate, false)
                    .SubscribeWithOnError(OnRefreshStoreError);
            }
        }

        /// <summary>
        /// Fire-and-forget: errors go to OnRefreshStoreError and are not returned to the caller.
        /// </summary>
        public void RefreshSymphonyStoreAfterItemObtained()
        {
            Observable
                .FromCoroutine(RefreshSymphonyStoreAfterItemObtainedCoroutine, false)
                .SubscribeWithOnError(OnRefreshStoreError);
        }

        /// <summary>
        /// Skips the jitter and transaction wait used by timed refreshes. It then restarts the loop
        /// so its timer is computed from the new cache.
        /// </summary>
        private IEnumerator RefreshSymphonyStoreAfterItemObtainedCoroutine()
        {
            IsUpdating = true;
            Events.Broadcaster.Instance.Broadcast(new SymphonyStoreStartUpdateEvent());
            yield return OnUpdateStore();
            EndRefreshStoreLoop();
            BeginRefreshStoreLoop();
        }

        /// <summary>
        /// Fetches only when a menu manager exists, the player is on the main menu and the gateway
        /// is connected. Otherwise it yields one frame. IsUpdating is cleared in every case,
        /// including a failed fetch.
        /// </summary>
        private IEnumerator OnUpdateStore()
        {
            MainMenuManager mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
            if (
                mainMenuManager != null
                && mainMenuManager.IsOnMainMenu
                && CatapultGatewayConnection.Instance.CurrentState
                    == CatapultGatewayConnection.State.Connected
            )
            {
                // ToYieldInstruction(false) keeps an error from being thrown into the coroutine;
                // the error is read from the promise after it completes.
                ObservableYieldInstruction<Message> promise = RefreshSymphonyStores().ToYieldInstruction(false);
                yield return promise;
                if (promise.HasError)
                {
                    OnRefreshStoreError(promise.Error);
                }
            }
            else
            {
                yield return null;
            }
            IsUpdating = false;
        }

        /// <summary>
        /// A closed connection is ignored without a log or report. Any other exception is logged
        /// and reported as a failed "RefreshStore" request.
        /// </summary>
        private void OnRefreshStoreError(Exception e)
        {
            if (e is ConnectionIsClosedException)
            {
                return;
            }
            Debug.LogWarning($"[StoreRemoteService] Error refreshing Symphony store: {e.Message}");
            FGReporting.SendReportForFailedRequest("RefreshStore", e);
        }

        /// <summary>
        /// Refreshes only if a refresh was postponed; the flag is cleared when the fetch starts in
        /// RefreshSymphonyStores.
        /// </summary>
        private void StorePageOnGainFocus(SymphonyStoreOnGainFocusEvent e)
        {
            if (ShouldUpdateAfterStoreGainsFocus)
            {
                RefreshSymphonyStoreAfterItemObtained();
            }
        }

        /// <summary>
        /// Treated like an IAP purchase: deferred if the store is visible, otherwise refreshed at
        /// once.
        /// </summary>
        private void OnDlcItemsProcessedAdded(OnDlcItemsProcessedAddedEvent evt)
        {
            HandleStoreRefreshAfterIapPurchase();
        }

        /// <summary>
        /// Only marks the store for refresh; the fetch happens when the store page next gains
        /// focus.
        /// </summary>
        private void OnSeasonPassUpdated(SeasonPassNewSeasonStartedEvent evt)
        {
            ShouldUpdateAfterStoreGainsFocus = true;
        }

        private DateTime FindEarliestRefreshTime()
        {
            // Starts at DateTime.MaxValue, so with no current store the result is MaxValue and
            // never null; CalculateTimeToRefreshSymphonyStore treats MaxValue as having no refresh
            // time and applies its fallback delay.
            DateTime earliestDateTime = DateTime.MaxValue;
            if (CurrentStore != null)
            {
                // EndsAt must have a value for the store and for each storefront, since reading
                // Value on an empty Nullable throws InvalidOperationException.
                DateTime dt = CurrentStore.TargetingResult.AvailabilityWindow.EndsAt.Value;
                if (earliestDateTime > dt)
                {
                    earliestDateTime = dt;
                }
                foreach (SymphonyStorefrontDto frontDto in CurrentStore.Storefronts)
                {
                    DateTime value = frontDto.TargetingResult.AvailabilityWindow.EndsAt.Value;
                    if (earliestDateTime > value)
                    {
                        earliestDateTime = value;
                    }

                    // A storefront without sections is logged and skipped, but its own EndsAt has
                    // already been counted.
                    if (frontDto.Sections is null)
                    {
                        Debug.LogError(
                            $"SymphonyStore - Storefront {frontDto.Id} has no sections. Please check the CMS."
                        );
                        continue;
                    }
                    // Only sections with a NextRefreshAt take part; sections without one do not
                    // affect the result.
                    foreach (SymphonyStoreSectionDto sectionDto in frontDto.Sections)
                    {
                        if (sectionDto.NextRefreshAt.HasValue)
                        {
                            // The adjusted time is written back to the cached section, not just
                            // used locally. For example, 12:00:05 becomes 12:00:00, and that is
                            // compared as the candidate.
                            sectionDto.NextRefreshAt =
                                sectionDto.NextRefreshAt
                                - TimeSpan.FromSeconds(StoreRefreshVisualTimeDifferenceGracePeriod);
                            DateTime sectionDateTime = (DateTime)sectionDto.NextRefreshAt;
                            if (earliestDateTime > sectionDateTime)
                            {
                                earliestDateTime = sectionDateTime;
                            }
                        }
                    }
                }
            }
            return earliestDateTime;
        }

        /// <summary>
        /// Also stores the chosen target in NextUpdateTargetDateTime. The result is the seconds the
        /// loop waits before its refresh check.
        /// </summary>
        private TimeSpan CalculateTimeToRefreshSymphonyStore()
        {
            NextUpdateTargetDateTime = FindEarliestRefreshTime();
            DateTime now = _timeService.GetCurrentServerTime();
            // The HasValue test cannot fail here, because FindEarliestRefreshTime always returns a
            // value.
            if (!NextUpdateTargetDateTime.HasValue || NextUpdateTargetDateTime.Value == DateTime.MaxValue)
            {
                NextUpdateTargetDateTime = now.Add(RefreshDelayFallback);
            }

            // Can be negative when the target time has already passed, which makes the realtime
            // wait finish at once. With the MaxValue result and no store, the fallback delay sets
            // the target instead.
            TimeSpan timeUntilRefresh = (DateTime)NextUpdateTargetDateTime - now;

            // Force a minimum wait time to avoid sending too many requests to the server.
            if (
                LastUpdate.HasValue
                && (DateTime)NextUpdateTargetDateTime - (DateTime)LastUpdate < MinTimeBetweenRequests
            )
            {
                // Worked example: LastUpdate 10:00:00, target 10:00:10, minimum 15 s. The gap of
                // 10 s is below the minimum, so the wait becomes 15 s counted from now, not from
                // LastUpdate.
                Debug.Log(
                    $"[StoreRemoteService]: Overriding the time until next refresh, it was less than the minimum diff since we last got a response ({((DateTime)NextUpdateTargetDateTime - (DateTime)LastUpdate)})"
                );
                timeUntilRefresh = MinTimeBetweenRequests;
            }

            return timeUntilRefresh;
        }

        private IObservable<Message> RefreshStore()
        {
            return RefreshSymphonyStores();
        }

        /// <summary>
        /// Sends the plain query through an error-handling request sender; the caller decides what
        /// to do with the result.
        /// </summary>
        private IObservable<Result<SymphonyStoresDto>> GetAllSymphonyStores()
        {
            var queryMessage = new GetAllSymphonyStoresQuery();
            return SendRequest<GetAllSymphonyStoresQuery, SymphonyStoresDto>(
                CreateRequestSender(),
                RequestSenderConfig.Defaults.Config,
                queryMessage.ToMessage()
            );
        }

        /// <summary>
        /// The top-bar listener is dropped because this fetch makes a pending top-bar-triggered
        /// refresh unnecessary. The postponed-focus flag is cleared for the same reason.
        /// </summary>
        private IObservable<Message> RefreshSymphonyStores()
        {
            GDbg.DebugLog(
                $"[{nameof(SymphonyStoreRemoteService)}].RefreshSymphonyStore: Refreshing symphony store!"
            );

            // The profiler section started here is ended in UpdateStoreCache's handler,
            // UpdateSymphonyStoreCache, when the result arrives.
            RuntimeProfiler.Begin<UpdateStoreCache>(null);
            ShouldUpdateAfterStoreGainsFocus = false;

            Events.Broadcaster.Instance.Deregister(_topBarMenuChangedHandle);
            _topBarMenuChangedHandle = null;
            
            return GetAllSymphonyStores().Do(UpdateSymphonyStoreCache);
        }

        /// <summary>
        /// Runs for every result, successful or not. On failure, or when both season pass and store
        /// are disabled, the cache, LastUpdate and listeners are left unchanged.
        /// </summary>
        private void UpdateSymphonyStoreCache(
            Result<SymphonyStoresDto> result
        )
        {
            RuntimeProfiler.End<UpdateStoreCache>(null, null);
            if (result.IsSuccess && (PlayerTargetSettings.SeasonPassEnabled || PlayerTargetSettings.SymStoreEnabled))
            {
                SymphonyStores = result.Body;
                LastUpdate = _timeService.GetCurrentServerTime();
                // If CMS is not ready, analytics are sent later by a polling task instead of being
                // dropped.
                if (CMSLoader.Instance.State == CMSLoaderState.Ready)
                {
                    SendStoreItemsAnalyticsEvent();
                }
                else
                {
                    SendStoreItemsAnalyticsEventDeferred();
                }

                Events.Broadcaster.Instance.Broadcast(new SymphonyStoreUpdatedEvent());
            }
        }

        /// <summary>
        /// Builds the purchase command from the payment, the analytics session and the previous
        /// menu view. Cost fields are filled only for products with an IAP id, and the currency
        /// code only when a native store exists. The response is passed to GrantRewards.
        /// </summary>
        public IObservable<SymphonyCompletedPurchaseDto> PurchaseBundle(
            PaymentOption payment,
            SymphonyFGProduct fgProduct
        )
        {
            var command = new PurchaseSymphonyBundleCommand
            {
                Payment = payment,
                StoreSessionId = AnalyticsUtilsClient.StoreSessionId,
            };

            MainMenuManager mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();

            if (mainMenuManager != null)
            {
                command.EntryPoint = AnalyticsUtilsClient.GetMainMenuAnalyticsTitle(
                    mainMenuManager.PreviousNavigationView
                );
            }

            if (!string.IsNullOrEmpty(fgProduct.IapId))
            {
                if (
                    AnalyticsUtilsClient.TryConvertPriceStringToValues(
                        fgProduct.IapDisplayCostLocalString,
                        out decimal localCurrency,
                        out decimal localUsdValue
                    )
                )
                {
                    // CostDisplayLocal is set only when the display price string parses; otherwise
                    // the field is left unset.
                    command.CostDisplayLocal = localCurrency.ToString();
                }


                // Reads CMSLoader.Instance.CMSData directly, so this path expects CMS data to be
                // loaded. An IAP id with no CMS entry leaves CostUsd unset.
                if (
                    CMSLoader.Instance.CMSData.Iaps.TryGetValue(
                        fgProduct.IapId,
                        out CMSIapsSchema iapsSchema
                    )
                )
                {
                    command.CostUsd = iapsSchema.Cost.ToString();
                }
            }

            if (
                PlatformServices.Current != null
                && PlatformServices.Current.NativeStore != null
            )
            {
                command.CurrencyCodeDisplayLocal =
                    PlatformServices.Current.NativeStore.ISOCurrencyCode;
            }

            return SendRequest<PurchaseSymphonyBundleCommand, SymphonyCompletedPurchaseDto>(
                    CreateRequestSender(),
                    RequestSenderConfig.Defaults.Config,
                    command.ToMessage()
                )
                .ContinueWith(result => GrantRewards(result));
        }

        private IObservable<UniRx.Unit> HandleSyncEpicEntitlements()
        {
            return Observable.ReturnUnit();
        }

        private IObservable<SyncEntitlementsResult> SyncEpicEntitlementsForThirdPartyPlatform()
        {
            var commandMessage = new SyncEpicEntitlementsForThirdPartyPlatformCommand
            {
                SyncPoint = SyncPointType.FrontEndStartup,
                PlatformType = PlatformType.Epic
            };
            SymphonyStoreRemoteServiceExtensions.ApplyDefaultValues(commandMessage);

            return SendRequest<SyncEpicEntitlementsForThirdPartyPlatformCommand, SyncEntitlementsResult>(
                CreateRequestSender(),
                RequestSenderConfig.Defaults.Config,
                commandMessage.ToMessage()
            ).Select(result => result.Body);
        }

        /// <summary>
        /// The refresh step runs only for syncs other than FrontEndStartup that gained at least one
        /// item. Items added are processed before items removed, and the chain ends with a single
        /// Unit.
        /// </summary>
        public IObservable<UniRx.Unit> ProcessSyncedEntitlements(SyncEntitlementsResult syncedEntitlements, SyncPointType syncType)
        {
            if (syncType != SyncPointType.FrontEndStartup && syncedEntitlements.ItemsGained != null && syncedEntitlements.ItemsGained.Count > 0)
            {
                SyncEntitlementPurchaseHandler(syncType);
            }
            return _rewardService
                .ProcessItemsAdded(syncedEntitlements.ItemsGained)
                .ContinueWith(_rewardService.ProcessItemsRemoved(syncedEntitlements.ItemsLost))
                .ContinueWith(_ => Observable.ReturnUnit());
        }

        /// <summary>
        /// An unsuccessful response becomes an error carrying BundleTransactionErrorKey as its
        /// message, so subscribers receive OnError instead of a purchase DTO.
        /// </summary>
        private IObservable<SymphonyCompletedPurchaseDto> GrantRewards(
            Result<SymphonyCompletedPurchaseDto> result
        )
        {
            if (!result.IsSuccess)
            {
                return Observable.Throw<SymphonyCompletedPurchaseDto>(
                    new Exception(BundleTransactionErrorKey)
                );
            }

            return _rewardService.ProcessSymphonyCompletedPurchase(result.Body);
        }

        /// <summary>
        /// A new sender with the default error-handling policy is built for each request.
        /// </summary>
        protected IRequestSender CreateRequestSender()
        {
            return new Catapult.Network.Requests.ErrorHandling.RequestSenderWithErrorHandling(
                CatapultServicesManager.CreateDefaultErrorHandlingPolicy()
            );
        }

        /// <summary>
        /// Returns early without a MainMenuManager, because the analytics title comes from its
        /// previous navigation view.
        /// </summary>
        public void SendStoreItemsAnalyticsEvent()
        {
            // Do not fire event if we do not have access to Main Menu Manager
            if (!ServiceLocator.Service<MainMenuManager>.Exists)
            {
                return;
            }

            string menuTitle = AnalyticsUtilsClient.GetMainMenuAnalyticsTitle(
                ServiceLocator.Service<MainMenuManager>.Get().PreviousNavigationView
            );

            CatapultAnalyticsClient.Store.StoreItemsEvent.TrackEvent(
                CurrentStore,
                AnalyticsUtilsClient.StoreSessionId,
                SymphonyDataUtils.GetStorefronts(false, false),
                menuTitle
            );
        }

        /// <summary>
        /// async void, so callers cannot await it or see its exceptions. It yields repeatedly until
        /// CMS is ready, then sends the same event as the direct path.
        /// </summary>
        private async void SendStoreItemsAnalyticsEventDeferred()
        {
            while (CMSLoader.Instance.State != CMSLoaderState.Ready)
            {
                await Task.Yield();
            }

            SendStoreItemsAnalyticsEvent();
        }
    }
}
