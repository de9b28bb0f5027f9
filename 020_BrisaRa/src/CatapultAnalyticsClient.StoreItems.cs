using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common;
using static FG.Common.CatapultAnalyticsService;
using FG.Common.CMS;
using BrisaRa.Store;
using System;
using System.Collections.Generic;
using static CatapultAnalyticsClient.RewardAnalyticsData;

/// <summary>
/// FG extensions for the catapult analytics. Each event class is self contained with all the data
/// required for it's 'TrackEvent' call.
/// </summary>
public partial class CatapultAnalyticsClient
{
    public partial class Store
    {
        public class StoreIAPSucceededEvent : StoreIAPBaseEvent
        {
            public override string EventType
            {
                get { return "realMoneyTransaction:succeeded"; }
            }

            /// <summary>Pre create/load the event object pools.</summary>
            static StoreIAPSucceededEvent()
            {
                // Two instances are created up front so the first events do not allocate.
                CatapultAnalytics.EventPools.Prepool<StoreIAPSucceededEvent>(2);
            }

            /// <summary>Track the event.</summary>
            public static void TrackEvent(BrisaRa.CatapultServices.SymphonyFGProduct product)
            {
                StoreIAPSucceededEvent evt = CatapultAnalytics.EventPools.Get<StoreIAPSucceededEvent>();
                evt.Populate(product);
                CatapultAnalytics.TrackEvent(evt);
            }
        }

        public class StoreVanityDeal
        {
            /// <summary> Store bundle Id.</summary>
            public string Id { get; private set; }

            /// <summary> Store bundle Category/Type.</summary>
            public string Type { get; private set; }

            /// <summary> Store bundle currency. Null if it's free or not relevant.</summary>
            public StoreCurrency? Currency { get; private set; }

            /// <summary> Store bundle price. </summary>
            public int Value { get; private set; }


            public StoreVanityDeal(StoreBundleDto bundle)
            {
                Id = bundle.Id;
                Type = bundle.CategoryName;

                SetCurrency(bundle);
            }

            private void SetCurrency(StoreBundleDto bundle)
            {
                // Reset first so every early return leaves a consistent "no currency" state.
                Currency = null;
                Value = 0;

                // A bundle with no payment options keeps the reset values: null currency and value
                // 0.
                if (bundle.PaymentOptions.IsNullOrEmpty())
                    return;

                // Only the first item payment option is examined; other payment kinds are ignored,
                // leaving currency null and value 0.
                ItemPaymentDto paymentDto = bundle.PaymentOptions.Find(x => x is ItemPaymentDto) as ItemPaymentDto;
                if (paymentDto != null)
                {
                    ItemPaymentLineDto item = paymentDto.Items?.Find(x => x.Type == "currencies");

                    if (item == null)
                        return;

                    // Only the "kudos" and "crowns" ids are mapped; any other currency id leaves
                    // currency null and value 0.
                    switch (item.Id)
                    {
                        case "kudos":
                            Currency = StoreCurrency.kudos;
                            // A missing quantity is reported as 0.
                            Value = item.Quantity ?? 0;
                            break;

                        case "crowns":
                            Currency = StoreCurrency.crowns;
                            Value = item.Quantity ?? 0;
                            break;
                    }
                }
            }

            public Dictionary<string, object> ToDictionary()
            {
                var dict = new Dictionary<string, object>(4);
                dict.Add("id", Id);
                dict.Add("type", Type);
                dict.Add("currency", Currency?.ToString());
                dict.Add("value", Value);
                return dict;
            }
        }

        /// <summary> Track Store Info </summary>
        public class StoreInfoEvent : IPooledAnalyticsEvent
        {
            /// <summary> Event name. </summary>
            public string EventType { get { return "storeInfo"; } }

            /// <summary>
            /// All store events use normal priority.
            /// </summary>
            public EventPriority Priority { get { return EventPriority.Normal; } } 

            public string StoreId { get; private set; }

            public StoreVanityDeal[] VanityDeals { get; private set; }


            /// <summary>Pre create/load the event object pools.</summary>
            static StoreInfoEvent()
            {
                CatapultAnalytics.EventPools.Prepool<StoreInfoEvent>(2);
            }

            /// <summary>
            /// Returns the instance to an empty state before it is reused from the pool.
            /// </summary>
            public void Clear()
            {
                StoreId = null;
                VanityDeals = null;
            }

