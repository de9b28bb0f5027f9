/*
 * Keeps cached copies of a primary and a secondary store fetched from the server, refreshes the
 * primary one on a timed loop, and sends bundle purchases. Load fetches the primary store, then
 * the secondary one, and when the result arrives it starts a coroutine loop. Each pass of the loop
 * works out a wait from the earliest bundle end time, sleeps, and then refetches the primary
 * store, but only if ShouldUpdate is set and the gateway is in the matchmaking queue. The jitter
 * and minimum-gap bounds are static and are replaced whenever CMS settings are parsed. Debug
 * events registered in the constructor rewrite the cached primary store in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Catapult;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Network.Exceptions;
using Catapult.Network.Gateway;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using FG.Common.CMS;
using static FGDebug.GlobalDebug.Store;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Commands.Retrieve;
using FallGuys.Store.Protocol.Client.Dtos;
using JetBrains.Annotations;
using Rennelor.Tools.Utils;
using UniRx;
using UnityEngine;
using Catapult.Network.RemoteServices;
using Catapult.Network.Time;
using static CatapultAnalyticsClient.Store;
using Catapult.Protocol;
using MIVAREX.Utility;
using Random = UnityEngine.Random;

namespace BrisaRa.CatapultServices
{
    public class StoreRemoteService : BaseConnectionRemoteService, IStoreRemoteService
    {
        /// <summary>
        /// Message of the exception GrantRewards emits when a purchase result is not a success.
        /// </summary>
        private const string BundleTransactionErrorKey = "store_bundle_transaction_error";

        public string PrimaryStoreId { get; private set; }
        public string SecondaryStoreId { get; private set; }
        public StoreDto PrimaryStore { get; private set; }
        public StoreDto SecondaryStore { get; private set; }
        /// <summary>
        /// Server time of the last successful primary fetch or debug edit.
        /// CalculateTimeToRefreshPrimaryStore measures the minimum request gap from it.
        /// </summary>
        public DateTime? LastUpdate { get; private set; }

        private readonly IRewardService _rewardService;
        private ITimeRemoteService _timeService;

        /// <summary>
        /// Gate read by the refresh loop. While it is false, scheduled refreshes are skipped and a
        /// negative wait is replaced by MinTimeBetweenRequests.
        /// </summary>
        public bool ShouldUpdate { get; set; } = false;
        /// <summary>
        /// Static, so a CMS update changes it for every instance. It is the upper bound, in
        /// seconds, of the random delay added to each scheduled refresh.
        /// </summary>
        private static float StoreJitterTime = 30f; // This will be overwritten by CMS Config

        /// <summary>
        /// Used as the deadline when no bundle has an AvailableTo value, which gives a one-day wait
        /// plus jitter.
        /// </summary>
        public static readonly TimeSpan RefreshDelayFallback = TimeSpan.FromDays(1);
        private IDisposable _refreshStoreLoopDisposable;
        /// <summary>
        /// Static like StoreJitterTime. It is the shortest wait used when the next deadline falls
        /// too close to the last fetch, or already lies in the past while updates are off.
        /// </summary>
        private static TimeSpan MinTimeBetweenRequests = TimeSpan.FromSeconds(15); // This will be overwritten by CMS Config
        
        /// <summary>
        /// Chosen per instance between 0 and StoreJitterTime, and chosen again on each CMS update,
        /// so separate clients spread their refreshes out.
        /// </summary>
        private float _refreshJitterTime;

        /// <summary>
        /// The handles are kept so the finalizer can deregister the four listeners.
        /// </summary>
        private Events.EventSystem.Handle? _cmsParsedHandle;
        private Events.EventSystem.Handle? _restoreStoreHandle;
        private Events.EventSystem.Handle? _setStoreSlotRewardHandle;
        private Events.EventSystem.Handle? _setStoreRandomSlotsHandle;
        
        public StoreRemoteService([NotNull] string primaryStoreId, [NotNull] string secondaryStoreId,
            [NotNull] IRewardService rewardService)
        {
            PrimaryStoreId = primaryStoreId;
            SecondaryStoreId = secondaryStoreId;
            _rewardService = rewardService;
            // This uses the current static StoreJitterTime. If the CMS is already loaded, the next
            // lines pick a new value from the CMS setting.
            _refreshJitterTime = Random.Range(0, StoreJitterTime);
            // If loading already finished, no parsed event may follow, so the config is read now.
            // The registration below covers any later parse.
            if (CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Complete)
            {
                ReadConfigFromCMS(CMSLoader.Instance.CMSData);
            }
            _cmsParsedHandle = Events.Broadcaster.Instance.Register<CMSDataParsedEvent>(evt =>
            {
                ReadConfigFromCMS(evt.CMSData);
            });
            _restoreStoreHandle = Events.Broadcaster.Instance.Register<DebugRestoreStoreEvent>(_ => Cheat_DebugRestoreStore());
            _setStoreSlotRewardHandle = Events.Broadcaster.Instance.Register<DebugSetStoreSlotReward>(Cheat_SetStoreSlotReward);
            _setStoreRandomSlotsHandle = Events.Broadcaster.Instance.Register<DebugSetStoreRandomSlots>(_ => Cheat_SetStoreRandomSlots());
        }

        ~StoreRemoteService()
        {
            Events.Broadcaster.Instance.Deregister(_cmsParsedHandle);
            Events.Broadcaster.Instance.Deregister(_restoreStoreHandle);
            Events.Broadcaster.Instance.Deregister(_setStoreSlotRewardHandle);
            Events.Broadcaster.Instance.Deregister(_setStoreRandomSlotsHandle);
        }

        /// <summary>
        /// Refetches only the primary store. A success updates PrimaryStore and LastUpdate through
        /// UpdatePrimaryStoreCache.
        /// </summary>
        private void Cheat_DebugRestoreStore()
        {
            RefreshPrimaryStore()
                .ObserveOnMainThread()
                .SubscribeAndLogAnyErrors("[StoreRemoteService] Failed to refresh store");
        }

        /// <summary>
        /// The slot index counts bundles across all sections in order. For example, sections
        /// holding 2 and 3 bundles make index 3 the second bundle of the second section.
        /// </summary>
        private void Cheat_SetStoreSlotReward(DebugSetStoreSlotReward evt)
        {
            if (PrimaryStore == null)
                return;

            var slotCount = 0;
            foreach (var section in PrimaryStore.Sections)
            {
                foreach (var bundle in section.Bundles)
                {
                    if (slotCount == evt.SlotIndex)
                    {
                        SetStoreSlotReward(bundle, evt.ContentType, evt.ContentId);
                        LastUpdate = _timeService.GetCurrentServerTime();
                    }

                    slotCount++;
                }
            }
        }

        /// <summary>
        /// Rewrites the first reward item of the cached bundle. It expects at least one reward item
        /// and at least one payment option.
        /// </summary>
        private void SetStoreSlotReward(StoreBundleDto bundle, string contentType, string contentId)
        {
            if (bundle?.Reward?.Items == null)
                return;

            bundle.Reward.Items[0].ContentType = contentType;
            bundle.Reward.Items[0].ContentId = contentId;

            if (bundle.PaymentOptions[0] is ItemPaymentDto itemPayment)
            {
                itemPayment.Items[0].Quantity = 999999;
            }
        }

        /// <summary>
        /// Gives each bundle of each section a random customiser item taken from the common config.
        /// </summary>
        private void Cheat_SetStoreRandomSlots()
        {
            if (PrimaryStore?.Sections == null)
                return;

            foreach (var section in PrimaryStore.Sections)
            {
                if (section?.Bundles == null)
                    continue;

                foreach (var bundle in section.Bundles)
                {
                    var itemConfig = Singleton<GlobalGameStateClient>.Instance.CommonConfig.DebugGetRandomCustomiserItem();
                    SetStoreSlotReward(bundle, itemConfig.CMSGroupID, itemConfig.ItemId);
                }
            }

            LastUpdate = _timeService.GetCurrentServerTime();
        }
        
        /// <summary>
        /// Without a "singleton" entry nothing changes. Otherwise both static bounds are replaced,
        /// with the minimum gap read as seconds, and this instance's jitter is chosen again.
        /// </summary>
        private void ReadConfigFromCMS(FallGuysCMSData cmsData)
        {
            if (cmsData?.SettingsStore == null) return;

            if (!cmsData.SettingsStore.TryGetValue("singleton", out var cmsConfig)) return;
                
            StoreJitterTime = cmsConfig.StoreJitterTime;
            MinTimeBetweenRequests = TimeSpan.FromSeconds(cmsConfig.MinTimeBetweenRequests);
            _refreshJitterTime = Random.Range(0, StoreJitterTime);
            UnityEngine.Debug.Log($"[StoreRemoteService] Config: {StoreJitterTime} - {MinTimeBetweenRequests}");
        }

        /// <summary>
        /// Must run before anything that reads the server time, because _timeService is assigned
        /// here. The loop starts as a side effect when the observable emits, so nothing begins
        /// until a caller subscribes.
        /// </summary>
        public IObservable<Message> Load()
        {
            if (_timeService == null) _timeService = CatapultServices.Instance.TimeService;
            return RefreshStore().Do(BeginRefreshStoreLoop);
        }

        /// <summary>
        /// Disposing the previous subscription stops any loop that is already running, so repeated
        /// Load calls keep a single loop.
        /// </summary>
        private void BeginRefreshStoreLoop(Message result)
        {
            _refreshStoreLoopDisposable?.Dispose();
            _refreshStoreLoopDisposable = Observable
                .FromCoroutine(RefreshPrimaryStoreLoop)
                .SubscribeWithOnError(OnRefreshStoreError);
        }

        /// <summary>
        /// Closed-connection errors are dropped silently. Any other error is logged and reported.
        /// </summary>
        private void OnRefreshStoreError(Exception e)
        {
            if (e is ConnectionIsClosedException)
                return;

            Debug.LogWarning("[StoreRemoteService] Error refreshing store");
            FGReporting.SendReportForFailedRequest(nameof(RefreshStore), e);
        }

        /// <summary>
        /// Worked example with a minimum gap of 15s and jitter of 7s: earliest AvailableTo is
        /// 10:00:05, LastUpdate is 10:00:00 and now is 10:00:01. The 5s gap is under 15s, so the
        /// wait becomes 15s, then 22s with jitter. If instead the deadline passed 120s ago and
        /// ShouldUpdate is false, -120+7 is negative, so the wait is 15s. PrimaryStore must be
        /// non-null.
        /// </summary>
        private TimeSpan CalculateTimeToRefreshPrimaryStore()
        {
            DateTime? earliestStoreAvailabilityEnds = null;
            if (PrimaryStore.Sections != null)
            {
                foreach (var section in PrimaryStore.Sections)
                {
                    if (section.Bundles != null)
                    {
                        foreach (var bundle in section.Bundles)
                        {
                            // Keeps the smallest AvailableTo found across all bundles.
                            if (bundle.AvailableTo != null &&
                                (earliestStoreAvailabilityEnds == null ||
                                 bundle.AvailableTo.Value <= earliestStoreAvailabilityEnds.GetValueOrDefault()))
                                earliestStoreAvailabilityEnds = bundle.AvailableTo.Value;
                        }
                    }
                }
            }

            var currentServerTime = _timeService.GetCurrentServerTime();

            if (earliestStoreAvailabilityEnds == null)
            {
                // Safeguard here: if nothing in the store has any sensible end date, something wrong has happened. Just pull down the store again...tomorrow.
                earliestStoreAvailabilityEnds = currentServerTime.Add(RefreshDelayFallback);
            }

            var diff = earliestStoreAvailabilityEnds.Value - currentServerTime;
            // The deadline is compared with LastUpdate, not with now. A deadline within the
            // minimum gap of the last fetch, including one already past, therefore waits the full
            // minimum instead of refetching at once.
            if (LastUpdate != null && earliestStoreAvailabilityEnds.Value - LastUpdate.Value < MinTimeBetweenRequests)
            {
                // We just got this from the server, so we know this information is fresh!
                Debug.Log(
                    $"[StoreRemoteService]: Overriding the time until next refresh, it was less than the minimum diff since we last got a response ({earliestStoreAvailabilityEnds.Value - LastUpdate.Value})");
                diff = MinTimeBetweenRequests;
            }

            // Jitter is added after the minimum override, so even the minimum wait is lengthened.
            diff += TimeSpan.FromSeconds(_refreshJitterTime); // Add jitter

            // If we should not update, but the diff causes a refresh to happen, delay it. 
            if (!ShouldUpdate && diff < TimeSpan.Zero)
            {
                diff = MinTimeBetweenRequests;
            }

            return diff;
        }

        private IObservable<Message> RefreshStore()
        {
            // The combined observable emits the secondary store's result. The primary result
            // reaches callers only through the cache.
            return RefreshPrimaryStore().ContinueWith(RefreshSecondaryStore());
        }

        private IObservable<Message> RefreshPrimaryStore()
        {
            Debug.Log("[StoreRemoteService].RefreshPrimaryStore: Refreshing primary store!");
            return GetStoreQuery(PrimaryStoreId).Do(UpdatePrimaryStoreCache);
        }

        /// <summary>
        /// A failed result leaves the previous cache and LastUpdate unchanged.
        /// </summary>
        private void UpdatePrimaryStoreCache(Result<StoreDto> result)
        {
            if (result.IsSuccess)
            {
                PrimaryStore = result.Body;
                LastUpdate = _timeService.GetCurrentServerTime();
                StoreInfoEvent.TrackEvent(PrimaryStoreId, PrimaryStore);
            }
        }

        /// <summary>
        /// Never exits by itself. It runs until the subscription held in
        /// _refreshStoreLoopDisposable is disposed.
        /// </summary>
        private IEnumerator RefreshPrimaryStoreLoop()
        {
            while (true)
            {
                TimeSpan diff = CalculateTimeToRefreshPrimaryStore();
                yield return CoroutineUtils.WaitForSecondsRealtime.Get((float)diff.TotalSeconds);
                yield return OnUpdateStore();
            }
        }

        /// <summary>
        /// When the conditions fail, the step waits one frame and the loop computes a new wait.
        /// Request errors are reported here rather than rethrown, so they do not end the loop.
        /// </summary>
        private IEnumerator OnUpdateStore()
        {
            if (ShouldUpdate && CatapultGatewayConnection.Instance.CurrentState ==
                CatapultGatewayConnection.State.InMatchmakingQueue)
            {
                var promise = RefreshPrimaryStore().ToYieldInstruction();
                yield return promise;
                if (promise.HasError)
                {
                    OnRefreshStoreError(promise.Error);
                }
            }
            else
                yield return null;
        }

        private IObservable<Result<StoreDto>> RefreshSecondaryStore()
        {
            return GetStoreQuery(SecondaryStoreId).Do(UpdateSecondaryStoreCache);
        }

        /// <summary>
        /// Unlike the primary cache, this neither sets LastUpdate nor sends analytics.
        /// </summary>
        private void UpdateSecondaryStoreCache(Result<StoreDto> result)
        {
            if (result.IsSuccess)
            {
                SecondaryStore = result.Body;
            }
        }

        /// <summary>
        /// The server result goes to GrantRewards, and the reward service's observable becomes what
        /// the caller receives.
        /// </summary>
        public IObservable<CompletedPurchaseDto> PurchaseBundle(PaymentOption payment)
        {
            PurchaseBundleCommand command = new PurchaseBundleCommand
            {
                Payment = payment
            };

            return SendRequest<PurchaseBundleCommand, CompletedPurchaseDto>(
                    CreateRequestSender(),
                    RequestSenderConfig.Defaults.Config,
                    command.ToMessage())
                .ContinueWith(result => GrantRewards(result));
        }

        /// <summary>
        /// Gains are applied before losses, and Body must be non-null. The work is synchronous, so
        /// an already completed unit observable is returned.
        /// </summary>
        public IObservable<Unit> ProcessSyncedEntitlements(Result<SyncEntitlementsResult> syncedEntitlements)
        {
            foreach (ItemAddedDto item in syncedEntitlements.Body.ItemsGained)
            {
                _rewardService.TryAddItem(item);
            }

            foreach (ItemRemovedDto item in syncedEntitlements.Body.ItemsLost)
            {
                _rewardService.TryRemoveItem(item);
            }

            return Observable.ReturnUnit();
        }

        private IObservable<Result<StoreDto>> GetStoreQuery(string storeId)
        {
            GetStoreQuery command = new GetStoreQuery
            {
                StoreId = storeId
            };
            return SendRequest<GetStoreQuery, StoreDto>(
                CreateRequestSender(),
                RequestSenderConfig.Defaults.Config,
                command.ToMessage());
        }

        /// <summary>
        /// A failed result becomes an error carrying BundleTransactionErrorKey as its message,
        /// rather than a value.
        /// </summary>
        private IObservable<CompletedPurchaseDto> GrantRewards(Result<CompletedPurchaseDto> result)
        {
            if (result.IsSuccess == false)
                return Observable.Throw<CompletedPurchaseDto>(new Exception(BundleTransactionErrorKey));

            return _rewardService.ProcessCompletedPurchase(result.Body);
        }

        /// <summary>
        /// A new sender with the default error-handling policy is built for every request.
        /// </summary>
        protected IRequestSender CreateRequestSender()
        {
            return new RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
        }
    }
}
