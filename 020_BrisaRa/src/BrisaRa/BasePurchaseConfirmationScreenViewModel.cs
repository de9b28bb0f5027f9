/*
 * Base view model for purchase confirmation screens: it looks up the current store's button
 * strings and the hold-to-purchase duration from CMS data.
 */
using BrisaRa.CatapultServices;
using FG.Common.CMS;
using JetBrains.Annotations;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    public abstract class BasePurchaseConfirmationScreenViewModel : BrisaRa.UI.Core.ScreenViewModel
    {
        public virtual string HoldPurchaseButtonText => _purchaseButtonStrings?.HoldPurchaseButtonText;

        public float HoldButtonDuration { get; private set; } = 3.0f;

        protected CMSStorePlatformStoreStringsSchema _purchaseButtonStrings = null;

        protected void SetupPurchaseButtonData()
        {
            // If there is no current store, or its id has no CMS entry, _purchaseButtonStrings
            // keeps its earlier value, and HoldPurchaseButtonText stays null until an entry is
            // found.
            string storeId = CatapultServices.CatapultServices.Instance?.SymphonyStoreService?.CurrentStore?.Id;
            CMSStoreSymphonyStoresSchema schema = null;
            if (!string.IsNullOrEmpty(storeId) && CMSLoader.Instance.CMSData.SymphonyStores.TryGetValue(storeId, out schema))
            {
                _purchaseButtonStrings = schema.PlatformStoreStrings;
            }

            CMSSettingsStoreSchema settings = null;
            // Without a "singleton" settings entry, HoldButtonDuration keeps its default of 3.0 or
            // the last value read.
            if (CMSLoader.Instance.CMSData.SettingsStore.TryGetValue("singleton", out settings))
            {
                HoldButtonDuration = settings.PurchaseHoldDuration;
            }
        }
    }
}