            public static void TrackEvent(string storeId, StoreDto store)
            {
                // A null store sends no event at all, so no pooled instance is taken.
                if (store == null)
                    return;

                StoreInfoEvent evt = CatapultAnalytics.EventPools.Get<StoreInfoEvent>();
                evt.StoreId = storeId;
                evt.VanityDeals = AnalyticsUtilsClient.GetDealsFromStore(store);
                CatapultAnalytics.TrackEvent(evt);
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                Dictionary<string, object>[] vanityDeals;
                // A null deal array serialises as an empty array rather than null; null entries
                // inside it stay null.
                if (VanityDeals == null)
                {
                    vanityDeals = Array.Empty<Dictionary<string, object>>();
                }
                else
                {
                    vanityDeals = new Dictionary<string, object>[VanityDeals.Length];
                    for (int i = 0, size = vanityDeals.Length; i < size; i++)
                    {
                       vanityDeals[i] = VanityDeals[i]?.ToDictionary();
                    }
                }

                dict.Add("store_id", StoreId);
                dict.Add("vanity_deals", vanityDeals);
            }
        }

        /// <summary>Track the Store Items Bundles Removed by the game criteria.</summary>
        public class StoreItemsBundlesRemovedEvent : IPooledAnalyticsEvent
        {
            /// <summary>Event name.</summary>
            public string EventType { get { return "storeItems:bundlesRemoved"; } }

            public EventPriority Priority { get { return EventPriority.Normal; } }

            /// <summary>The Id of the GameStore the bundles were removed.</summary>
            public string StoreId { get; private set; }

            /// <summary>
            /// Unique Id of the Store session when this event was triggered. It is set only up on the
            /// first info of bundles removed when the store is starting. Will remain the same while
            /// tracking the other points of the pipeline. Nullified when the Store is closed.
            /// </summary>
            public string StoreSessionId { get; private set; }
            /// <summary>Identifies the point at the Cache Processing Pipeline where the bundles will be removed.</summary>
            public string PointBundlesRemoved { get; private set; }

            /// <summary>
            /// Data holder about all the removed bundles at the Cache Processing Pipeline. Since the 
            /// information is related to removed bundles and not the remaining ones this dictionary structure
            /// was created.
            /// </summary>
            private static Dictionary<string, Storefront> _storefronts = new Dictionary<string, Storefront>();
            /// <summary>Event holder.</summary>
            private static StoreItemsBundlesRemovedEvent _currentBundlesRemovedEvent = null;


            /// <summary>Pre create/load the event object pools.</summary>
            static StoreItemsBundlesRemovedEvent()
            {
                CatapultAnalytics.EventPools.Prepool<StoreItemsBundlesRemovedEvent>(2);
            }

            public void Clear()
            {
                StoreId = null;
                StoreSessionId = null;
                PointBundlesRemoved = null;
            }

            /// <summary>
            /// Add a new removed bundle to the Current.
            /// </summary>
            /// <param name="removedBundle">Data of the bundle that was removed.</param>
            /// <param name="reason">The programmatic reason why the bundle was removed.</param>
            public static void AddRemovedBundleData(SymphonyStoreBundleData removedBundle, string reason)
            {
                // The first removed bundle after a clear starts a new aggregate event. It takes
                // its store id and session id from this first call only; later calls only add
                // bundles, even if they name another store.
                if (_currentBundlesRemovedEvent == null)
                {
                    _currentBundlesRemovedEvent = CatapultAnalytics.EventPools.Get<StoreItemsBundlesRemovedEvent>();
                    _currentBundlesRemovedEvent.StoreId = removedBundle.StoreId;
                    _currentBundlesRemovedEvent.StoreSessionId = AnalyticsUtilsClient.StoreSessionId;
                    // The storefront map is static and shared by every instance, so it is emptied
                    // only when a new aggregate starts; bundles from the previous aggregate are
                    // dropped here, not when the event is tracked.
                    _storefronts.Clear();
                }

                // Removed bundles are grouped as storefront, then section, then bundle. A bundle
                // with the same ids added twice appears twice, since bundles are kept in a list.
                if (_storefronts.TryGetValue(removedBundle.StorefrontId, out Storefront storefront))
                {
                    storefront.AddRemovedBundleData(removedBundle, reason);
                }
                else
                {
                    storefront = new Storefront(removedBundle.StorefrontId);
                    storefront.AddRemovedBundleData(removedBundle, reason);
                    _storefronts.Add(removedBundle.StorefrontId, storefront);
                }
            }

