using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using static CatapultAnalyticsClient.Store;
using Catapult.Network.Gateway;
using Catapult.Protocol;
using Events;
using BrisaRa;
using BrisaRa.CatapultServices;
using Rennelor.Logging;
using FG.Common;
using FG.Common.CMS;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using MIVAREX.Utility;
using UnityEngine;
using UniRx;
using Catapult;
using FallGuys.Player.Protocol.Client.Cosmetics;
using FallGuys.Player.Protocol.Client.Wallet;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;

/// <summary>
/// Base class covering shared functionality for native store implementations.
/// </summary>
public abstract class NativeStoreBase : INativeStore
{
	private Events.EventSystem.Handle _handle;

	private IDisposable _connectedSubscription;

	private DelayedRestorePurchasesInfo _delayedPurchaseRestoreInfo;

	/// <inheritdoc cref="INativeStore.IapTransactionProcessor"/>
	public abstract IStoreTransactionProcessor IapTransactionProcessor { get; }

	/// <inheritdoc cref="INativeStore.SymphonyIapTransactionProcessor"/>
	public abstract BrisaRa.CatapultServices.ISymphonyStoreTransactionProcessor SymphonyIapTransactionProcessor { get; }

	/// <summary>
	/// A restore purchases request is normally made only once per user account login.
	/// A force call can be made, however, to re-request ignoring this value.
	/// This allows restore to be done on next login in the event of failure
	/// </summary>
	public bool ShouldRestorePurchases { get; set; }

	/// <summary>
	/// Checks both the Catapult components and Client side catapult components
	/// Catapult.Network.Gateway.CatapultGatewayConnection.Instance is the source of truth for connection state,
	///  CatapultServices is switched over when Login service responds
	/// but theres potential for us to have a valid CatapultServices while we don't have a valid connection
	///
	/// This function checks that the current connection is valid
	/// </summary>
	private bool HasCatapultConnection => CatapultGatewayConnection.Instance?.CurrentState == CatapultGatewayConnection.State.Connected;

	private Events.EventSystem.Handle? _topBarMenuChangedHandle = null;
	private Events.EventSystem.Handle? _reloadGameEventHandle = null;
	
	public bool IapProductPricesLoaded { get; protected set; } = false;

	public string ISOCurrencyCode { get; set; } = default;
	
	protected Dictionary<string, string> _iapProductPriceDictionary { get; set; }
	protected Dictionary<string, CultureInfo> _currencyCultures { get; set; }

	public string PlatformDisclaimerText { get; set; }

	private class DelayedRestorePurchasesInfo
	{
		public SyncPointType SyncPointType { get; set; }
		public bool Force { get; set; }
	}

	~NativeStoreBase()
	{
		if (_connectedSubscription != null)
		{
			_connectedSubscription.Dispose();
			_connectedSubscription = null;
		}
		// The static event holds a reference to this instance, so it is unhooked along with the
		// connection subscription.
		CatapultServicesManager.OnInstanceCreated -= TrySubscribeToCatapultGatewayConnection;
	}

	/// <inheritdoc cref="INativeStore.Initialize"/>
	public virtual void Initialize()
	{
		_handle = Broadcaster.Instance.Register<InitializeCatapultServicesEvent>(OnInitializeCatapultServices);
		_topBarMenuChangedHandle = Broadcaster.Instance.Register<TopBarMenuChangedEvent>(OnTopBarMenuChangedEvent);
		_reloadGameEventHandle = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEvent);
		
		// Subscribe to Catapult connection changes in order to successfully restore purchases if connecting to different Catapult
		CatapultServicesManager.OnInstanceCreated += TrySubscribeToCatapultGatewayConnection;
		// This also tries immediately, in case the gateway instance already exists before
		// OnInstanceCreated fires.
		TrySubscribeToCatapultGatewayConnection();

