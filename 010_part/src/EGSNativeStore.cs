/*
 * Native store for the Epic platform. Initialize builds the two transaction processors, the
 * checkout service and the empty price and ID maps, so it must run before prices are requested.
 * RequestIapProductPricesFromPlatform fills a map from EGS offer IDs to CMS IAP IDs and then
 * queries the EOS ecom offers. The query callback turns each matched offer's price into a
 * formatted string keyed by CMS IAP ID and marks prices as loaded. Hiding the EOS overlay triggers
 * a purchase restore, and a Symphony restore syncs entitlements with the remote service before
 * passing the result back to it for processing.
 */
using System;
using System.Collections.Generic;
using Epic.OnlineServices;
using Epic.OnlineServices.Ecom;
using BrisaRa.CatapultServices;
using BrisaRa.CatapultServices.Exceptions;
using PlayEveryWare.EpicOnlineServices;
using UniRx;
using UnityEngine;
using MIVAREX.Utility;
using FG.Common;
using Epic.OnlineServices.UI;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

public partial class EGSNativeStore : NativeStoreBase
{
	/// <summary>
	/// Handle from the overlay subscription. It stays 0 until OnInitializeCatapultServices
	/// subscribes, and Shutdown passes it back to unsubscribe.
	/// </summary>
	private ulong _overlayCallback = 0;
	
	/// <summary>
	/// Maps EGS offer IDs taken from CMS to CMS IAP IDs. It is null until Initialize runs, so a
	/// price request made before Initialize would throw NullReferenceException.
	/// </summary>
	private Dictionary<string, string> _productIdToIapIdMap = null;

	public override IStoreTransactionProcessor IapTransactionProcessor => _epicIapTransactionProcessor;
	private IStoreTransactionProcessor _epicIapTransactionProcessor;
	
	public override ISymphonyStoreTransactionProcessor SymphonyIapTransactionProcessor => _epicSymphonyStoreTransactionProcessor;
	private ISymphonyStoreTransactionProcessor _epicSymphonyStoreTransactionProcessor;
	private EGSTransactionService _egsTransactionService;
	public EGSTransactionService TransactionServiceInstance { get {return _egsTransactionService; } }

	public override void Initialize()
	{
		base.Initialize();
		_epicIapTransactionProcessor = new EGSIapTransactionProcessor();
		_epicSymphonyStoreTransactionProcessor = new EGSSymphonyIapTransactionProcessor();
		_egsTransactionService = new EGSTransactionService();
		ShouldRestorePurchases = true;
		_iapProductPriceDictionary = new Dictionary<string, string>();
		_productIdToIapIdMap = new Dictionary<string, string>();
	}


	public override void Shutdown()
	{
		base.Shutdown();
		EOSUtilities.UnsubscribeToOverlayUpdates(_overlayCallback);
	}

	protected override void OnInitializeCatapultServices(InitializeCatapultServicesEvent evt)
	{
		base.OnInitializeCatapultServices(evt);

		_overlayCallback = EOSUtilities.SubscribeToOverlayUpdates(OnOverlayUpdated);
	}

	public override void OpenOverlayToStore()
	{
		Application.OpenURL("com.epicgames.launcher://store/all-dlc/borderlands-3");
	}

	public override void OpenOverlayToStoreCategory(StoreCategory category)
	{
		GDbg.DebugLog($"[EGSNativeStore] OpenOverlayToStoreCategory({category}): the EGS store has no category pages");
	}

	public override IObservable<Unit> RestorePurchases()
	{
		// EGS platform doesn't have a local purchases record to restore from.
		return Observable.ReturnUnit();
	}

	public override IObservable<Unit> RestoreSymphonyPurchases(SyncPointType syncPointType)
	{
		var observable = SyncEntitlements(syncPointType);

		// ContinueWith starts entitlement processing only after the sync emits, and it hands each
		// SyncEntitlementsResult to the remote service with the same sync point. An error from the
		// sync skips processing and passes through.
		return observable.ContinueWith(syncedEntitlements =>
		{
			return CatapultServices.Instance.SymphonyStoreService.RemoteService.ProcessSyncedEntitlements(
				syncedEntitlements, syncPointType);
		});
	}

	public override IObservable<SyncEntitlementsResult> SyncEntitlements(SyncPointType syncPointType, FG.Common.SyncProductDetails productDetails = null)
	{
		var symphonyRemoteService = CatapultServices.Instance?.SymphonyStoreService?.RemoteService as IEGSSymphonyStoreRemoteService;

		// The exception is thrown at call time, not sent as an observable error, so
		// RestoreSymphonyPurchases throws before any subscription can happen.
		if (symphonyRemoteService == null)
		{
			throw new Exception($"RemoteService is not type of {typeof(IEGSSymphonyStoreRemoteService)}");
		}

		return symphonyRemoteService.SyncEntitlements(syncPointType, productDetails);
	}