            /// <summary>
            /// Track the event based on the current data collected from the bundles removed.
            /// </summary>
            /// <param name="pointFiredFrom">
            /// Identifies the point at the Cache Processing Pipeline where the bundles will be removed.
            /// </param>
            public static void TrackEvent(string pointFiredFrom)
            {
                // Nothing is sent unless at least one bundle was added since the last clear.
                if (_currentBundlesRemovedEvent == null)
                    return;

                // The same pooled instance is tracked again on each call, so later pipeline points
                // resend every bundle collected so far under the new point name, with the same
                // session id.
                _currentBundlesRemovedEvent.PointBundlesRemoved = pointFiredFrom;
                CatapultAnalytics.TrackEvent(_currentBundlesRemovedEvent);
            }

            /// <summary>
            /// Clear the data from the removed bundles. This should be called in the situations where these
            /// events should not be dispatched Ex: Sign out.
            /// </summary>
            public static void ClearData()
            {
                // Only the event reference is dropped; the storefront map keeps its contents until
                // the next AddRemovedBundleData starts a new aggregate and clears it.
                _currentBundlesRemovedEvent = null;
            }


            /// <summary>
            /// Safe convert a List of StoreItemsData to an array of dictionaries, so they can be used to be
            /// tracked as event parameters.
            /// </summary>
            /// <param name="dataList">List of StoreItemsData to be converted to dictionary.</param>
            /// <returns>Array of dictionaries.</returns>
            public static Dictionary<string, object>[] StoreItemsDataListToDictionary(List<StoreItemsData> dataList)
            {
                Dictionary<string, object>[] dictArray;
                if (dataList == null)
                {
                    dictArray = Array.Empty<Dictionary<string, object>>();
                }
                else
                {
                    dictArray = new Dictionary<string, object>[dataList.Count];
                    for (int i = 0, size = dictArray.Length; i < size; i++)
                    {
                        dictArray[i] = dataList[i]?.ToDictionary();
                    }
                }

                return dictArray;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                var storefrontsList = new List<StoreItemsData>();
                // Serialises the shared static map, not data owned by this instance, so the output
                // reflects whatever has been collected at the time the record is built.
                foreach (var storefront in _storefronts.Values)
                {
                    storefrontsList.Add(storefront);
                }

                dict.Add("storeId", StoreId);
                dict.Add("storeSessionId", StoreSessionId);
                dict.Add("pointBundlesRemoved", PointBundlesRemoved);
                dict.Add("storefronts", StoreItemsDataListToDictionary(storefrontsList));
            }


            /// <summary>Holds the information about a removed bundle.</summary>
            public class Bundle : StoreItemsData
            {
                /// <summary>Store Bundle Id.</summary>
                public string BundleId { get; private set; }
                /// <summary>
                /// The iap Id of the given bundle being tracked. Not all bundles have linked a real money store
                /// transaction. If it is not empty, then it's considered the Real Money opportunity.
                /// </summary>
                public string IapId { get; private set; }
                /// <summary>Currency type of the Bundle</summary>
                public string Currency { get; private set; }
                /// <summary>Flag that shows if a player owns a bundle. At that point, any of the bundle items are owned by the player.</summary>
                public bool Owned { get; private set; }
                /// <summary>Reason why the bundle was removed.</summary>
                public string Reason { get; private set; }


                /// <summary>Load the bundle data into the dto safely.</summary>
                public Bundle(SymphonyStoreBundleData bundleData, string reason)
                {
                    BundleId = bundleData.BundleDto.BundleId;
                    // Currency is the enum text of the bundle data, unlike StoreVanityDeal, which
                    // reads it from payment options.
                    Currency = bundleData.Currency.ToString();
                    Owned = bundleData.IsOwned;
                    IapId = bundleData.IapId;
                    Reason = reason;
                }

                public override Dictionary<string, object> ToDictionary()
                {
                    var dict = new Dictionary<string, object>(5);
                    dict.Add("bundleId", BundleId);
                    dict.Add("iapId", IapId);
                    dict.Add("currency", Currency);
                    dict.Add("owned", Owned);
                    dict.Add("reason", Reason);
                    return dict;
                }
            }

