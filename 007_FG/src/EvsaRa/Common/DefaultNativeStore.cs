/*
 * Implements the native store interface without contacting any platform: each call writes a debug
 * log and returns at once. Initialize marks product prices as loaded and warns that this store is
 * meant for development. Restore calls emit a single Unit, entitlement sync emits one empty
 * result, and every price or culture lookup returns false, so callers must handle the failure
 * branch.
 */
using FallGuys.Gateway.Protocol.Client.Entitlements;
using MIVAREX.Utility;
using System;
using System.Globalization;
using UniRx;
using FG.Common;

namespace EvsaRa.Common {
    public class DefaultNativeStore : INativeStore {

        /// <summary>
        /// Defaults to an empty string rather than null; nothing in this class assigns it
        /// afterwards.
        /// </summary>
        public string ISOCurrencyCode { get; set; } = "";

        public bool ShouldRestorePurchases { get; set; }

        public bool IapProductPricesLoaded { get; protected set; }

        public string PlatformDisclaimerText { get; set; }

        public void Initialize() {
            // Callers waiting for loaded prices can go ahead, although no price is ever fetched
            // and TryGetIapProductPrice still fails.
            IapProductPricesLoaded = true;
            MIVAREX.Utility.GDbg.DebugLogWarning("[DefaultNativeStore].Initialize() Using DefaultNativeStore. This should only be used during development.");
        }

        public void Shutdown() {
        }

        public void OpenOverlayToStore() {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].OpenOverlayToStore()");
        }

        public void OpenOverlayToStoreCategory( StoreCategory category ) {
            MIVAREX.Utility.GDbg.DebugLog($"[DefaultNativeStore].OpenOverlayToStoreCategory({category})");
        }

        public void OpenOverlayToStoreProduct( string productLabel ) {
            MIVAREX.Utility.GDbg.DebugLog($"[DefaultNativeStore].OpenOverlayToStoreProduct({productLabel})");
        }

        public IObservable<Unit> RestorePurchases() {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].RestorePurchases()");
            // Emits one Unit and completes, so subscribers continue as if the restore succeeded.
            return Observable.ReturnUnit();
        }

        public IObservable<Unit> RestoreSymphonyPurchases( SyncPointType syncPointType ) {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].RestoreSymphonyPurchases()");
            return Observable.ReturnUnit();
        }

        public void RequestIapProductPricesFromPlatform() {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].RequestIapProductPrices()");
        }

        public bool TryGetIapProductPrice( string iapProductId, out string price ) {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].TryGetIapProductPrice()");
            // The out value is empty rather than null, so a caller that ignores the false result
            // still gets a usable string.
            price = string.Empty;
            return false;
        }

        public bool TryGetFormattedCurrencyPrice( string isoCurrencyCode, float price, out string formattedPrice ) {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].TryGetFormattedCurrencyPrice()");
            formattedPrice = string.Empty;
            return false;
        }

        public bool TryGetCurrencyCulture( out CultureInfo culture ) {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].TryGetCurrencyCulture()");
            // Unlike the price lookups, this out value is null, so callers must check the result
            // before using the culture.
            culture = null;
            return false;
        }

        public IObservable<SyncEntitlementsResult> SyncEntitlements( SyncPointType syncPointType, SyncProductDetails productDetails = null ) {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].SyncEntitlements()");
            // The sync point and product details are ignored, and the result is
            // default-constructed.
            return Observable.Return( new SyncEntitlementsResult() );
        }

        public void OnReceivePlatformMaintenanceResponse( Exception e ) {
            MIVAREX.Utility.GDbg.DebugLog("[DefaultNativeStore].OnReceivePlatformMaintenanceResponse");
        }

        public void ShowPlatformStoreIcon( bool show ) {
            MIVAREX.Utility.GDbg.DebugLog($"[DefaultNativeStore].ShowPlatformStoreIcon: {show}");
        }
    }
}
