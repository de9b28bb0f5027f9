/*
 * Static helpers over the store DTO tree: they find stores, storefronts, sections and bundles by
 * id, and read options, items, costs, content ids and purchase options from bundle DTOs. The
 * public lookups by id read the store list from the service singleton on each call. They then walk
 * store, storefront, section and bundles through private linear-scan overloads, returning null as
 * soon as a level is missing. The bundle helpers branch on the bundle's runtime type with pattern
 * matching. Two CMS-backed helpers resolve currency display text and decide whether an id names a
 * season pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class SymphonyDtoUtils {
    /// <summary>
    /// Linear scan using case-sensitive string equality on Id; the first match wins when ids
    /// repeat, and null means no match. The public callers check that Stores is non-null and
    /// non-empty before calling.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto GetStore(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoresDto symphonyStoresDto, string storeId) {
        foreach(var store in symphonyStoresDto.Stores) {
            if(store.Id == storeId) return store;
        }
        return null;
    }

    /// <summary>
    /// Unlike the other private scans, this one accepts a null store and returns null for it, so it
    /// can be chained directly after GetStore.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto GetStorefront(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto symphonyStoreDto, string storefrontId) {
        if(symphonyStoreDto == null) return null;
        foreach(var storefront in symphonyStoreDto.Storefronts) {
            if(storefront.Id == storefrontId) return storefront;
        }
        return null;
    }

    /// <summary>
    /// The storefront must be non-null; both public callers check for null before calling.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto GetStoreSection(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto symphonyStorefrontDto, string storefrontSectionId) {
        foreach(var section in symphonyStorefrontDto.Sections) {
            if(section.Id == storefrontSectionId) return section;
        }
        return null;
    }

    /// <summary>
    /// An out-of-range index falls back to the first option instead of returning null. For example,
    /// with 3 options, index 5 or -1 gives options[0]. The result is null only when the bundle or
    /// its Options is null, or Options is empty.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto GetBundleOption(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto, int optionIndex) {
        var options = bundleDto?.Options;
        if(options == null)
            return null;
        if(optionIndex >= 0 && optionIndex < options.Count)
            return options[optionIndex];
        else {
            return options.FirstOrDefault();
        }
    }

    /// <summary>
    /// The null-conditionals return null for a null bundle, null Options or an empty option list.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto GetFirstBundleOption(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto) {
        return bundleDto?.Options?.FirstOrDefault();
    }

    /// <summary>
    /// This has no null guards. The bundle and its Options must be non-null, and at least one
    /// option must exist, or reading Items throws. An option with no items gives the default item.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto GetFirstItemFromFirstBundleOption(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto) {
        return bundleDto.Options.FirstOrDefault().Items.FirstOrDefault();
    }

    public static IReadOnlyCollection<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> GetItemsFromFirstBundleOption(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto) {
        return bundleDto.Options.FirstOrDefault().Items;
    }

    /// <summary>
    /// The same out-of-range fallback as GetBundleOption applies, so a bad index yields the first
    /// option's items. If there are no options, the null option throws on Items.
    /// </summary>
    public static IReadOnlyCollection<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> GetItemsFromBundleOption(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto, int optionIndex) {
        return GetBundleOption(bundleDto, optionIndex).Items;
    }

    /// <summary>
    /// The option index falls back as in GetBundleOption. An out-of-range rewardIndex falls back to
    /// the first item of the first option, not of the selected option. Example: optionIndex 1 with
    /// 3 items and rewardIndex 4 returns option 0's first item.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto GetRewardFromBundleOption(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto, int optionIndex, int rewardIndex) {
        var option = GetBundleOption(bundleDto, optionIndex);
        if(rewardIndex >= 0 && rewardIndex < option.Items.Count) {
            return option.Items.ElementAt(rewardIndex);
        } else {
            return GetFirstItemFromFirstBundleOption(bundleDto);
        }
    }

    /// <summary>
    /// This returns null when the index is out of range or that option's purchase is not an item
    /// purchase.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto GetItemPaymentLineFromBundle(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto, int bundleIndex) {
        var itemPaymentLine = GetItemPurchaseOptionFromBundleIndex(bundleDto, bundleIndex);
        return itemPaymentLine != null ? itemPaymentLine.Item : null;
    }

    /// <summary>
    /// Unlike GetBundleOption, an out-of-range index returns null rather than the first option. The
    /// `as` cast also gives null for other purchase types. The bundle and its Options must be
    /// non-null.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto GetItemPurchaseOptionFromBundleIndex(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto, int bundleIndex) {
        if(bundleIndex >= 0 && bundleIndex < bundleDto.Options.Count) {
            return bundleDto.Options[bundleIndex].PurchaseOption as FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto;
        } else {
            return null;
        }
    }

    /// <summary>
    /// For default and discount bundles, the first cosmetic's content type is preferred, then the
    /// first extra's. Season pass bundles, other types and a null bundle all give an empty string,
    /// because a type pattern never matches null.
    /// </summary>
    public static string GetFirstContentTypeFromBundle(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto bundle) {
        switch(bundle) {
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto defaultBundle:
                if(defaultBundle.Cosmetics != null &&
                    defaultBundle.Cosmetics.Any())
                    return defaultBundle.Cosmetics.ElementAt(0).ContentType;
                if(defaultBundle.Extra != null &&
                    defaultBundle.Extra.Any())
                    return defaultBundle.Extra.ElementAt(0).ContentType;
                return String.Empty;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto discountBundle:
                if(discountBundle.Cosmetics != null &&
                    discountBundle.Cosmetics.Any())
                    return discountBundle.Cosmetics.ElementAt(0).ContentType;
                if(discountBundle.Extra != null &&
                    discountBundle.Extra.Any())
                    return discountBundle.Extra.ElementAt(0).ContentType;
                return String.Empty;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto seasonPassBundle:
                return String.Empty;
            default:
                return String.Empty;
        }
    }

    /// <summary>
    /// This follows the same order and fallbacks as GetFirstContentTypeFromBundle but returns
    /// ContentId.
    /// </summary>
    public static string GetFirstContentIdFromBundle(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto bundle) {
        switch(bundle) {
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto defaultBundle:
                if(defaultBundle.Cosmetics != null &&
                    defaultBundle.Cosmetics.Any())
                    return defaultBundle.Cosmetics.ElementAt(0).ContentId;
                if(defaultBundle.Extra != null &&
                    defaultBundle.Extra.Any())
                    return defaultBundle.Extra.ElementAt(0).ContentId;
                return String.Empty;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto discountBundle:
                if(discountBundle.Cosmetics != null &&
                    discountBundle.Cosmetics.Any())
                    return discountBundle.Cosmetics.ElementAt(0).ContentId;
                if(discountBundle.Extra != null &&
                    discountBundle.Extra.Any())
                    return discountBundle.Extra.ElementAt(0).ContentId;
                return String.Empty;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto seasonPassBundle:
                return String.Empty;
            default:
                return String.Empty;
        }
    }

    /// <summary>
    /// The option is chosen with the same out-of-range fallback as GetBundleOption. A missing Cost
    /// on its first item gives 0, while -1 means there was no option at all, so the two values mean
    /// different things.
    /// </summary>
    public static int GetBundleOptionCost(FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto bundleDto, int optionIndex) {
        var bundleOption = GetBundleOption(bundleDto, optionIndex);
        if(bundleOption != null)
            return bundleOption.Items.ElementAtOrDefault(0).Cost.GetValueOrDefault();
        return -1;
    }

    /// <summary>
    /// A null bundle or any runtime type not matched here maps to None.
    /// </summary>
    public static BrisaRa.Store.SymphonyBundleType GetBundleType(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto bundle) {
        switch(bundle) {
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto _:
                return BrisaRa.Store.SymphonyBundleType.Default;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto _:
                return BrisaRa.Store.SymphonyBundleType.Discount;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto _:
                return BrisaRa.Store.SymphonyBundleType.SeasonPass;
            default:
                return BrisaRa.Store.SymphonyBundleType.None;
        }
    }

    /// <summary>
    /// Default, discount and costume-set bundles return their own purchase option. A season pass
    /// bundle has no single option, so it picks one from its options by quantity.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto GetBundlePurchaseOption(
        FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto bundle) {
        switch(bundle) {
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto symphonyStoreBundleDto:
                return symphonyStoreBundleDto.PurchaseOption;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto discountBundleDto:
                return discountBundleDto.PurchaseOption;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto seasonPassBundleDto:
                // Starting at int.MaxValue lets the first quantity seen win, because the
                // comparison is strictly less-than. Options whose purchase is not an item
                // purchase, or whose item has no Quantity, are skipped. Ties keep the earliest
                // option. Example: quantities 5, 1, 1 return the second option's purchase. If
                // nothing qualifies, the result is null.
                int minQty = int.MaxValue;
                FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto minQtyPurchaseDto = null;
                for(int e = 0; e < seasonPassBundleDto.Options.Count; ++e) {
                    if(seasonPassBundleDto.Options[e].PurchaseOption is FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.ItemPurchaseDto purchaseDto) {
                        if(purchaseDto.Item.Quantity.HasValue) {
                            int quantity = purchaseDto.Item.Quantity.Value;
                            if(quantity < minQty) {
                                minQty = quantity;
                                minQtyPurchaseDto = purchaseDto;
                            }
                        }
                    }
                }
                return minQtyPurchaseDto;
            case FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto costumeSetBundleDto:
                return costumeSetBundleDto.PurchaseOption;
            default:
                return null;
        }
    }

    /// <summary>
    /// This returns null when the service or its store list is absent, there are no stores, or no
    /// store id matches.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreDto GetStore(string storeId) {
        var symphonyStoresDto = BrisaRa.CatapultServices.CatapultServices.Instance.SymphonyStoreService?.SymphonyStores;
        if(symphonyStoresDto == null || symphonyStoresDto.Stores == null || symphonyStoresDto.Stores.Count == 0)
            return null;

        return GetStore(symphonyStoresDto, storeId);
    }

    /// <summary>
    /// The store is resolved first and then the storefront within it. A miss at either level gives
    /// null.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStorefrontDto GetStorefront(string storeId, string storefrontId) {
        var symphonyStoresDto = BrisaRa.CatapultServices.CatapultServices.Instance.SymphonyStoreService?.SymphonyStores;
        if(symphonyStoresDto == null || symphonyStoresDto.Stores == null || symphonyStoresDto.Stores.Count == 0)
            return null;

        var symphonyStoreDto = GetStore(symphonyStoresDto, storeId);
        return symphonyStoreDto == null ? null : GetStorefront(symphonyStoreDto, storefrontId);
    }

    /// <summary>
    /// The lookup stops with null at the first level that is missing, whether store, storefront or
    /// section.
    /// </summary>
    public static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto GetStoreSection(string storeId, string storefrontId, string sectionId) {
        var symphonyStoresDto = BrisaRa.CatapultServices.CatapultServices.Instance.SymphonyStoreService?.SymphonyStores;
        if(symphonyStoresDto == null || symphonyStoresDto.Stores == null || symphonyStoresDto.Stores.Count == 0)
            return null;

        var symphonyStoreDto = GetStore(symphonyStoresDto, storeId);
        if(symphonyStoreDto == null)
            return null;

        var symphonyStorefrontDto = GetStorefront(symphonyStoreDto, storefrontId);
        return symphonyStorefrontDto == null ? null : GetStoreSection(symphonyStorefrontDto, sectionId);
    }

    /// <summary>
    /// This walks all four levels and returns the section's Bundles. A null result can mean that
    /// any level was missing, or that the section itself had null Bundles.
    /// </summary>
    public static List<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> GetBundles(string storeId, string storefrontId, string sectionId) {
        var symphonyStoresDto = BrisaRa.CatapultServices.CatapultServices.Instance.SymphonyStoreService?.SymphonyStores;
        if(symphonyStoresDto == null || symphonyStoresDto.Stores == null || symphonyStoresDto.Stores.Count == 0)
            return null;

        var symphonyStoreDto = GetStore(symphonyStoresDto, storeId);
        if(symphonyStoreDto == null)
            return null;

        var symphonyStorefrontDto = GetStorefront(symphonyStoreDto, storefrontId);
        if(symphonyStorefrontDto == null)
            return null;

        var symphonyStoreSectionDto = GetStoreSection(symphonyStorefrontDto, sectionId);
        return symphonyStoreSectionDto == null ? null : symphonyStoreSectionDto.Bundles;
    }

    /// <summary>
    /// A null section gives null rather than throwing.
    /// </summary>
    public static List<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> GetBundles(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreSectionDto storeSectionDto) {
        return storeSectionDto == null ? null : storeSectionDto.Bundles;
    }

#region Remote Assets
    /// <summary>
    /// Only the ids "kudos" and "gems" are recognised, and each literal is also the CMS dictionary
    /// key. Any other id, or a currency missing from CMS data, gives an empty string.
    /// </summary>
    public static string GetCurrencyLocalisedText(string currencyId) {
        var localisedText = string.Empty;
        if(currencyId == "kudos") {
            if(FG.Common.CMS.CMSLoader.Instance.CMSData.Currencies.TryGetValue("kudos", out var kudosCurrencies))
                localisedText = kudosCurrencies.Name.Text;
        } else if(currencyId == "gems") {
            if(FG.Common.CMS.CMSLoader.Instance.CMSData.Currencies.TryGetValue("gems", out var gemsCurrencies))
                localisedText = gemsCurrencies.Name.Text;
        }

        return localisedText;
    }
    
    /// <summary>
    /// An id that is a key in the CMS season pass table counts as a season pass immediately.
    /// Otherwise the reward with that id is looked up, and only its first item's group id is
    /// compared with the season pass group. The bool result of TryGetReward is not used; the null
    /// check on the reward decides instead. A missing reward or an empty item list gives false.
    /// </summary>
    public static bool IsSeasonPass(FG.Common.Definition.RewardsSO rewardsSo, string id) {
        if(FG.Common.CMS.CMSLoader.Instance.CMSData.SeasonPasseses.ContainsKey(id)) return true;
        rewardsSo.TryGetReward(id, out var reward);

        if(reward != null && reward.Items.Length > 0) {
            var rewardItem = reward.Items[0];
            return rewardItem != null && rewardItem.GroupIdString == FG.Common.CMS.CMSConstants.RewardGroupIds.SeasonPass;
        }

        return false;
    }
#endregion

    /// <summary>
    /// This is true when any item's ContentType equals "fame_tier_skip". A null list or no match
    /// gives false.
    /// </summary>
    public static bool AnyFameTier(List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> items)
        => items?.Find(item => item.ContentType == "fame_tier_skip") != null;
}
