/*
 * Holds one store section's settings and bundle list; the constructor assigns every field except
 * TotalStoreSectionCount, which stays 0 for callers to set, before building Bundles.
 */
using System.Collections.Generic;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common.CMS;

namespace BrisaRa.Store
{
    public class SymphonyStoreSectionData
    {
        /// <summary>
        /// Section DTO whose bundle list and next refresh time are read by the section view.
        /// </summary>
        public SymphonyStoreSectionDto StoreSectionDto;

        public string Subtitle;
        public int Height;

        /// <summary>
        /// Indexed in step with the DTO's bundle list when the bundles are read, so it needs at
        /// least as many entries.
        /// </summary>
        public List<SymphonyStoreBundleSlot> Slots;

        public List<SymphonyStoreBundleData> Bundles;

        public string StoreId;
        public string StorefrontId;

        public int OrderPreference;
        public bool ShowRefreshTimer;
        public float UnfocusedOpacity;

        public int TotalStoreSectionCount;

        public SymphonyStoreSectionData(bool removeInvalidBundles, SymphonyStoreSectionDto storeSectionDto, string subtitle, int height, List<SymphonyStoreBundleSlot> slots, string storeId, string storefrontId, int orderPreference, bool showRefreshTimer, float unfocusedOpacity)
        {
            StoreSectionDto = storeSectionDto;
            Subtitle = subtitle;
            Height = height;
            Slots = slots;
            StoreId = storeId;
            StorefrontId = storefrontId;
            OrderPreference = orderPreference;
            ShowRefreshTimer = showRefreshTimer;
            UnfocusedOpacity = unfocusedOpacity;

            // Runs last because GetStoreBundles is passed this object and must see the fields set
            // above; removeInvalidBundles is passed through to it.
            Bundles = SymphonyDataUtils.GetStoreBundles(this, removeInvalidBundles);
        }
    }
}
