/*
 * Runs store purchases from the affordability check through to analytics. PurchaseBundle either
 * starts a transaction or opens a currency popup when the player can't pay. BeginTransaction wraps
 * the caller's callbacks with the busy flag, analytics and error popups, then hands the product to
 * the processor registered for its purchase DTO type. Once the processor yields a payment option,
 * PostProcessTransaction either syncs platform entitlements for in-app purchases, or has the
 * remote service complete the purchase and then lets the processor finish and sends store
 * analytics. Processors must be registered before a purchase of their type starts.
 */
using Catapult.Network.Gateway;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Player.Protocol.Client.Models.ItemHandlers;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.CatapultServices.Exceptions;
using BrisaRa.Store;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using Rennelor.Tools.ParsingUtils;
using MIVAREX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class SymphonyStoreService
    {
        private static readonly Type IapPurchaseType = typeof(IapPurchaseDto);

        /// <summary>
        /// Set in BeginTransaction and cleared only by the error or completion handlers attached
        /// there. It is exposed as TransactionInProgress.
        /// </summary>
        private bool _transactionInProgress = false;

        /// <summary>
        /// Makes the first-store-open analytics event fire once per service instance.
        /// </summary>
        private bool _storeOpenedInCurrentSession = false;

        public ISymphonyStoreRemoteService RemoteService { get; private set; }
        public SymphonyStoresDto SymphonyStores => RemoteService.SymphonyStores;
        public SymphonyStoreDto CurrentStore => RemoteService.CurrentStore;
        public bool StoreExists => RemoteService.StoreExists;
        public DateTime? LastUpdate => RemoteService.LastUpdate;
        public bool TransactionInProgress => _transactionInProgress;

        /// <summary>
        /// Keyed by the exact runtime type of the purchase DTO. A subclass of a registered type
        /// therefore finds no processor.
        /// </summary>
        private Dictionary<Type, ISymphonyStoreTransactionProcessor> _transactionProviders;

        /// <summary>
        /// Caps the number of connection checks in WaitForCatapultConnection. With a 1 second
        /// interval, 15 checks bound the wait at about 15 seconds.
        /// </summary>
        [SerializeField, Tooltip("Total amount of checks for Catapult reconnect before failing.")]
        private int _maxReconnectAttempts = 15;
        [SerializeField, Tooltip("Interval, in seconds, between checks for the Connected State.")]
        private int _reconnectAttemptInterval = 1;

        /// <summary>
        /// Once OnApplicationQuit sets this, closing the bundle's currency popup no longer reopens
        /// the popup it replaced.
        /// </summary>
        private bool _isQuittingApp;

        /// <summary>
        /// Passed to TransactionProviderNotFoundException when no processor is registered for the
        /// purchase type.
        /// </summary>
        private const string TransactionProviderNotFoundKey = "store_no_provider_error";
        /// <summary>
        /// Searched for as text in server error messages to recognise a receipt that was already
        /// redeemed.
        /// </summary>
        private const int ServerCodeReceiptAlreadyRedeemed = 301000004;

        public SymphonyStoreService(ISymphonyStoreRemoteService storeRemoteService)
        {
            _transactionProviders = new Dictionary<Type, ISymphonyStoreTransactionProcessor>();
            RemoteService = storeRemoteService;
        }

        /// <summary>
        /// Throws for types not assignable to PurchaseDto. Otherwise it initializes the processor
        /// with the remote service and then stores it. Dictionary.Add throws when the same type is
        /// registered twice, and by then the second processor has already been initialized.
        /// </summary>
        public void RegisterProcessor(Type paymentType, ISymphonyStoreTransactionProcessor transactionProcessor)
        {
            if (!typeof(PurchaseDto).IsAssignableFrom(paymentType))
            {
                throw new Exception($"{paymentType.Name} is not a PurchaseDto");
            }

            transactionProcessor.Initialize(RemoteService);

            _transactionProviders.Add(paymentType, transactionProcessor);

            Debug.Log($"Register transaction provider [{paymentType} => {transactionProcessor}]");
        }

        /// <summary>
        /// Dispatches on the runtime type of the product's purchase DTO and chains the processor's
        /// result into PostProcessTransaction. With no processor, it returns an observable that
        /// errors at once, so the subscriber's error callback handles it and nothing throws here.
        /// </summary>
        private IObservable<SymphonyCompletedPurchaseDto> BeginItemTransaction(SymphonyFGProduct fgProduct)
        {
            var purchaseDtoType = fgProduct.PurchaseDto.GetType();

            if (_transactionProviders.TryGetValue(purchaseDtoType, out var transactionProvider))
            {
                GDbg.DebugLog($"Begin transaction using provider [{transactionProvider}] | storeBundle: [{fgProduct.StoreBundleId}]");

                return transactionProvider.BeginItemTransaction(fgProduct)
                    .ContinueWith(paymentOption => PostProcessTransaction(fgProduct, transactionProvider, paymentOption));
            }

            return Observable.Throw<SymphonyCompletedPurchaseDto>(new TransactionProviderNotFoundException(TransactionProviderNotFoundKey, purchaseDtoType));
        }

        /// <summary>
        /// Same dispatch as BeginItemTransaction, but it calls the processor's costume entry point.
        /// BeginTransaction uses it for costume-set bundles.
        /// </summary>
        private IObservable<SymphonyCompletedPurchaseDto> BeginCostumeTransaction(SymphonyFGProduct fgProduct)
        {
            var purchaseDtoType = fgProduct.PurchaseDto.GetType();

            if (_transactionProviders.TryGetValue(purchaseDtoType, out var transactionProvider))
            {
                GDbg.DebugLog($"Begin transaction using provider [{transactionProvider}] | storeBundle: [{fgProduct.StoreBundleId}]");

                return transactionProvider.BeginCostumeTransaction(fgProduct)
                    .ContinueWith(paymentOption => PostProcessTransaction(fgProduct, transactionProvider, paymentOption));
            }

            return Observable.Throw<SymphonyCompletedPurchaseDto>(new TransactionProviderNotFoundException(TransactionProviderNotFoundKey, purchaseDtoType));
        }

        /// <summary>
        /// Public counterpart for passes that forwards the chosen bundle option to the processor.
        /// It ends in the same post-processing and the same error when no processor matches.
        /// </summary>
        public IObservable<SymphonyCompletedPurchaseDto> BeginPassTransaction(SymphonyFGProduct fgProduct, int bundleOption)
        {
            var purchaseDtoType = fgProduct.PurchaseDto.GetType();

            if (_transactionProviders.TryGetValue(purchaseDtoType, out var transactionProvider))
            {
                GDbg.DebugLog($"Begin transaction using provider [{transactionProvider}] | storeBundle: [{fgProduct.StoreBundleId}]");

                return transactionProvider.BeginPassTransaction(fgProduct, bundleOption)
                    .ContinueWith(paymentOption => PostProcessTransaction(fgProduct, transactionProvider, paymentOption));
            }

            return Observable.Throw<SymphonyCompletedPurchaseDto>(new TransactionProviderNotFoundException(TransactionProviderNotFoundKey, purchaseDtoType));
        }

        private IObservable<SymphonyCompletedPurchaseDto> PostProcessTransaction(SymphonyFGProduct fgProduct, ISymphonyStoreTransactionProcessor transactionProvider, PaymentOption paymentOption)
        {
            // A non-null IapId marks a platform in-app purchase. Those are settled by syncing
            // entitlements rather than by a server purchase call.
            bool isPlatformMicroTransaction = fgProduct.IapId != null;

            if (isPlatformMicroTransaction)
            {
                // The sync result goes to the remote service and is then replaced by an empty
                // completed-purchase DTO. On this path the processor's OnCompleteTransaction and
                // the completion analytics don't run.
                return PlatformServices.Current.NativeStore.SyncEntitlements(SyncPointType.IapCompletion, GetSymphonyProductDetailsForSync(fgProduct))
                .ContinueWith((SyncEntitlementsResult syncedEntitlements) =>
                      CatapultServices.Instance.SymphonyStoreService.RemoteService.ProcessSyncedEntitlements(syncedEntitlements, SyncPointType.IapCompletion))
                .ContinueWith((_) => Observable.Return(new SymphonyCompletedPurchaseDto()));
            }
            else
            {
                // DoOnError only inspects the error, so it still reaches the subscriber after the
                // duplicate check.
                return CompleteTransaction(paymentOption, fgProduct)
                .DoOnError((Exception exception) =>
                {
                    GDbg.DebugLog($"Serverside transaction error: {exception.Message} | {exception.StackTrace}");

                    // Looks for the decimal code in the lowercased message. For example, a message
                    // containing 301000004 makes the processor handle a duplicate report before
                    // the error propagates.
                    if (exception.Message.ToLower().Contains(ServerCodeReceiptAlreadyRedeemed.ToString()))
                    {
                        transactionProvider.OnTransactionReportedDuplicateByRemoteService(fgProduct);
                    }
                })
                .ContinueWith((SymphonyCompletedPurchaseDto firstResponse) => transactionProvider.OnCompleteTransaction(firstResponse, paymentOption))
                .ContinueWith(SendOnTransactionCompleteAnalytics);
            }
        }

        /// <summary>
        /// Bundles the product's store, storefront, section, bundle and IAP identifiers with the
        /// native store's currency code and the current analytics store session for the entitlement
        /// sync.
        /// </summary>
        private SyncProductDetails GetSymphonyProductDetailsForSync(SymphonyFGProduct fgProduct)
        {
            SyncProductDetails syncProductDetails = new SyncProductDetails()
            {
                ISOCurrencyCode = PlatformServices.Current.NativeStore.ISOCurrencyCode,
                StoreId = fgProduct.StoreId,
                StoreBundleId = fgProduct.StoreBundleId,
                StorefrontId = fgProduct.StorefrontId,
                SectionId =  fgProduct.StoreSectionId,
                IapId = fgProduct.IapId,
                StoreSessionId = AnalyticsUtilsClient.StoreSessionId
            };
            return syncProductDetails;
        }

        private IObservable<SymphonyCompletedPurchaseDto> CompleteTransaction(PaymentOption paymentOption, SymphonyFGProduct fgProduct)
        {
            return RemoteService.PurchaseBundle(paymentOption, fgProduct);
        }

        /// <summary>
        /// Forwards the update flag to the remote service and does nothing when there is none.
        /// </summary>
        public void ShouldUpdateStore(bool shouldUpdate)
        {
            if(RemoteService != null)
            {
                RemoteService.ShouldUpdate = shouldUpdate;
            }
        }

        /// <summary>
        /// Tracks a store items event for the current store with its storefronts and the previous
        /// menu view. It then passes the completed purchase on unchanged so the chain still emits
        /// it.
        /// </summary>
        private IObservable<SymphonyCompletedPurchaseDto> SendOnTransactionCompleteAnalytics(SymphonyCompletedPurchaseDto completedPurchaseDto)
        {
            string previousView = AnalyticsUtilsClient.GetMainMenuAnalyticsTitle(
                ServiceLocator.Service<MainMenuManager>.Get().PreviousNavigationView);

            CatapultAnalyticsClient.Store.StoreItemsEvent.TrackEvent(
                        CurrentStore,
                        AnalyticsUtilsClient.StoreSessionId,                
                        SymphonyDataUtils.GetStorefronts(false, false),
                        previousView);

            return Observable.Return(completedPurchaseDto);
        }

        /// <summary>
        /// True during a blocking main menu transition. PurchaseBundle refuses to start a purchase
        /// then.
        /// </summary>
        private bool IsBusy() => MainMenuViewModel.IsInBlockingTransition();

        /// <summary>
        /// Checks the gateway state every _reconnectAttemptInterval seconds and stops when it is
        /// connected or after _maxReconnectAttempts checks. It doesn't report which of the two
        /// ended it.
        /// </summary>
        private IEnumerator WaitForCatapultConnection()
        {
            int currentAttempts = 0;

            while (CatapultGatewayConnection.Instance.CurrentState != CatapultGatewayConnection.State.Connected && currentAttempts < _maxReconnectAttempts)
            { 
                ++currentAttempts;
                yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(_reconnectAttemptInterval);
            }
        }

        /// <summary>
        /// Returns the live subscription, or null when the menu is busy or the player can't pay, so
        /// callers must handle null. Bundles with no currency or paid by in-app purchase skip the
        /// wallet check entirely.
        /// </summary>
        public IDisposable PurchaseBundle(SymphonyStoreBundleData bundleData, Action onTransactionBegin, Action<SymphonyCompletedPurchaseDto> onTransactionNext, Action<Exception> onTransactionError, Action onTransactionCompleted, List<SymphonyStoreBundleItemDto> itemDtos = null)
        {
            if (IsBusy())
            {
                return null;
            }

            if (bundleData.Currency == SymphonyStoreBundleData.CurrencyType.None ||
                bundleData.Currency == SymphonyStoreBundleData.CurrencyType.InAppPurchase ||
                CheckIfEnoughCurrency(bundleData, itemDtos))
            {
                return BeginTransaction(bundleData, onTransactionBegin, onTransactionNext, onTransactionError, onTransactionCompleted, itemDtos);
            }
            else
            {
                AnalyticsUtilsClient.SendStoreNavigationAnalyticsEvent($"store/productinfo/{bundleData.BundleDto.BundleId}/getcurrency");

                // An open currency popup is remembered and hidden so the popup for this bundle's
                // currency replaces it. Closing the new popup reopens the old one unless the app
                // is quitting.
                string currentCurrencyPopupId = null;
                SymphonyStoreCurrencyScreenViewModel currentCurrencyScreen  = UIManager.Instance.GetScreen<SymphonyStoreCurrencyScreenViewModel>(ScreenStackType.Popup);
                if (currentCurrencyScreen != null)
                {
                    currentCurrencyPopupId = currentCurrencyScreen.CurrencyId;
                    UIManager.Instance.HideScreen(currentCurrencyScreen);
                }
                SymphonyStoreCurrencyScreenViewModel.ShowScreen(bundleData.CurrencyId, () =>
                {
                    if (currentCurrencyPopupId != null && !_isQuittingApp)
                    {
                        SymphonyStoreCurrencyScreenViewModel.ShowScreen(currentCurrencyPopupId);
                    }
                });
                return null;
            }
        }

        /// <summary>
        /// Cancellations show nothing. TransactionErrorException shows its own title and message.
        /// Any other error shows the fixed cancelled popup.
        /// </summary>
        private void OnTransactionError(Exception error)
        {
            switch (error)
            {
                case TransactionCancelledException transactionCancelledException:
                    return;

                case TransactionErrorException transactionErrorException:
                    GDbg.DebugLogWarning(error);

                    PopupUtils.ShowErrorPopup(transactionErrorException.Title, transactionErrorException.Message);
                    return;

                default:
                    GDbg.DebugLogWarning(error);

                    PopupUtils.ShowErrorPopup("store_canceled_error_title", "store_canceled_error_body");
                    return;
            }
        }

        private void OnApplicationQuit()
        {
            _isQuittingApp = true;
        }

        private IDisposable BeginTransaction(SymphonyStoreBundleData bundleData, Action onTransactionBegin, Action<SymphonyCompletedPurchaseDto> onTransactionNext, Action<Exception> onTransactionError, Action onTransactionCompleted, List<SymphonyStoreBundleItemDto> itemDtos = null)
        {
            // Builds the product that is carried through the whole transaction from the bundle's
            // store placement, purchase DTO and IAP pricing.
            var bundleProduct = new SymphonyFGProduct(bundleData.StoreId,
                                                      bundleData.StorefrontId,
                                                      bundleData.StoreSectionId,
                                                      bundleData.BundleDto.BundleSlotId,
                                                      bundleData.BundleDto.BundleId,
                                                      bundleData.PurchaseDto,
                                                      bundleData.IapId,
                                                      bundleData.IapPrice,
                                                      null,
                                                      bundleData.IapRegionPriceDto);

            // Set before any callback can run, so TransactionInProgress stays true for as long as
            // the purchase observable is live.
            _transactionInProgress = true;
            GDbg.DebugLog($"[SymphonyStoreService] Transaction Begin - TransactionInProgress: {_transactionInProgress}");

            onTransactionBegin?.Invoke();

            // Adding to the parameter changes only this method's copy of the delegate. The
            // caller's handler runs first, then the added one, and the caller's own delegate is
            // left unchanged.
            onTransactionNext += (SymphonyCompletedPurchaseDto response) =>
            {
                if (bundleProduct.PurchaseDto is IapPurchaseDto)
                {
                    CatapultAnalyticsClient.Store.StoreIAPSucceededEvent.TrackEvent(bundleProduct);
                }

                AnalyticsUtilsClient.SendStoreNavigationAnalyticsEvent($"store/productinfo/{bundleData.BundleDto.BundleId}/confirmation");
            };

            // Clears the busy flag on failure and records an IAP failure or a cancel navigation
            // event.
            onTransactionError += (Exception error) =>
            {
                _transactionInProgress = false;
                GDbg.DebugLog($"[SymphonyStoreService] Transaction Error - TransactionInProgress: {_transactionInProgress}");

                if (bundleProduct.PurchaseDto is IapPurchaseDto)
                {
                    CatapultAnalyticsClient.Store.StoreIAPFailedEvent.TrackEvent(bundleProduct);
                }

                AnalyticsUtilsClient.SendStoreNavigationAnalyticsEvent($"store/productinfo/{bundleData.BundleDto.BundleId}/cancel");
            };
            // Added after the flag-clearing handler, so the flag is reset and analytics are sent
            // before the error popup appears.
            onTransactionError += OnTransactionError;

            onTransactionCompleted += () =>
            {
                _transactionInProgress = false;
                GDbg.DebugLog($"[SymphonyStoreService] Transaction Complete - TransactionInProgress: {_transactionInProgress}");
            };

            if (bundleData.BundleType == SymphonyBundleType.CostumeSet)
            {
                // For costume sets, the items' content ids are attached to the product. With
                // exactly one item and an item purchase, the quantity becomes that item's cost,
                // the same value CheckIfEnoughCurrency checks.
                if (itemDtos != null)
                {
                    var itemIds = new List<string>(itemDtos.Count);
                    foreach (var item in itemDtos)
                    {
                        itemIds.Add(item.ContentId);
                    }
                    bundleProduct.ItemsIds = itemIds;

                    if (itemDtos.Count == 1 &&
                        bundleProduct.PurchaseDto is ItemPurchaseDto itemPurchaseDto)
                    {
                        itemPurchaseDto.Item.Quantity = itemDtos[0].Cost;
                    }

                }

                // Subscribing starts the transaction, and disposing the returned handle
                // unsubscribes all three callbacks.
                return BeginCostumeTransaction(bundleProduct)
                    .Subscribe(
                        onTransactionNext,
                        onTransactionError,
                        onTransactionCompleted
                    );
            }
            else
            {
                return BeginItemTransaction(bundleProduct)
                    .Subscribe(
                        onTransactionNext,
                        onTransactionError,
                        onTransactionCompleted
                    );
            }
        }

        /// <summary>
        /// Returns true when the bundle has no currency or no payment option. Otherwise it asks the
        /// wallet about a clone of the payment option, with its quantity replaced by the item's
        /// cost when exactly one item is given. For example, one item costing 300 is checked as 300
        /// rather than the bundle's quantity.
        /// </summary>
        public static bool CheckIfEnoughCurrency(SymphonyStoreBundleData bundleData, List<SymphonyStoreBundleItemDto> itemDtos)
        {
            bool hasEnoughCurrency = true;
            if (bundleData.Currency != SymphonyStoreBundleData.CurrencyType.None &&
                bundleData.PurchaseOptionPayment != null)
            {
                IPlayerWalletService playerWalletService = CatapultServices.Instance.PlayerWalletService;
                var purchaseOptionCost = bundleData.PurchaseOptionPayment.Clone();
                if (itemDtos != null && itemDtos.Count == 1)
                {
                    purchaseOptionCost.Quantity = itemDtos[0].Cost;
                }

                hasEnoughCurrency = playerWalletService.CheckIfEnoughCurrency(purchaseOptionCost);
            }

            return hasEnoughCurrency;
        }

        /// <summary>
        /// Sends the store items event only on the first call that has non-empty storefront data.
        /// Calls with null or empty data do nothing and don't use up the one-time flag.
        /// </summary>
        public void HandleStoreItemsAnalyticsOnFirstStoreOpenOfSession(List<SymphonyStorefrontData> storefrontData, MainMenuViews previousScreen)
        {
            if(!_storeOpenedInCurrentSession && storefrontData != null && storefrontData.Count > 0)
            {
                _storeOpenedInCurrentSession = true;

                string previousView = AnalyticsUtilsClient.GetMainMenuAnalyticsTitle(previousScreen);

                CatapultAnalyticsClient.Store.StoreItemsEvent.TrackEvent(
                            CurrentStore,
                            AnalyticsUtilsClient.StoreSessionId,
                            storefrontData,                            
                            previousView);
            }            
        }
    }
}