		// Cache the culture currency information on initialization
		// e.g _currencyCultures would be populated with keys: "USD", "AUD", etc...
		ProcessCultureCurrenciesAsync();
	}

	void TrySubscribeToCatapultGatewayConnection()
	{
		// The subscription is never replaced here, so repeated calls from instance creation or
		// late retries cannot stack handlers.
		if (_connectedSubscription != null)
		{
			MTLog.Debug.Log(Category.Store, "Already subscribed to CatapultGatewayConnection");
			return;
		}
		
		if (CatapultGatewayConnection.Instance?.StateChangedEvent == null)
		{
			MTLog.Debug.LogWarning(Category.Store, "Couldn't subscribe to CatapultGatewayConnection - instance not ready");
			return;
		}
		
		MTLog.Debug.Log(Category.Store, "Subscribing to CatapultGatewayConnection");

		// Only transitions into Connected reach HandleConnectedToCatapult.
		_connectedSubscription = CatapultGatewayConnection.Instance.StateChangedEvent
			.Where(change => change.NewState == CatapultGatewayConnection.State.Connected)
			.Subscribe(HandleConnectedToCatapult);
	}

	/// <inheritdoc cref="INativeStore.Shutdown"/>
	public virtual void Shutdown()
	{
		Broadcaster.Instance.Deregister(_handle);

		if (_reloadGameEventHandle != null)
		{
			Broadcaster.Instance.Deregister(_reloadGameEventHandle);
			_reloadGameEventHandle = null;
		}
	}

	///<summary>
	///Overridable method for when the CatapultServices is initialised.
	///</summary>
	protected virtual void OnInitializeCatapultServices(InitializeCatapultServicesEvent evt)
	{
		// Processors are registered on each services initialization, because a new services
		// instance starts without them.
		CatapultServices.Instance.StoreService.RegisterProcessor(typeof(IapPaymentDto), IapTransactionProcessor);
		CatapultServices.Instance.SymphonyStoreService.RegisterProcessor(typeof(IapPurchaseDto),
			SymphonyIapTransactionProcessor);
	}

	/// <summary>
	/// Get IAP product price for a particular product.
	/// Price should only be available following PlatformEssentialsProvider.RequestIapProductPricesFromPlatform
	/// </summary>
	/// <param name="iapProductId"></param>
	/// <param name="price"></param>
	/// <returns>True if price is retrieved, else false</returns>
	public bool TryGetIapProductPrice(string iapProductId, out string price)
	{
		if (_iapProductPriceDictionary == null)
		{
			price = string.Empty;
			Debug.LogError($"[{nameof(NativeStoreBase)}] - IAP price Dictionary is null. Prices have not been cached. ProductID requested: {iapProductId}");
			return false;
		}

		if (_iapProductPriceDictionary.TryGetValue(iapProductId, out price))
		{
			return true;
		}

		Debug.Log($"[{nameof(NativeStoreBase)}] - IAP ID not found when requesting price. ProductID requested: {iapProductId}");
		return false;
	}
	
	/// <summary>
	/// Takes all available system cultures and rips the <see cref="ISOCurrencyCode"/>
	/// and <see cref="RegionInfo"/>. We want to create a relationship between <see cref="ISOCurrencyCode"/> and <see cref="RegionInfo"/>
	/// This allows us to request the system <see cref="RegionInfo"/> as a fallback if the <see cref="RegionInfo"/> isn't available
	///
	/// To clarify, each <see cref="CultureInfo"/> has a <see cref="CultureInfo.Name"/> &amp;
	/// a <see cref="RegionInfo"/>, <see cref="RegionInfo"/> also has a <see cref="ISOCurrencyCode"/>
	/// </summary>
	protected async void ProcessCultureCurrenciesAsync()
	{
		_currencyCultures = new Dictionary<string, CultureInfo>();
		var cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
		var cultureCount = cultures.Length;
		
		for (var i = 0; i < cultureCount; i++)
		{
			// Several cultures share one currency, and only the first culture found for each ISO
			// code is kept. Later cultures with the same code are ignored.
			var region = new RegionInfo(cultures[i].Name);
			
			if (!_currencyCultures.ContainsKey(region.ISOCurrencySymbol))
			{
				_currencyCultures.Add(region.ISOCurrencySymbol, cultures[i]);
			}
			
			// Yield so the work is spread out rather than done in one go
			await Task.Yield();
		}
	}

	/// <summary>
	/// Takes a given float and formats to the given <see cref="isoCurrencyCode"/>
	/// as a currency value according to the system's culture.
	/// Useful for formatting the displayed currency to the region of sale on the platform
	/// </summary>
	/// <param name="isoCurrencyCode"><see cref="RegionInfo"/>.ISOCurrencySymbol returned from platforms</param>
	/// <param name="price">Price to format e.g 100.00</param>
	/// <param name="formattedPrice">Formatted price</param>
	/// <returns></returns>
	public bool TryGetFormattedCurrencyPrice(string isoCurrencyCode, float price, out string formattedPrice)
	{
		formattedPrice = null;
		if (_currencyCultures == null || _currencyCultures.Count == 0)
		{
			return false;
		}

		if (_currencyCultures.TryGetValue(isoCurrencyCode, out var culture))
		{
			// Divide by 100 to convert from cents to dollars. 
			// e.g 1 dollar = 100 cents, 
			// We want to display the 1 dollar as '$1.00' not '$100.00'
			formattedPrice = String.Format(culture, "{0:C}", price / 100f);
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// Takes the given values and divides the <see cref="price"/> by the set amount for the given <see cref="decimalPlaces"/>
	/// Useful for formatting the displayed currency to the region of sale on the platform
	/// </summary>
	/// <param name="isoCurrencyCode"><see cref="RegionInfo"/>.ISOCurrencySymbol returned from platforms</param>
	/// <param name="price">Price to format e.g 100.00</param>
	/// <param name="decimalPlaces">Amount of decimal places for set currency</param>
	/// <param name="formattedPrice">Formatted price</param>
	/// <returns></returns>
	public bool TryGetFormattedCurrencyPrice(string isoCurrencyCode, float price, int decimalPlaces, out string formattedPrice)
	{
		// For example, decimalPlaces 2 gives a divisor of 100, so 1999 becomes 19.99.
		// decimalPlaces 0 gives 1, so 500 stays 500.
		var divisor = (int)Mathf.Pow(10, decimalPlaces);
		var adjustedPrice = price / divisor;
		// The plain unformatted number is set before the checks, so callers still get a usable
		// string when this returns false.
		formattedPrice = adjustedPrice.ToString();
		
		if (_currencyCultures == null || _currencyCultures.Count == 0)
		{
			return false;
		}

		if (_currencyCultures.TryGetValue(isoCurrencyCode, out var culture))
		{
			// Divide by divisor to convert from cents to dollars. 
			// e.g 1 dollar = 100 cents, 
			// We want to display the 1 dollar as '$1.00' not '$100.00'
			formattedPrice = String.Format(culture, "{0:C}", adjustedPrice);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Takes cached currency codes (e.g. <see cref="ISOCurrencyCode"/>) and returns the corresponding
	/// <see cref="CultureInfo"/> It is assumed that <see cref="NativeStoreBase"/> implementer sets the <see cref="ISOCurrencyCode"/>
	/// when <see cref="INativeStore.RequestIapProductPricesFromPlatform"/> code is finished 
	/// </summary>
	/// <param name="culture">The corresponding</param>
	/// <returns>True if success, false otherwise</returns>
	public bool TryGetCurrencyCulture(out CultureInfo culture)
	{
		culture = null;
		
		// ISOCurrencyCode is expected to be set by the platform after prices are requested. It is
		// empty or null before then.
		if (_currencyCultures == null || _currencyCultures.Count == 0 || string.IsNullOrEmpty(ISOCurrencyCode))
		{
			return false;
		}

		if (_currencyCultures.TryGetValue(ISOCurrencyCode, out var isoCultureInfo))
		{
			culture = isoCultureInfo;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Restores purchases if a restore is required and a valid connection is available
	/// </summary>
	/// <param name="syncPointType"></param>
	/// <param name="force"></param>
	protected void TryRestorePurchases(SyncPointType syncPointType, bool force = false)
	{
		if (force)
		{
			// Forcing sets the flag rather than bypassing it. If no service can send requests now,
			// the flag stays set for the next non-forced attempt.
			ShouldRestorePurchases = true;
		}

		MTLog.Release.Log(Category.Store, "[NativeStoreBase] TryRestorePurchases => {0}, {1}", syncPointType, ShouldRestorePurchases);

		if (!ShouldRestorePurchases)
		{
			return;
		}

		// Both the gateway state and the services instance are checked, because the services can
		// exist while the gateway is not connected.
		if (HasCatapultConnection && CatapultServices.Instance != null)
		{
			var legacyStore = CatapultServices.Instance.StoreService?.RemoteService;

			if (legacyStore != null && ((Catapult.Network.RemoteServices.IConnectionRemoteService)legacyStore).CanSendRequests)
			{
				this.RestorePurchases().SubscribeWithOnError(error =>
				{
	    			// This queues a retry only if the connection has dropped. An error while still
	    			// connected is only reported, and no restore is queued.
	    			IfWrongCatapultConnection_RestorePurchasesOnNextLogin(syncPointType, force);
					OnRestorePurchasesFailed(error);
				});
				// The flag is cleared as soon as the request is sent, before any result. A retry
				// then depends on the error callback queuing a delayed restore, or on a later
				// forced call.
				ShouldRestorePurchases = false;
			}
		
			if (PlayerTargetSettings.SymStoreEnabled)
			{
				var store = CatapultServices.Instance.SymphonyStoreService?.RemoteService;

				if (store != null && ((Catapult.Network.RemoteServices.IConnectionRemoteService)store).CanSendRequests)
				{
					this.RestoreSymphonyPurchases(syncPointType).SubscribeWithOnError(error =>
					{
		    			IfWrongCatapultConnection_RestorePurchasesOnNextLogin(syncPointType, force);
						OnRestorePurchasesFailed(error);
					});
					// This clears the same flag as the legacy branch, so one call can send both
					// restores and then clear the flag.
					ShouldRestorePurchases = false;
				}
			}
		}
	}

	/// <summary>
	/// If there is no valid connection, sets up a restore of purchases for when the next connection is established
	/// </summary>
	protected void IfWrongCatapultConnection_RestorePurchasesOnNextLogin(SyncPointType syncPointType, bool force = false)
	{
		// Late subscription - in case CatapultServicesManager.Instance is set by now
		TrySubscribeToCatapultGatewayConnection();
			
		// If we weren't able to initialise a subscription, don't expect to get a callback later, so don't set up the delayed call
		if (_connectedSubscription == null)
		{
			return;
		}
		
		if (HasCatapultConnection) 
		{
			// No wrong connection, so don't need to restore later
			return;
		}

		// Only the first pending request is kept. Later sync point and force values are dropped
		// until it runs.
		if (_delayedPurchaseRestoreInfo != null)
		{
			// Already delayed, no need to add again
			return;
		}

		_delayedPurchaseRestoreInfo = new DelayedRestorePurchasesInfo
		{
			SyncPointType = syncPointType,
			Force = force
		};
		MTLog.Debug.Log(Category.Store, "No valid connection, doing restore purchases on next connection");
	}

	/// <summary>
	/// Each platform should override this with the correct behaviour to restore their purchases
	/// </summary>
	public abstract IObservable<Unit> RestorePurchases();

	/// <summary>
	/// <see cref="RestorePurchases"/>
	/// </summary>
	public abstract IObservable<Unit> RestoreSymphonyPurchases(SyncPointType syncPointType);

	/// <summary>
	/// Opens the platform's store overlay
	/// </summary>
	public abstract void OpenOverlayToStore();

	/// <summary>
	/// Opens the overlay to a particular category
	/// If the platform shop doesn't support this, just logs why it wasn't opened. A null category just opens the first category
	/// </summary>
	/// <param name="category">Page to open the overlay to, if it supports it</param>
	public abstract void OpenOverlayToStoreCategory(StoreCategory category);

	/// <summary>
	/// Requests product price for store from respective platform and caches them within Catapult. Should be called before showing Catapult Shop UI
	/// </summary>
	public abstract void RequestIapProductPricesFromPlatform();

	/// <inheritdoc cref="INativeStore.SyncEntitlements"/>
	public abstract IObservable<SyncEntitlementsResult> SyncEntitlements(
		SyncPointType syncPointType, SyncProductDetails productDetails = null);

	protected virtual void OnRestorePurchasesFailed(Exception e)
	{
		// Log the error to give more feedback.
		string warningMessage = string.Empty;
		
		// The null-conditional means a null exception still produces a warning, with an empty
		// message.
		if (!string.IsNullOrEmpty(e?.Message))
		{
			warningMessage = e?.Message;
		}

		Debug.LogWarning($"[{nameof(NativeStoreBase)}] Error restoring purchases: {warningMessage}");
		
		// Report error to server
		FGReporting.SendReportForFailedRequest("RestorePurchases", e);
	}

	/// <summary>
	/// <see cref="INativeStore.RestorePurchases"/>
	/// </summary>
	protected static IObservable<ProcessedDlcsDto> OnProcessedDlcsDtoReceived(
		Result<ProcessedDlcsDto> result)
	{
		// A null result is mapped to a null body, so subscribers still get one value instead of an
		// error.
		if (result == null)
		{
			return Observable.Return<ProcessedDlcsDto>(null);
		}

		// A failed result passes its body through without refreshing inventory or sending
		// analytics.
		if (!result.IsSuccess)
		{
			return Observable.Return(result.Body);
		}

		// Retrieve the currencies from Client
		var currenciesBefore = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

		//Do events if items have been revoked: 
		//Note: Removed or revoked is the same thing and will take the same action for player's inventory
		if (result.Body?.ItemsRemoved?.Count > 0)
		{
			// The loadout is fetched first so selections holding revoked items are replaced. The
			// collection and wallet are fetched next, and analytics run last, once the wallet
			// reflects the change.
			return 
				CatapultServices.Instance.PlayerCosmeticsService.GetLoadout()
				.Do(RefreshCustomisationSelectionsIfChanged)
				.ContinueWith(CatapultServices.Instance.PlayerCosmeticsService.GetCosmeticsCollection())
				.ContinueWith(CatapultServices.Instance.PlayerWalletService.GetWallet())
				.ContinueWith(_ => Observable.Return(result.Body))
				.Do(data => SendAnalyticsForTransaction(currenciesBefore, data));
		}

		//Item(s) Added to inventory
		if (result.Body?.ItemsAdded?.Count > 0)
		{
			return
			CatapultServices.Instance.PlayerCosmeticsService.GetCosmeticsCollection()
				.ContinueWith(CatapultServices.Instance.PlayerWalletService.GetWallet())
				.ContinueWith(_ => Observable.Return(result.Body))
				.Do(data => SendAnalyticsForTransaction(currenciesBefore, data))
				.DoOnCompleted(() =>
				{
					Broadcaster.Instance.Broadcast(new OnDlcItemsProcessedAddedEvent());
				});
		}

		return Observable.Return(result.Body);
	}

	private static void SendAnalyticsForTransaction(
		CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies currenciesBefore, ProcessedDlcsDto processedDlcsDto)
	{
		if (processedDlcsDto == null)
		{
			return;
		}

		// Retrieve the currencies from Client side after the result from server has past
		var currenciesAfter = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

		var diffCurrenciesFromRefund = false;
		// A drop in Kudos counts as a refund, but it is tracked only if ItemsRemoved is non-null.
		if (currenciesAfter.Kudos < currenciesBefore.Kudos)
		{
			diffCurrenciesFromRefund = true;
		}

		// check if the result is from a refund 
		if (processedDlcsDto?.ItemsRemoved != null && (processedDlcsDto.ItemsRemoved.Count > 0 || diffCurrenciesFromRefund))
		{
			StoreRefundEvent.TrackEvent(currenciesBefore, currenciesAfter, processedDlcsDto);
		}

		// Check if the result is from a StoreRestore
		var diffCurrencyFromRestore = false;
		// A rise in Kudos counts as a restore, but it is tracked only if ItemsAdded is non-null.
		if (currenciesAfter.Kudos > currenciesBefore.Kudos)
		{
			diffCurrencyFromRestore = true;
		}

		if (processedDlcsDto?.ItemsAdded != null && (processedDlcsDto.ItemsAdded.Count > 0 || diffCurrencyFromRestore))
		{
			StoreRestorePurchasesEvent.TrackEvent(currenciesBefore, currenciesAfter, processedDlcsDto);
		}
	}

	private static void RefreshCustomisationSelectionsIfChanged(Result<LoadoutDto> result)
	{
		var refreshedSelection = CustomisationSelections.FromLoadoutDto(result.Body, -1);
		// The profile is replaced and broadcast only when the loadout actually differs, which
		// avoids redundant customisation updates.
		if (!refreshedSelection.LoadoutSelectionEquals(GlobalGameStateClient.Instance.PlayerProfile.CustomisationSelections))
		{
			GlobalGameStateClient.Instance.PlayerProfile.CustomisationSelections = refreshedSelection;
			CustomisationSelectionUtils.BroadcastCustomisationSelections(refreshedSelection);
		}
	}

	/// <summary>
	/// Should be implemented in platform code to handle maintenance responses from the platform.
	/// </summary>
	public virtual void OnReceivePlatformMaintenanceResponse(Exception e)
	{
		Debug.LogError($"[{nameof(NativeStoreBase)}] Received Maintenance response from platform. Please implement this function in platform store class.");
	}

	protected bool TryGetPlatformStoreStrings(out CMSStorePlatformStoreStringsSchema platformStoreStrings)
	{
		platformStoreStrings = null;
		
		var currentStore = CatapultServices.Instance?.SymphonyStoreService?.CurrentStore;

		if (currentStore == null)
		{
			Debug.LogWarning($"[{nameof(NativeStoreBase)}] Couldn't get PlatformStoreStrings. CurrentStore is null.");
			return false;
		}

		// A missing key leaves symStore null, and the null check below handles that case.
		CMSLoader.Instance.CMSData.SymphonyStores.TryGetValue(currentStore.Id, out var symStore);
		
		if (symStore == null || symStore.PlatformStoreStrings == null)
		{
			Debug.LogWarning($"[{nameof(NativeStoreBase)}] Couldn't get PlatformStoreStrings. Store or PlatformStoreStrings is null");
			return false;
		}

		platformStoreStrings = symStore.PlatformStoreStrings;
		
		return true;
	}
	
	private void SetDisclaimerText()
	{
		// Text already set, whether by a platform subclass or an earlier call, is kept. Only an
		// empty value triggers a CMS lookup.
		if (PlatformDisclaimerText.IsNullOrEmpty())
		{
			if (TryGetPlatformStoreStrings(out var platformStoreStrings))
			{
				// Get the correct disclaimer text relative to what store we are connected to
				PlatformDisclaimerText = platformStoreStrings.IapDisclaimerText.Text;
			}
			else
			{
				Debug.LogWarning($"[{nameof(NativeStoreBase)}] Couldn't set {nameof(PlatformDisclaimerText)}. Platform may set this elsewhere in its NativeStore or failed to retrieve PlatformStoreStrings.");
			}
		}
	}

	private void HandleConnectedToCatapult(CatapultGatewayConnection.StateChange evt)
	{
		// The subscription already filters for Connected, so this early return only applies if the
		// handler is called directly with another state and no restore is pending.
		if (_delayedPurchaseRestoreInfo == null && evt.NewState != CatapultGatewayConnection.State.Connected)
		{
			return;
		}

		// If the connection happens after initialization we need to create the delayed info manually
		_delayedPurchaseRestoreInfo ??= new DelayedRestorePurchasesInfo
		{
			SyncPointType = SyncPointType.PlatformStoreSyncPoint,
			Force = true
		};
		try
		{
			MTLog.Debug.Log(Category.Store, "Re-connected to catapult, restoring purchases...");
			TryRestorePurchases(_delayedPurchaseRestoreInfo.SyncPointType, _delayedPurchaseRestoreInfo.Force);
		}
		finally
		{
			// The pending info is cleared even if the restore throws. A later failure can queue a
			// new one through IfWrongCatapultConnection_RestorePurchasesOnNextLogin.
			_delayedPurchaseRestoreInfo = null;
		}
	}
	
	protected virtual void OnTopBarMenuChangedEvent(TopBarMenuChangedEvent evt)
	{
		// We take this opportunity once fully in the title menu to request the iap product prices and disclaimer text.
		if (!GlobalGameStateClient.Instance.IsShowingLoadingScreen &&
		    (evt.Screen == MainMenuViews.Lobby || evt.Screen == MainMenuViews.Customiser))
		{
			// The handler deregisters itself, so this runs once per game load. OnReloadGameEvent
			// registers it again.
			Broadcaster.Instance.Deregister(_topBarMenuChangedHandle);
			// Get IAP product prices from platform and cache them within Catapult
			RequestIapProductPricesFromPlatform();
			SetDisclaimerText();
		}
	}

	private void OnReloadGameEvent(ReloadGameEvent evt)
	{
		// Clearing the text lets SetDisclaimerText fetch it again after a reload, possibly for a
		// different store.
		PlatformDisclaimerText = string.Empty;
		_topBarMenuChangedHandle = Broadcaster.Instance.Register<TopBarMenuChangedEvent>(OnTopBarMenuChangedEvent);
	}
	
	/// <inheritdoc cref="INativeStore.ShowPlatformStoreIcon"/>
	public virtual void ShowPlatformStoreIcon(bool show)
	{
		MTLog.Debug.Log(Category.Store, $"ShowPlatformStoreIcon: {show}");
	}
}