            /// <summary>Holds the information about a Store Section that contains a bundle removed.</summary>
            public class Section : StoreItemsData
            {
                /// <summary>Store Section Id.</summary>
                public string SectionId { get; private set; }
                /// <summary>
                /// A list of data containing all relevant information about a bundle removed during the Cache
                /// Processing Pipeline.
                /// </summary>
                public List<StoreItemsData> Bundles { get; private set; }


                public Section(string sectionId)
                {
                    SectionId = sectionId;
                    Bundles = new List<StoreItemsData>();
                }

                public void AddRemovedBundleData(SymphonyStoreBundleData removedBundle, string reason)
                {
                    Bundles.Add(new Bundle(removedBundle, reason));
                }

                public override Dictionary<string, object> ToDictionary()
                {
                    var dict = new Dictionary<string, object>(2);
                    dict.Add("sectionId", SectionId);
                    dict.Add("bundles", StoreItemsDataListToDictionary(Bundles));
                    return dict;
                }
            }

            /// <summary>Holds the information about a Store Storefront that contains a bundle removed.</summary>
            public class Storefront : StoreItemsData
            {
                /// <summary>Store Storefront Id.</summary>
                public string StorefrontId { get; private set; }
                /// <summary>
                /// A list of data containing all relevant information about a bundle removed during the Cache
                /// Processing Pipeline.
                /// </summary>
                public Dictionary<string, Section> Sections { get; private set; }


                public Storefront(string storefrontId)
                {
                    StorefrontId = storefrontId;
                    Sections = new Dictionary<string, Section>();
                }

                public void AddRemovedBundleData(SymphonyStoreBundleData removedBundle, string reason)
                {
                    // Sections are keyed by section id so repeated removals in one section share
                    // one entry.
                    if (Sections.TryGetValue(removedBundle.StoreSectionId, out Section section))
                    {
                        section.AddRemovedBundleData(removedBundle, reason);
                    }
                    else
                    {
                        section = new Section(removedBundle.StoreSectionId);
                        section.AddRemovedBundleData(removedBundle, reason);
                        Sections.Add(removedBundle.StoreSectionId, section);
                    }
                }

                public override Dictionary<string, object> ToDictionary()
                {
                    var sectionsList = new List<StoreItemsData>();
                    foreach (var section in Sections.Values)
                    {
                        sectionsList.Add(section);
                    }

                    var dict = new Dictionary<string, object>(2);
                    dict.Add("storefrontId", StorefrontId);
                    dict.Add("sections", StoreItemsDataListToDictionary(sectionsList));
                    return dict;
                }
            }
        }

        /// <summary>Track the Store items called when the Store is fully loaded.</summary>
        public class StoreItemsEvent : IPooledAnalyticsEvent
        {
            /// <summary>Event name.</summary>
            public string EventType { get { return "storeItems"; } }

            public EventPriority Priority { get { return EventPriority.Normal; } }

            /// <summary>The Id of the Store viewed.</summary>
            public string StoreId { get; private set; }

            /// <summary>
            /// Unique Id of the Store session when this event was triggered. It is set only up on the
            /// first StoreItem event, once tracked all following Store Item events will be sent 
            /// with the same StoreSessionId. Nullified when the Store is closed.
            /// </summary>
            public string StoreSessionId { get; private set; }
            /// <summary>Screen gameobject name where the StoreEntryCheckout began.</summary>
            public string EntryPoint { get; private set; }
            /// <summary>StorefrontId data of the GameStore at the moment of the event.</summary>
            public Storefront[] Storefronts { get; private set; }
            /// <summary>Currencies held by the player at that point in time.</summary>
            public Currencies Currencies { get; private set; }


            protected void Populate(SymphonyStoreDto store, string storeSessionId, List<SymphonyStorefrontData> storefrontsData, 
                string previousScreenName = null)
            {
                StoreId = store.Id;
                StoreSessionId = storeSessionId;
                EntryPoint = previousScreenName;

                // The storefront array is sized from the list count; a null list would throw here,
                // unlike the null store check in TrackEvent.
                Storefronts = new Storefront[storefrontsData.Count];
                int i = 0;
                foreach(SymphonyStorefrontData sfd in storefrontsData)
                {
                    Storefronts[i] = new Storefront(sfd);
                    i++;
                }

                // Currency balances are read when the event is populated, so the record shows
                // balances at that moment rather than when it is sent.
                Currencies = new Currencies(AnalyticsUtilsClient.GetCurrenciesOfPlayer());
            }

