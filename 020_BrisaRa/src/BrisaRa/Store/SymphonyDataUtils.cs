/*
 * Builds the store's display data from the current store DTO that the Catapult store service
 * holds, filtering and labelling it with CMS lookups and the season pass state. Data flows
 * downward: GetStorefronts wraps storefront DTOs, GetStoreSections wraps a storefront's sections,
 * and GetStoreBundles turns a section's bundle DTOs into bundle data through CreateBundleData, the
 * item converters and FindBundleItemDefinitionForContentType. Several steps change the shared DTO
 * lists in place by removing sections or bundles or marking items owned. Those changes stay
 * visible to later calls. GetStoreBundles also depends on the section's slot list staying
 * index-aligned with its bundle list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;
using StringComparison = System.StringComparison;

namespace BrisaRa.Store
{
    /// <summary>
    /// Static class that contains all of the data related utils for the Symphony Store
    /// </summary>
    public static class SymphonyDataUtils
    {
        /// <summary>
        /// Height used for a section that has no CMS entry.
        /// </summary>
        private const int _defaultSectionHeight = 2;
        public const PlatformType EntitlementSyncPlatform = default(PlatformType);

        /// <summary>
        /// Gets Store Fronts
        /// </summary>
        public static List<SymphonyStorefrontData> GetStorefronts(bool removeInvalidBundles, bool ignoreAvailabilityWindow = false)
        {
            // Stays empty when there is no current store, so callers always get a list and never
            // null.
            List<SymphonyStorefrontData> returnStorefronts = new List<SymphonyStorefrontData>();

            // The type pattern also fails when the service or its CurrentStore is null, which
            // skips the whole loop.
            if(CatapultServices.CatapultServices.Instance.SymphonyStoreService?.CurrentStore is SymphonyStoreDto currentStoreDto)
            {
                foreach(SymphonyStorefrontDto storefront in currentStoreDto.Storefronts)
                {
                    // A storefront with a null section list is logged and skipped, so later steps
                    // can use Sections without a null check.
                    if(storefront.Sections == null) {
                        Debug.LogError("SymphonyStore - Storefront " + storefront.Id + " has no sections. Please check the CMS");
                        continue;
                    }

                    // Runs only when a season exists but its pass is disabled. The pass's own
                    // storefront is dropped entirely. In any other storefront the pass section is
                    // removed from the DTO list itself. That removal persists, so
                    // GetStoreSections, which reads the same list, never sees it.
                    if(!Singleton<SeasonPass>.Instance.IsCurrentSeasonPassEnabled && Singleton<SeasonPass>.Instance.CurrentSeason != null) {

                        if(storefront.Id == Singleton<SeasonPass>.Instance.CurrentSeason.SeasonPass.StoreFront.Id) {
                            Debug.Log("SymphonyStore - Storefront " + storefront.Id + " removed because season pass is not active");
                            continue;
                        }

                        SymphonyStoreSectionDto seasonPassSection = storefront.Sections.Find(s => s.Id == Singleton<SeasonPass>.Instance.CurrentSeason.SeasonPass.StoreSection.Id);
                        if(seasonPassSection != null) {
                            Debug.Log("SymphonyStore - Section " + seasonPassSection.Id + " in Storefront " + storefront.Id + " removed because season pass is not active");

                            storefront.Sections.Remove(seasonPassSection);
                        }
                    }

                    // Placeholder labels used when the CMS has no entry for this storefront id.
                    string storefrontTitle = "Default - " + storefront.Id;
                    string quickAccessButton = "Default - " + storefront.Id;
                    string storefrontIconId = string.Empty;
                    if(CMSLoader.Instance.CMSData.SymphonyStorefronts.TryGetValue(storefront.Id, out var storefrontCMS)){

                        // A CMS entry can hide a storefront from the main store before any data is
                        // built for it.
                        if(!storefrontCMS.ShowMainStore) {
                            GDbg.DebugLog("[SymphonyDataUtils] - Storefront " + storefront.Id + " removed from main store, ShowMainStore is disabled");
                            continue;
                        }

                        storefrontTitle = storefrontCMS.Name.Text;
                        quickAccessButton = storefrontCMS.QuickAccessName.Text;
                        storefrontIconId = storefrontCMS.QuickAccessIconId;
                    }

                    // Full opacity is used unless the CMS store entry for the current store id
                    // supplies a value.
                    float unfocusedOpacity = 1;
                    if(CMSLoader.Instance.CMSData.SymphonyStores.TryGetValue(currentStoreDto.Id, out var storeCMS)) {
                        unfocusedOpacity = storeCMS.UnfocusedStorefrontOpacity;
                    }

                    // Server time, not device time, decides availability. It is read again for
                    // each storefront.
                    DateTime now = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTime();
                    // Both bounds are strict, so a storefront whose start equals the current time
                    // is excluded. For example, start 10:00 and now 10:00 fails, while now 10:01
                    // with end 12:00 passes. The ignoreAvailabilityWindow flag bypasses the check
                    // entirely.
                    if(ignoreAvailabilityWindow || (storefront.TargetingResult.AvailabilityWindow.StartsAt.Value < now && storefront.TargetingResult.AvailabilityWindow.EndsAt.Value > now)) {
                        SymphonyStorefrontData data = new SymphonyStorefrontData(removeInvalidBundles, storefront, storefrontTitle, quickAccessButton, currentStoreDto.Id, unfocusedOpacity, storefrontIconId);
                        // A storefront whose built data fails IsDataValid is only logged and not
                        // returned.
                        if(data.IsDataValid()) {
                            returnStorefronts.Add(data);
                        }
                        else {
                            GDbg.DebugLog("[SymphonyDataUtils] - Storefront " + storefront.Id + " removed from main store for having no sections");
                        }
                    }
                }
            }

            return returnStorefronts;
        }

        /// <summary>
        /// Gets store sections of a given storefront
        /// </summary>
        public static List<SymphonyStoreSectionData> GetStoreSections(SymphonyStorefrontData storefront, bool removeInvalidBundles)
        {
            List<SymphonyStoreSectionData> returnSections = new List<SymphonyStoreSectionData>();

            // This is the same list GetStorefronts may already have trimmed of the season pass
            // section.
            List<SymphonyStoreSectionDto> sectionCache = storefront.StorefrontDto.Sections;

            if(sectionCache != null && sectionCache.Count > 0) {
                foreach(SymphonyStoreSectionDto section in sectionCache) {
                    // Sections with a null bundle list are skipped, so the slot matching below can
                    // enumerate Bundles without a null check.
                    if (section.Bundles == null) {
                        GDbg.DebugLogError("Symphony Store - Store Section " + section.Id + " has no bundles.");
                        continue;
                    }
                    string sectionTitle = "Default - " + section.Id;
                    int sectionHeight = _defaultSectionHeight;
                    // Without a CMS entry the slot mapping stays empty.
                    List<SymphonyStoreBundleSlot> bundlesMapping = new List<SymphonyStoreBundleSlot>(1);
                    int orderPreference = 0;
                    bool enableRefreshTimer = false;

                    if(CMSLoader.Instance.CMSData.SymphonyStoreSections.TryGetValue(section.Id, out var sectionCMS)) {
                        sectionTitle = sectionCMS.Name;
                        sectionHeight = sectionCMS.SectionHeight;
                        orderPreference = sectionCMS.OrderPreference;
                        // The refresh timer needs both the CMS flag and a NextRefreshAt value from
                        // the server.
                        enableRefreshTimer = sectionCMS.ShowRefreshTimer && section.NextRefreshAt.HasValue;

                        // Keeps only the CMS slots whose BundleSlotId matches some DTO bundle's
                        // slot id, ignoring case. The result follows CMS slot order, not DTO
                        // order. For example, CMS slots A, B, C with DTO bundle slot ids "b" and
                        // "a" give the mapping A, B.
                        bundlesMapping = sectionCMS
                            .BundleSlots.ToList()
                            .Where(slot =>
                                section.Bundles.Any(s =>
                                    String.Compare(slot.BundleSlotId, s.BundleSlotId, StringComparison.OrdinalIgnoreCase) == 0
                                )
                            )
                            .ToList();
                    }

                    SymphonyStoreSectionData sectionData = new SymphonyStoreSectionData(removeInvalidBundles, section, sectionTitle, sectionHeight, bundlesMapping, storefront.StoreId, storefront.StorefrontDto.Id, orderPreference, enableRefreshTimer, storefront.UnfocusedOpacity);

                    // The section is dropped when the constructed data ends up with no bundles.
                    if (sectionData.Bundles == null || sectionData.Bundles.Count == 0) {
                        GDbg.DebugLogError("Symphony Store - Store Section " + section.Id + " has no valid bundle data. Ignoring section.");
                    }
                    else {
                        returnSections.Add(sectionData);
                    }
                }
            }

            return returnSections;
        }

        /// <summary>
        /// Returns bundle data in the section's DTO order. When removeInvalidBundles is set, it
        /// also deletes invalid bundles and their slots from the section itself.
        /// </summary>
        public static List<SymphonyStoreBundleData> GetStoreBundles(SymphonyStoreSectionData section, bool removeInvalidBundles)
        {
            List<SymphonyStoreBundleData> returnBundles = new List<SymphonyStoreBundleData>();

            if(section.StoreSectionDto.Bundles != null) {
                List<SymphonyStoreBundleDto> sectionBundles = section.StoreSectionDto.Bundles;
                // Iterating backwards means RemoveAt(i) and Remove never shift an index not yet
                // visited. Insert(0) then restores forward order. For example, bundles [x, y, z]
                // with y invalid are visited as z, y (removed), x, and the result is [x, z].
                for(int i = sectionBundles.Count - 1; i >= 0; i--) {
                    SymphonyStoreBundleDto currentBundle = sectionBundles[i];
                    bool found = CMSLoader.Instance.CMSData.SymphonyStoreBundles.TryGetValue(currentBundle.BundleId, out CMSStoreSymphonyBundlesSchema cmsBundleData);

                    // A bundle missing from the CMS is skipped but stays in the DTO list, so its
                    // slot index is kept.
                    if(!found) {
                        GDbg.DebugLogError("SymphonyStore - Failed to find store bundle with id '" + currentBundle.BundleId + "' in the CMS, for section '" + section.StoreSectionDto.Id + "'");
                        continue;
                    }

                    // Slots is read at the same index as the DTO bundle, so the two lists must
                    // line up and Slots must be at least as long as Bundles.
                    SymphonyStoreBundleSlotLayout layout = section.Slots[i].Layout;

                    // The next refresh time is passed only when the section shows its timer.
                    // Otherwise the bundle gets null.
                    DateTime? refreshTimerDateTime = section.ShowRefreshTimer ? section.StoreSectionDto.NextRefreshAt : null;
                    SymphonyStoreBundleData currentBundleData = CreateBundleData(currentBundle, cmsBundleData, section.StoreId, section.StorefrontId, section.StoreSectionDto.Id, refreshTimerDateTime, section.ShowRefreshTimer, layout);

                    // Removing from both lists keeps them aligned, and the removal persists for
                    // any later call on this section.
                    if(removeInvalidBundles &&currentBundleData.IsBundleItemDataInvalid()) {
                        section.StoreSectionDto.Bundles.Remove(currentBundle);
                        section.Slots.RemoveAt(i);
                        continue;
                    }

                    returnBundles.Insert(0, currentBundleData);
                }

                // All bundles may have been skipped or removed, which leaves an empty result.
                if(returnBundles.Count == 0) {
                    GDbg.DebugLogError("SymphonyStore - Store Section " + section.StoreSectionDto.Id + " has no bundles. Some bundles may have been invalid.");
                }
            }
            else {
                GDbg.DebugLogError("SymphonyStore - Store Section " + section.StoreSectionDto.Id + " has no bundles. Please check the CMS.");
            }

            return returnBundles;
        }

        /// <summary>
        /// Combines converted cosmetic and extra items with CMS and section context into one bundle
        /// data object.
        /// </summary>
        private static SymphonyStoreBundleData CreateBundleData(SymphonyStoreBundleDto currentBundle, CMSStoreSymphonyBundlesSchema currentBundleCMS, string storeId, string storefrontId, string storeSectionId, DateTime? nextRefreshTime, bool showRefreshTimer, SymphonyStoreBundleSlotLayout slotLayout)
        {
            // Get the first item's type, as the backup bundle image
            string bundlePreviewItemType = SymphonyDtoUtils.GetFirstContentTypeFromBundle(currentBundle);

            // Convert the items
            List<SymphonyStoreBundleData.BundleItem> previewItems = GetConvertedCosmeticBundleItems(currentBundle);
            // The out value is true when any converted extra item is a currency item. That value
            // is what the constructor receives in this position.
            bool allStockPurchased = false;
            List<SymphonyStoreBundleData.BundleItem> extraItems = GetConvertedExtraBundleItems(currentBundle, currentBundleCMS, out allStockPurchased);

            // Create the bundle data
            SymphonyStoreBundleData returnBundle = new SymphonyStoreBundleData(
                currentBundle,
                previewItems,
                extraItems,
                bundlePreviewItemType,
                currentBundleCMS,
                storeId,
                storefrontId,
                storeSectionId,
                allStockPurchased,
                nextRefreshTime,
                showRefreshTimer,
                slotLayout
            );

            return returnBundle;
        }

        /// <summary>
        /// Only default, costume set and discount bundles contribute cosmetics. A null Cosmetics
        /// list or any other bundle type yields an empty list.
        /// </summary>
        private static List<SymphonyStoreBundleData.BundleItem> GetConvertedCosmeticBundleItems(SymphonyStoreBundleDto currentBundle)
        {
            List<SymphonyStoreBundleData.BundleItem> cosmetics = new List<SymphonyStoreBundleData.BundleItem>();

            // Default is evaluated only after every typed case fails to match, so its position
            // before the season pass case does not change the outcome.
            switch(currentBundle) {
                case DefaultBundleDto symphonyStoreBundleDto:
                    return symphonyStoreBundleDto.Cosmetics == null
                        ? cosmetics
                        : ConvertItemDefinitions(symphonyStoreBundleDto.Cosmetics);
                case CostumeSetBundleDto costumeSetBundleDto:
                    return costumeSetBundleDto.Cosmetics == null
                        ? cosmetics
                        : ConvertItemDefinitions(costumeSetBundleDto.Cosmetics);
                case DiscountBundleDto discountBundleDto:
                    return discountBundleDto.Cosmetics == null
                        ? cosmetics
                        : ConvertItemDefinitions(discountBundleDto.Cosmetics);
                default:
                    return cosmetics;
                case SeasonPassBundleDto seasonPassBundleDto:
                    return cosmetics;
            }
        }

        /// <summary>
        /// Season pass bundles, costume set bundles and other types get no extra items, and for
        /// them containsCurrency stays false.
        /// </summary>
        private static List<SymphonyStoreBundleData.BundleItem> GetConvertedExtraBundleItems(SymphonyStoreBundleDto currentBundle, CMSStoreSymphonyBundlesSchema bundleCMS, out bool containsCurrency)
        {
            containsCurrency = false;

            // A bundle counts as sold out when the server reports no stock, Stock is exactly 0 and
            // the CMS marks the bundle as stock-limited. For example, HasStock false, Stock 0 and
            // CMS HasStock true gives true. A null Stock gives false.
            bool allStockPurchased = !currentBundle.HasStock && currentBundle.Stock.HasValue && currentBundle.Stock.Value == 0 && bundleCMS.HasStock;

            List<SymphonyStoreBundleData.BundleItem> extraItems = new List<SymphonyStoreBundleData.BundleItem>();

            switch(currentBundle) {
                case DefaultBundleDto symphonyStoreBundleDto:
                    return symphonyStoreBundleDto.Extra == null
                        ? extraItems
                        : ConvertItemDefinitions(symphonyStoreBundleDto.Extra, allStockPurchased,
                            out containsCurrency);

                case DiscountBundleDto discountBundleDto:
                    return discountBundleDto.Extra == null
                        ? extraItems
                        : ConvertItemDefinitions(discountBundleDto.Extra, allStockPurchased,
                            out containsCurrency);
                case SeasonPassBundleDto seasonPassBundleDto:
                    return extraItems;
                default:
                    return extraItems;
            }
        }

        /// <summary>
        /// Converts a list of SymphonyStoreBundleItemDto to a BundleItem
        /// </summary>
        /// <param name="source">The source list that will be converted</param>
        /// <returns>The converted list</returns>
        private static List<SymphonyStoreBundleData.BundleItem> ConvertItemDefinitions(
            IEnumerable<SymphonyStoreBundleItemDto> source)
        {
            // Items whose content cannot be resolved to a game definition are dropped. The error
            // is not logged during automated tests.
            List<SymphonyStoreBundleData.BundleItem> cosmetics = new List<SymphonyStoreBundleData.BundleItem>();

            foreach(SymphonyStoreBundleItemDto dto in source) {
                //Find the item definition that exists in the game
                var itemDef = FindBundleItemDefinitionForContentType(dto.ContentType, dto.ContentId);
                if(itemDef != null) {
                    cosmetics.Add(new SymphonyStoreBundleData.BundleItem(itemDef, dto));
                }
                else if(!AutomatedTestUtils.IsAutomatedTest) {
                    GDbg.DebugLogError(
                        $"[SymphonyDataUtils] Unable to find content asset in game. Possible fix: Check CMS rewards group to see if ID exists. Type: {dto.ContentType} ID: {dto.ContentId}");
                }
            }

            return cosmetics;
        }

        /// <summary>
        /// Converts a list of SymphonyStoreBundleItemDto to a BundleItem
        /// </summary>
        /// <param name="source">The source list that will be converted</param>
        /// <returns>The converted list</returns>
        private static List<SymphonyStoreBundleData.BundleItem> ConvertItemDefinitions(
            IEnumerable<SymphonyStoreBundleItemDto> source
            , bool allStockPurchased
            , out bool containsCurrency
        ) {
            // Starts false so that an empty source reports no currency.
            containsCurrency = false;

            List<SymphonyStoreBundleData.BundleItem> cosmetics = new List<SymphonyStoreBundleData.BundleItem>();

            foreach (SymphonyStoreBundleItemDto dto in source)
            {
                // "is not true" treats both null and false as not owned.
                bool playerNotOwnsExtraItem = dto.DoesPlayerOwnItem is not true;

                // When the bundle is sold out, every extra item not already owned is marked owned
                // on the DTO itself. The change persists beyond this call.
                if (allStockPurchased && playerNotOwnsExtraItem)
                {
                    dto.DoesPlayerOwnItem = true;
                }

                //Find the item definition that exists in the game
                var itemDef = FindBundleItemDefinitionForContentType(dto.ContentType, dto.ContentId);
                if (itemDef != null)
                {
                    cosmetics.Add(new SymphonyStoreBundleData.BundleItem(itemDef, dto));
                    // Once any resolved item is a currency, the flag stays true for the rest of
                    // the loop.
                    containsCurrency = containsCurrency || itemDef.ItemType == ItemType.Currency;
                }
                else
                {
                    // Unlike the cosmetic overload, this logs even during automated tests.
                    GDbg.DebugLogError(
                        $"[SymphonyDataUtils] Unable to find content asset in game. Possible fix: Check CMS rewards group to see if ID exists. Type: {dto.ContentType} ID: {dto.ContentId}");
                }
            }

            return cosmetics;
        }

        private static IItemDefinition FindBundleItemDefinitionForContentType(string contentType, string contentID)
        {
            // Currency content is looked up by type and id in the CMS asset database. All other
            // content ids are resolved as CMS rewards through the global RewardsSO, taking the
            // first item definition.
            switch (contentType)
            {
                case "currencies":
                    return CMSDatabaseSO.GetAssetWithId(contentType, contentID, false);
                default:
                    return RewardDtoUtils.GetFirstItemDefinitionFromCmsReward(contentID, Singleton<GlobalGameStateClient>.Instance.RewardsSO);
            }
        }
    }
}
