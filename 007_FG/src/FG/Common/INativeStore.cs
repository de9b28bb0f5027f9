using System;
using System.Globalization;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using static FG.Common.PlatformServices;
using UniRx;
#if !(UNITY_PS5 || UNITY_SWITCH)
#endif

namespace FG.Common
{
	public enum StoreCategory
	{
		Kudos,
		DLC
	}

	/// <summary>
	/// Inversion-of-control interface for platform-specific store operations.
	/// </summary>
	public interface INativeStore : IService
	{
		/// <summary>
		/// When true, handles restoring pthe player's platform-specific IAP/Symphony purchases.
		/// This is required during platform-level rights migration (i.e porting / localisation / localization)
		/// on certain platforms (namely Xbox and Switch).
		/// </summary>
		bool ShouldRestorePurchases { get; set; }

		/// <summary>
		/// IAP product prices are loaded from the platform store.
		/// </summary>
		bool IapProductPricesLoaded { get; }

		/// <summary>
		/// Platform currency code used within the game for mapping correct localization of prices.
		/// </summary>
		string ISOCurrencyCode { get; set; }

		/// <summary>
		/// Platform specific store disclaimer text
		/// </summary>
		string PlatformDisclaimerText { get; set; }
		
		void Initialize();
		/// <summary>
		/// Requires active Input Provider, opening the platform store is disabled when service is unavailable.
		/// </summary>
		void OpenOverlayToStore();
		/// <summary>
		/// Requires active Input Provider, opening the platform store is disabled when service is unavailable.
		/// </summary>
		void OpenOverlayToStoreCategory(StoreCategory category);
		IObservable<Unit> RestorePurchases();
		IObservable<Unit> RestoreSymphonyPurchases(SyncPointType syncPointType);
		void RequestIapProductPricesFromPlatform();
		bool TryGetIapProductPrice(string iapProductId, out string price);
		bool TryGetFormattedCurrencyPrice(string isoCurrencyCode, float price, out string formattedPrice);
		bool TryGetCurrencyCulture(out CultureInfo culture);

		IObservable<SyncEntitlementsResult> SyncEntitlements(SyncPointType syncPointType, SyncProductDetails productDetails);
		
		void OnReceivePlatformMaintenanceResponse(Exception e);
		
		void ShowPlatformStoreIcon(bool show);
	}
}