	public override void RequestIapProductPricesFromPlatform()
	{
        foreach (var product in FG.Common.CMS.CMSLoader.Instance.CMSData.Iaps.Values)
        {
            // IAPs with no EGS product ID are skipped, and a repeated EGS ID keeps its first CMS
            // IAP ID. For example, if two IAPs share one offer ID, only the first becomes
            // reachable from offers.
            if (!string.IsNullOrEmpty(product.EGS.ProductId) && !_productIdToIapIdMap.ContainsKey(product.EGS.ProductId))
            {
                _productIdToIapIdMap.Add(product.EGS.ProductId, product.Id);
            }

			GDbg.DebugLog($"EGSNativeStore: RequestIapProductPricesFromPlatform {product.EGS.ProductId}");
        }

		QueryStore();
	}
	
	private void QueryStore()
	{
		var ecomManager = EOSManager.Instance.GetEOSEcomInterface();
		if (ecomManager == null)
		{
			GDbg.DebugLogError("GetEcomInterface returned null");
			return;
		}

		var options = new QueryOffersOptions()
		{
			LocalUserId = EOSManagerFG.AccountID
		};
		
		// IapProductPricesLoaded is set after OnQueriedOffers returns, so it becomes true even
		// when the query failed or returned no offers.
		ecomManager.QueryOffers(ref options, null, (ref QueryOffersCallbackInfo data) =>
		{
			this.OnQueriedOffers(ecomManager, data);
			IapProductPricesLoaded = true;
		});
	}

	private void OnQueriedOffers(EcomInterface ecom, QueryOffersCallbackInfo data)
	{
		// On a failed query the ID map is cleared. A later query then matches no offers unless
		// RequestIapProductPricesFromPlatform runs again and rebuilds the map.
		if (data.ResultCode != Epic.OnlineServices.Result.Success)
		{
			GDbg.DebugLogError($"QueryOffers returned {data.ResultCode}");

			// we don't want to continue, it's possible we were logged into the wrong account. Should try this again once the user logs in.
			_productIdToIapIdMap.Clear();
			return;
		}

		var getOfferCountOption = new GetOfferCountOptions
		{
			LocalUserId = EOSManagerFG.AccountID
		};
		uint count = ecom.GetOfferCount(ref getOfferCountOption);

		if (count == 0)
		{
			GDbg.DebugLogWarning("GetOfferCount returned count of 0");
			return;
		}

		for (uint i = 0; i < count; i++)
		{
			var copyOfferByIndexOptions = new CopyOfferByIndexOptions
			{
				OfferIndex = i,
				LocalUserId = EOSManagerFG.AccountID
			};

			var copyResult = ecom.CopyOfferByIndex(ref copyOfferByIndexOptions, out CatalogOffer? catalogOffer);
			if (copyResult != Epic.OnlineServices.Result.Success || !catalogOffer.HasValue)
			{
				GDbg.DebugLogWarning($"CopyOfferByIndex returned error '{copyResult}' or has no value: {!catalogOffer.HasValue}");
				continue;
			}

			var offer = catalogOffer.Value;
			// Offers whose ID is not in the map, for example offers with no CMS entry, are logged
			// and get no price.
			if (!_productIdToIapIdMap.TryGetValue((string)offer.Id, out string productID))
			{
				GDbg.DebugLogWarning($"failed to find {offer.Id}");
				continue;
			}

			// The currency code of the first matched offer is used for every later offer, and once
			// it is set, later queries keep it.
			if (string.IsNullOrEmpty(ISOCurrencyCode))
			{
				ISOCurrencyCode = (string) offer.CurrencyCode;
			}

			// A formatting failure is only logged. The entry below is still stored with whatever
			// localePrice the helper returned.
			if (!TryGetFormattedCurrencyPrice(ISOCurrencyCode, offer.CurrentPrice64, (int)offer.DecimalPoint, out string localePrice))
			{
				GDbg.DebugLogError($"[EGSNativeStore] Could not find CultureInfo for ISOCurrencyCode: {ISOCurrencyCode}, price will just show a value.");
			}
			
			// The first price stored for an IAP ID is kept, and repeated queries do not overwrite
			// it.
			if (!_iapProductPriceDictionary.ContainsKey(productID))
			{
				_iapProductPriceDictionary.Add(productID, localePrice);
			}
		}
	}

	private void OnOverlayUpdated(ref OnDisplaySettingsUpdatedCallbackInfo data)
	{
		bool visible = data.IsVisible;
		// Only the overlay becoming hidden acts. Showing the overlay does nothing.
		if (!visible)
		{
			TryRestorePurchases(SyncPointType.OverlayClosed);
		}
	}
}