            /// <summary>Pre create/load the event object pools.</summary>
            static StoreItemsEvent()
            {
                CatapultAnalytics.EventPools.Prepool<StoreItemsEvent>(2);
            }

            public void Clear()
            {
                StoreId = null;
                StoreSessionId = null;
                EntryPoint = null;
                Storefronts = null;
                Currencies = null;
            }

            public static void TrackEvent(SymphonyStoreDto store, string storeSessionId,
                List<SymphonyStorefrontData> storefrontsData, string previousScreenName = null)
            {
                // A null store sends no event, so the pool is not touched.
                if (store == null)
                    return;

                StoreItemsEvent evt = CatapultAnalytics.EventPools.Get<StoreItemsEvent>();
                evt.Populate(store, storeSessionId, storefrontsData, previousScreenName);
                CatapultAnalytics.TrackEvent(evt);
            }

            /// <summary>
            /// Safe convert a StoreItemsData array into an array of dictionaries, so
            /// they can be used to be tracked as event parameter.
            /// </summary>
            /// <param name="array">Array of StoreItemsData to be converted to dictionary.</param>
            /// <returns>Array of dictionaries.</returns>
            public static Dictionary<string, object>[] StoreItemsDataArrayToDictionary(StoreItemsData[] array)
            {
                Dictionary<string, object>[] dictArray;
                if (array == null)
                {
                    dictArray = Array.Empty<Dictionary<string, object>>();
                }
                else
                {
                    dictArray = new Dictionary<string, object>[array.Length];
                    for (int i = 0, size = dictArray.Length; i < size; i++)
                    {
                        dictArray[i] = array[i]?.ToDictionary();
                    }
                }

                return dictArray;
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("storeId", StoreId);
                dict.Add("storeSessionId", StoreSessionId);
                dict.Add("entryPoint", EntryPoint);
                dict.Add("storefronts", StoreItemsDataArrayToDictionary(Storefronts));
                // Currencies is set by Populate; a pooled instance that was cleared and not
                // populated again would have null here.
                dict.Add("currencies", Currencies.ToDictionary());
            }
        }


        public abstract class StoreItemsData
        {
            public abstract Dictionary<string, object> ToDictionary();
        }

        public class Item : StoreItemsData
        {
            public string Id { get; private set; }
            public bool Owned { get; private set; }
            public string Type { get; private set; }
            public string Rarity { get; private set; }
            public int Quantity { get; private set; }

            public Item(SymphonyStoreBundleData.BundleItem bundleItem)
            {
                Id = bundleItem.ItemDto.ContentId;
                // A missing ownership flag counts as not owned, and a missing quantity as 0.
                Owned = bundleItem.ItemDto.DoesPlayerOwnItem ?? false;
                Type = bundleItem.Item.ItemType.ToString();
                // Rarity is null when the CMS item has no rarity.
                Rarity = bundleItem.Item.CMSData.ItemRarity?.Id;
                Quantity = bundleItem.ItemDto.Quantity ?? 0;
            }

            public override Dictionary<string, object> ToDictionary()
            {
                var dict = new Dictionary<string, object>(5);
                dict.Add("id", Id);
                dict.Add("owned", Owned);
                dict.Add("type", Type);
                dict.Add("rarity", Rarity);
                // The key is spelled "quanity" and must keep that spelling to stay matched with
                // records already sent.
                dict.Add("quanity", Quantity);
                return dict;
            }
        }

        public class Bundle : StoreItemsData
        {
            public string BundleId { get; private set; }
            public string Currency { get; private set; }
            public bool Owned { get; private set; }
            public string Rarity { get; private set; }
            public int Value { get; private set; }
            public int Discount { get; private set; }
            public Item[] Items { get; private set; }
            public int Quantity { get; private set; }
            public string IapId { get; private set; }
            public string DisplayIapCostLocalString { get; private set; }
            public string DisplayIapCostLocalValue { get; private set; }
            public string CurrencyCode { get; private set; }
            public string CostCentsLocal { get; private set; }
            public string CostCentsUsd { get; private set; }

            public Bundle(SymphonyStoreBundleData bundleData)
            {
                BundleId = bundleData.BundleDto.BundleId;
                Currency = bundleData.Currency.ToString();
                Owned = bundleData.IsOwned;
                Rarity = bundleData.BundleCMS?.ItemRarity?.Id;
                Value = bundleData.Price;
                Discount = bundleData.Discount;
                var cosmeticsCount = bundleData.Cosmetics?.Count ?? 0;
                var extrasCount = bundleData.Extras?.Count ?? 0;
                // Array size is cosmetics plus extras, with null lists counted as zero, so the two
                // loops below fill it exactly; e.g. 3 cosmetics and 2 extras give 5 slots,
                // cosmetics at 0 to 2 and extras at 3 to 4.
                Items = new Item[cosmeticsCount + extrasCount];

                var index = 0;
                if (bundleData.Cosmetics != null)
                {
                    foreach (var cosmetic in bundleData.Cosmetics)
                    {
                        Items[index] = new Item(cosmetic);
                        index++;
                    }
                }
                if (bundleData.Extras != null)
                {
                    foreach (var extra in bundleData.Extras)
                    {
                        Items[index] = new Item(extra);
                        index++;
                    }
                }

                Quantity = bundleData.BundleDto.Stock ?? 0;


                // IapId, DisplayIapCostLocalString, DisplayIapCostLocalValue, CostCentsLocal and
                // CostCentsUsd stay null for bundles with no IAP id, so currency-only bundles
                // report null cost fields rather than zero.
                if (!string.IsNullOrEmpty(bundleData.IapId))
                {
                    IapId = bundleData.IapId;
                    // When the price text is still the literal "IAP", the platform price has not
                    // been resolved yet; a fixed marker is reported instead and no parsing or CMS
                    // cost lookup is attempted.
                    if (bundleData.IapPrice == "IAP")
                    {
                        DisplayIapCostLocalString = "no_platform_iap_data_yet";
                    }
                    else
                    {
                        DisplayIapCostLocalString = bundleData.IapPrice;

                        // Local value and cents are set only when parsing succeeds; on failure
                        // both stay null while DisplayIapCostLocalString still carries the raw
                        // text.
                        if (AnalyticsUtilsClient.TryConvertPriceStringToValues(bundleData.IapPrice, 
                            out decimal localValue, out decimal centsValue))
                        {
                            DisplayIapCostLocalValue = localValue.ToString();
                            CostCentsLocal = centsValue.ToString();
                        }

                        
                        // CostCentsUsd comes from the CMS IAP entry, independent of the price
                        // parse, so it can be present even when the local values are null.
                        if (CMSLoader.Instance.CMSData.Iaps.TryGetValue(bundleData.IapId, out CMSIapsSchema iap))
                        {
                            CostCentsUsd = iap.Cost.ToString();
                        }
                    }
                }

                // The ISO currency code is read for every bundle, IAP or not, whenever a native
                // store is available; otherwise it stays null.
                if(PlatformServices.Current != null && PlatformServices.Current.NativeStore != null)
                {
                    CurrencyCode = PlatformServices.Current.NativeStore.ISOCurrencyCode;
                }
            }

            public override Dictionary<string, object> ToDictionary()
            {
                // Initial capacity equals the fourteen keys added below.
                var dict = new Dictionary<string, object>(14);
                dict.Add("bundleId", BundleId);
                dict.Add("currency", Currency);
                dict.Add("owned", Owned);
                dict.Add("rarity", Rarity);
                dict.Add("value", Value);
                dict.Add("discount", Discount);
                dict.Add("items", StoreItemsEvent.StoreItemsDataArrayToDictionary(Items));
                // Same "quanity" spelling as in Item, so both records use one key name.
                dict.Add("quanity", Quantity);
                dict.Add("iapId", IapId);
                dict.Add("displayCostLocalString", DisplayIapCostLocalString);
                dict.Add("displayCostLocal", DisplayIapCostLocalValue);
                dict.Add("displayCurrencyCodeLocal", CurrencyCode);
                dict.Add("costCentsLocal", CostCentsLocal);
                dict.Add("costCentsUSD", CostCentsUsd);
                return dict;
            }
        }

        public class Section : StoreItemsData
        {
            public string SectionId { get; private set; }
            public Bundle[] Bundles { get; private set; }

            public Section(SymphonyStoreSectionData sectionData)
            {
                SectionId = sectionData.StoreSectionDto.Id;
                Bundles = new Bundle[sectionData.Bundles.Count];
                int i = 0;
                foreach(var bundlesData in sectionData.Bundles)
                {
                    Bundles[i] = new Bundle(bundlesData);
                    i++;
                }
            }

            public override Dictionary<string, object> ToDictionary()
            {
                var dict = new Dictionary<string, object>(2);
                dict.Add("sectionId", SectionId);
                dict.Add("bundles", StoreItemsEvent.StoreItemsDataArrayToDictionary(Bundles));
                return dict;
            }
        }

        public class Storefront : StoreItemsData
        {
            public string StorefrontId { get; private set; }
            public Section[] Sections { get; private set; }

            public Storefront(SymphonyStorefrontData storefrontData)
            {
                StorefrontId = storefrontData.StorefrontDto.Id;
                Sections = new Section[storefrontData.Sections.Count];
                int i = 0;
                foreach(var sectionData in storefrontData.Sections)
                {
                    Sections[i] = new Section(sectionData);
                    i++;
                }
            }

            public override Dictionary<string, object> ToDictionary()
            {
                var dict = new Dictionary<string, object>(2);
                dict.Add("storefrontId", StorefrontId);
                dict.Add("sections", StoreItemsEvent.StoreItemsDataArrayToDictionary(Sections));
                return dict;
            }
        }

        public class Currencies : StoreItemsData
        {
            public int Kudos { get; private set; }
            public int Fame { get; private set; }
            public int GemsGranted { get; private set; }
            public int Crown { get; private set; }
            public int CrownShards { get; private set; }


            public Currencies(RewardCurrencies currencies)
            {
                Kudos = currencies.Kudos;
                Fame = currencies.Fame;
                GemsGranted = currencies.GemsGranted;
                Crown = currencies.Crown;
                CrownShards = currencies.CrownShards;
            }

            public override Dictionary<string, object> ToDictionary()
            {
                var dict = new Dictionary<string, object>(6);
                dict.Add("kudos", Kudos);
                dict.Add("fame", Fame);
                dict.Add("gemsGranted", GemsGranted);
                dict.Add("crown", Crown);
                dict.Add("crownShards", CrownShards);
                return dict;
            }
        }

        public partial class StoreRefundEvent : IPooledAnalyticsEvent
        {
            /// <summary>Event name.</summary>
            public string EventType { get { return "monetise:refund"; } }
            public EventPriority Priority { get { return EventPriority.Normal; } }

            /// <summary>RewardUpdatedData currency balances before the refund data.</summary>
            public RewardCurrencies CurrencyBalancesBefore { get; private set; }
            /// <summary>RewardUpdatedData currency balances after the refund data.</summary>
            public RewardCurrencies CurrencyBalancesAfter { get; private set; }
            /// <summary>Content that was refunded to the player.</summary>
            public RewardVanity Content { get; private set; }

            /// <summary>Pre create/load the event object pools.</summary>
            static StoreRefundEvent()
            {
                CatapultAnalytics.EventPools.Prepool<StoreRefundEvent>(2);
            }

            public void Clear()
            {
                CurrencyBalancesBefore = null;
                CurrencyBalancesAfter = null;
                Content = null;
            }

            /// <summary>Track the event.</summary>
            public static void TrackEvent(RewardCurrencies currenciesBefore, RewardCurrencies currenciesAfter, 
                ProcessedDlcsDto processedDlcsDto = null)
            {
                RewardVanity rewardVanity = null;
                if (processedDlcsDto != null)
                {
                    // Content stays null when no DLC data is given; the record then sends a null
                    // "content" value.
                    rewardVanity = RewardVanity.FromItemsRemoved(processedDlcsDto?.ItemsRemoved);
                }

                StoreRefundEvent evt = CatapultAnalytics.EventPools.Get<StoreRefundEvent>();
                evt.CurrencyBalancesBefore = currenciesBefore;
                evt.CurrencyBalancesAfter = currenciesAfter;
                evt.Content = rewardVanity;
                CatapultAnalytics.TrackEvent(evt);

                // Logged after the event is handed to the pool and tracker, using the arguments
                // rather than the event's fields.
                DebugLog($"[StoreRefundEvent] \nBefore {currenciesBefore} \nAfter: {currenciesAfter}");
            }

            public void ToDictionary(Dictionary<string, object> dict)
            {
                // Both balance sets are required here; a null balance passed to TrackEvent would
                // fail when the record is built, not when it is tracked.
                dict.Add("currencyBalancesBefore", CurrencyBalancesBefore.ToDictionary());
                dict.Add("currencyBalancesAfter", CurrencyBalancesAfter.ToDictionary());
                // Content is added as the object itself, not converted to a dictionary like the
                // balances.
                dict.Add("content", Content);
            }
        }
    }
}
