/*
 * Builds the analytics payloads for store actions (restoring purchases and spending soft currency)
 * along with the device-spec, reward-currency and vanity records those payloads carry. Each store
 * event is a pooled object. Its static TrackEvent takes an instance from
 * CatapultAnalytics.EventPools, fills it, and hands it to CatapultAnalytics.TrackEvent.
 * ToDictionary later writes it out under fixed lowercase keys. RewardVanity is itself a
 * string-keyed dictionary, so vanity records go into the output as they are. RewardCurrencies is
 * turned into a nested dictionary first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using FG.Common;
using BrisaRa.CatapultServices;
using FMOD;
using Localisation;
using System.Linq;
using Random = System.Random;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Store.Protocol.Client.Dtos;

using static FG.Common.CatapultAnalyticsService;

public partial class CatapultAnalyticsClient
{

    #region Store

    public partial class Store
    {
        /// <summary>
        /// The lowercase member names matter because the soft-purchase payload sends this value
        /// through ToString, so "kudos" or "crowns" is exactly what appears under the "currency"
        /// key.
        /// </summary>
        public enum StoreCurrency
        {
            kudos,
            crowns
        }

        #region StoreRestorePurchasesEvent

        public class StoreRestorePurchasesEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Fixed event name and priority that CatapultAnalytics reads for every instance of
            /// this event.
            /// </summary>
            public string EventType => "monetise:restorePurchase";
            public EventPriority Priority => EventPriority.MustSend;

            //REQUIRED
            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesBefore { get; private set; }
            /// <summary>
            /// Before and after are separate objects so the payload can show the balance change
            /// that the restore caused.
            /// </summary>
            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesAfter { get; private set; }

            //OPTIONAL
            public RewardAnalyticsData.RewardVanity Content { get; private set; }

            //pool
            static StoreRestorePurchasesEvent()
            {
                // A static constructor runs once, before the first static member such as
                // TrackEvent is used, so the pool is set up before the first Get call asks it for
                // an instance.
                CatapultAnalytics.EventPools.Prepool<StoreRestorePurchasesEvent>(2);
            }

            /// <summary>
            /// Nulls every property that TrackEvent sets, so a pooled instance that is handed out
            /// again carries no values from an earlier event.
            /// </summary>
            public void Clear()
            {
                CurrencyBalancesBefore = null;
                CurrencyBalancesAfter = null;
                Content = null;
            }

            #region TrackEvent
            /// <summary>
            /// The balances come from the caller rather than being read here, so the caller decides
            /// when the before and after snapshots are taken. When processedDlcsDto is null,
            /// Content stays null and the "content" key is written with a null value.
            /// </summary>
            public static void TrackEvent(RewardAnalyticsData.RewardCurrencies currenciesBefore, RewardAnalyticsData.RewardCurrencies currenciesAfter, ProcessedDlcsDto processedDlcsDto = null)
            {
                RewardAnalyticsData.RewardVanity vanity = null;

                if (processedDlcsDto != null)
                {
                    // Only ItemsAdded is read from the DLC result. Zero-quantity entries are
                    // dropped by FromItemsAdded.
                    vanity = RewardAnalyticsData.RewardVanity.FromItemsAdded(processedDlcsDto.ItemsAdded);
                }

                // The instance may be a reused one, so every property is assigned below, including
                // Content when it is null, rather than trusting earlier state.
                StoreRestorePurchasesEvent restorePurchasesEvent = CatapultAnalytics.EventPools.Get<StoreRestorePurchasesEvent>();

                restorePurchasesEvent.CurrencyBalancesBefore = currenciesBefore;
                restorePurchasesEvent.CurrencyBalancesAfter = currenciesAfter;
                restorePurchasesEvent.Content = vanity;

                CatapultAnalytics.TrackEvent(restorePurchasesEvent);

                // Because DebugLog is marked Conditional("DEBUG"), this call and the string
                // interpolation in its argument are removed entirely from builds without the DEBUG
                // symbol.
                DebugLog($"[StoreRestorePurchasesEvent] \nBefore {currenciesBefore} \nAfter: {currenciesAfter}");
            }
            #endregion

            /// <summary>
            /// Adds to a dictionary supplied by the caller, so that dictionary must not already
            /// hold these keys, or Add throws. Both balance objects must be non-null, because
            /// ToDictionary is called on them. Content is added as the RewardVanity object itself,
            /// not converted.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("currencyBalancesBefore", CurrencyBalancesBefore.ToDictionary());
                dict.Add("currencyBalancesAfter", CurrencyBalancesAfter.ToDictionary());
                dict.Add("content", Content);
            }

            /// <summary>
            /// Conditional("DEBUG") removes calls to this method, and the evaluation of their
            /// arguments, unless DEBUG is defined.
            /// </summary>
            [System.Diagnostics.Conditional("DEBUG")]
            private static void DebugLog(object message)
            {
                Debug.Log(message);
            }
        }
        #endregion

        #region StoreRefundEvent
        public partial class StoreRefundEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Same debug-only logging helper as the restore event has: calls disappear without the
            /// DEBUG symbol.
            /// </summary>
            [System.Diagnostics.Conditional("DEBUG")]
            private static void DebugLog(object message)
            {
                Debug.Log(message);
            }
        }
        #endregion

        #region Store.StoreSoftPurchaseEvent
        public class StoreSoftPurchaseEvent : IPooledAnalyticsEvent
        {
            /// <summary>
            /// Event name for a purchase paid with in-game currency. Unlike the restore event, it
            /// has no "monetise:" prefix.
            /// </summary>
            public string EventType => "softPurchase";
            public EventPriority Priority => EventPriority.MustSend;

            // REQUIRED
            public string BundleId { get; private set; }
            public string Type { get; private set; }
            /// <summary>
            /// Nullable so the payload can send null when neither tracked balance changed.
            /// </summary>
            public Store.StoreCurrency? Currency { get; private set; }

            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesBefore { get; private set; }
            public RewardAnalyticsData.RewardCurrencies CurrencyBalancesAfter { get; private set; }
            /// <summary>
            /// Filled from the transaction through AnalyticsUtilsClient, recording where in the
            /// game the purchase started.
            /// </summary>
            public string EntryPoint { get; private set; }

            // OPTIONAL	
            public RewardAnalyticsData.RewardVanity Content { get; private set; }

            //pool
            static StoreSoftPurchaseEvent()
            {
                CatapultAnalytics.EventPools.Prepool<StoreSoftPurchaseEvent>(2);
            }

            /// <summary>
            /// Resets all seven properties so a reused pooled instance starts empty.
            /// </summary>
            public void Clear()
            {
                BundleId = null;
                Type = null;
                Currency = null;
                CurrencyBalancesBefore = null;
                CurrencyBalancesAfter = null;
                EntryPoint = null;
                Content = null;
            }

            #region TrackEvent

            /// <summary>
            /// Only the before balances come from the caller. The after balances are read from the
            /// player when this runs, so the call has to come after the purchase has changed the
            /// balances. Called earlier, before equals after and Currency ends up null.
            /// </summary>
            public static void TrackEvent(FGProduct transaction, RewardAnalyticsData.RewardCurrencies currenciesBefore, IEnumerable<ItemAddedDto> itemsAdded)
            {
                var currenciesAfter = AnalyticsUtilsClient.GetCurrenciesOfPlayer();

                var iapEvent = CatapultAnalytics.EventPools.Get<StoreSoftPurchaseEvent>();

                iapEvent.BundleId = transaction.StoreBundleId;
                // Type is always sent as null for soft purchases, but the key is still written.
                iapEvent.Type = null;
                // Works out the currency used by comparing the two snapshots instead of reading it
                // from the transaction.
                iapEvent.Currency = GetUsedCurrency(currenciesBefore, currenciesAfter);
                iapEvent.CurrencyBalancesBefore = currenciesBefore;
                iapEvent.CurrencyBalancesAfter = currenciesAfter;
                iapEvent.EntryPoint = AnalyticsUtilsClient.GetTransactionEntryPoint(transaction);
                // FromItemsAdded never returns null, so Content is at worst an empty vanity here,
                // unlike the restore event.
                iapEvent.Content = RewardAnalyticsData.RewardVanity.FromItemsAdded(itemsAdded);

                CatapultAnalytics.TrackEvent(iapEvent);
            }

            /// <summary>
            /// Kudos is checked before crowns, so if both balances moved, the result is kudos.
            /// Example: before Kudos 500, Crown 3; after Kudos 300, Crown 3 gives kudos. After
            /// Kudos 500, Crown 2 gives crowns. Identical snapshots give null. Both arguments must
            /// be non-null.
            /// </summary>
            private static Store.StoreCurrency? GetUsedCurrency(RewardAnalyticsData.RewardCurrencies before, RewardAnalyticsData.RewardCurrencies after)
            {
                //Kudos Check
                if (before.Kudos != after.Kudos)
                {
                    return Store.StoreCurrency.kudos;
                }

                //Crown Check
                if (before.Crown != after.Crown)
                {
                    return Store.StoreCurrency.crowns;
                }

                return null;
            }

            #endregion

            /// <summary>
            /// Adds seven keys to the caller's dictionary. Currency?.ToString() writes null rather
            /// than throwing when no currency was detected.
            /// </summary>
            public void ToDictionary(Dictionary<string, object> dict)
            {
                dict.Add("id", BundleId);
                dict.Add("type", Type);
                dict.Add("currency", Currency?.ToString());
                dict.Add("currencyBalancesBefore", CurrencyBalancesBefore.ToDictionary());
                dict.Add("currencyBalancesAfter", CurrencyBalancesAfter.ToDictionary());
                dict.Add("content", Content);
                dict.Add("entryPoint", EntryPoint);
            }
        }

        #endregion StoreSoftPurchaseEvent
    }
    #endregion StoreAnalytics

    #region SystemSpecs
    //analytic for user's device specs
    [Serializable]
    public struct SystemSpecs
    {
        /// <summary>
        /// Every property is set once in Create and is read-only outside the struct, so a
        /// SystemSpecs value is a snapshot of the device at the moment Create ran.
        /// </summary>
        public float BatteryLevel { get; private set; }
        public string DeviceModel { get; private set; }
        public string DeviceType { get; private set; }
        public string GraphicsDeviceName { get; private set; }
        public int GraphicsMemorySize { get; private set; }
        public string GraphicsDeviceType { get; private set; }
        public string OperatingSystem { get; private set; }
        public string InternetReachability { get; private set; }
        public string DeviceLang { get; private set; }
        public string DeviceLocale { get; private set; }
        public string ScreenResolution { get; private set; }
        public float ScreenDpi { get; private set; }
        public string ProcessorType { get; private set; }
        public int SystemMemorySize { get; private set; }

        /// <summary>
        /// Reads Unity's SystemInfo, Screen and Application values plus the device language and
        /// locale. Enum values such as device type and reachability are stored as strings so the
        /// dictionary holds only primitives and strings.
        /// </summary>
        public static SystemSpecs Create()
        {
            return new SystemSpecs
            {
                BatteryLevel = SystemInfo.batteryLevel,
                DeviceModel = SystemInfo.deviceModel,
                DeviceType = SystemInfo.deviceType.ToString(),
                GraphicsDeviceName = SystemInfo.graphicsDeviceName,
                GraphicsMemorySize = SystemInfo.graphicsMemorySize,
                GraphicsDeviceType = SystemInfo.graphicsDeviceType.ToString(),
                OperatingSystem = SystemInfo.operatingSystem,
                InternetReachability = Application.internetReachability.ToString(),
                DeviceLang = LocalisationUtils.GetLanguageCodeFromDevice(),
                DeviceLocale = LocalisationUtils.GetLocaleCodeFromDevice(),
                ScreenResolution = Screen.currentResolution.ToString(),
                ScreenDpi = Screen.dpi,
                ProcessorType = SystemInfo.processorType,
                SystemMemorySize = SystemInfo.systemMemorySize
            };
        }

        /// <summary>
        /// The capacity of 14 matches the 14 entries added below. Keep it in step if properties are
        /// added.
        /// </summary>
        internal Dictionary<string, object> ToDictionary()
        {
            var dictionary = new Dictionary<string, object>(14);

            dictionary.Add("batteryLevel", BatteryLevel);
            dictionary.Add("deviceModel", DeviceModel);
            dictionary.Add("deviceType", DeviceType);
            dictionary.Add("graphicsDeviceName", GraphicsDeviceName);
            dictionary.Add("graphicsMemorySize", GraphicsMemorySize);
            dictionary.Add("graphicsDeviceType", GraphicsDeviceType);
            dictionary.Add("operatingSystem", OperatingSystem);
            dictionary.Add("internetReachability", InternetReachability);
            dictionary.Add("deviceLang", DeviceLang);
            dictionary.Add("deviceLocale", DeviceLocale);
            dictionary.Add("screenResolution", ScreenResolution);
            dictionary.Add("screenDpi", ScreenDpi);
            dictionary.Add("processorType", ProcessorType);
            dictionary.Add("systemMemorySize", SystemMemorySize);

            return dictionary;
        }
    }
    #endregion SystemSpecs

    #region RewardsAnalyticsData
    /// <summary>
    /// Groups the currency and vanity parts of a reward under the JSON names "currencies" and
    /// "vanity".
    /// </summary>
    public class RewardAnalyticsData
    {
        [JsonProperty("currencies")]
        public RewardCurrencies Currencies { get; private set; }
        [JsonProperty("vanity")]
        public RewardVanity Vanity { get; private set; }

        /// <summary>
        /// Both parts start as empty, non-null objects, so code reading a new instance does not
        /// need null checks on them.
        /// </summary>
        public RewardAnalyticsData()
        {
            Currencies = new RewardCurrencies();
            Vanity = new RewardVanity();
        }

        #region RewardVanity
        /// <summary>
        /// Derives from Dictionary&lt;string, object&gt;, so it can be added straight into an event
        /// dictionary and is serialised as a plain key-value map.
        /// </summary>
        [Serializable]
        public class RewardVanity : Dictionary<string, object>
        {
            #region FromCustomisationSelections
            /// <summary>
            /// Unlike the other factories, this one returns null for null input instead of an empty
            /// vanity. Every slot key is always present, holding null when that slot has no item.
            /// </summary>
            public static RewardVanity FromCustomisationSelections(CustomisationSelections customisationSelections)
            {
                if (customisationSelections == null)
                {
                    return null;
                }

                var result = new RewardVanity
                {
                    {"bodyColor", AsIdOrNull(customisationSelections.ColourOption)},
                    {"bodyPattern", AsIdOrNull(customisationSelections.PatternOption)},
                    {"upperBody", AsIdOrNull(customisationSelections.CostumeTopOption)},
                    {"lowerBody", AsIdOrNull(customisationSelections.CostumeBottomOption)},
                    {"fullBody", AsIdOrNull(customisationSelections.CostumeFullOption)},
                    {"faceColor", AsIdOrNull(customisationSelections.FaceplateOption)},
                    {"victoryPose", AsIdOrNull(customisationSelections.VictoryPoseOption)},
                    {"nickname", AsIdOrNull(customisationSelections.NicknameOption)},
                    {"nameplate", AsIdOrNull(customisationSelections.NameplateOption)},
                    {"emoteTop", AsIdOrNull(customisationSelections.EmoteTopOption)},
                    {"emoteBottom", AsIdOrNull(customisationSelections.EmoteBottomOption)},
                    {"emoteRight", AsIdOrNull(customisationSelections.EmoteRightOption)},
                    {"emoteLeft", AsIdOrNull(customisationSelections.EmoteLeftOption)}
                };

                return result;
            }
            #endregion

            #region CompletetedPurchaseDto
            /// <summary>
            /// Null input, or a null purchase list, gives an empty vanity. Bundle ids from all
            /// purchases are flattened into one map keyed "0", "1", and so on. Purchases without
            /// bundles, and bundles with an empty id, are skipped without using up an index.
            /// </summary>
            public static RewardVanity FromCompletedPurchasesDto(CompletedPurchasesDto completedPurchasesDto)
            {
                var vanity = new RewardVanity();

                if (completedPurchasesDto?.PurchaseDtos == null)
                {
                    return vanity;
                }

                var index = 0;

                foreach (var completedPurchase in completedPurchasesDto.PurchaseDtos)
                {
                    if (completedPurchase?.PurchasedBundles == null)
                    {
                        continue;
                    }

                    foreach (var storeBundle in completedPurchase.PurchasedBundles)
                    {
                        if (string.IsNullOrEmpty(storeBundle.Id))
                        {
                            continue;
                        }

                        // The index is shared across the outer loop, so keys keep counting up from
                        // one purchase to the next and never repeat, which keeps Add from
                        // throwing.
                        vanity.Add(index.ToString(), storeBundle.Id);

                        index++;
                    }
                }

                return vanity;
            }
            #endregion

            #region ItemsAdded
            /// <summary>
            /// Returns an empty vanity for null input. Entries with quantity zero or below are
            /// skipped and do not advance the index, so the keys stay contiguous.
            /// </summary>
            public static RewardVanity FromItemsAdded(IEnumerable<ItemAddedDto> itemsAdded)
            {
                var vanity = new RewardVanity();

                if (itemsAdded == null)
                {
                    return vanity;
                }

                var index = 0;

                foreach (var addedItem in itemsAdded)
                {
                    var quantity = addedItem.GetItemAddedQuantity();

                    if (quantity <= 0)
                    {
                        continue;
                    }

                    var id = addedItem.GetItemId();

                    // Only currency entries carry their amount. For example, a currency item with
                    // quantity 50 is stored as its id followed by "+50", while any other item is
                    // stored as just its id.
                    if (addedItem.ContentType == "currencies")
                    {
                        id += $"+{quantity}";
                    }

                    vanity.Add(index.ToString(), id);
                    index++;
                }

                return vanity;
            }
            #endregion

            #region ItemsRemoved
            /// <summary>
            /// Mirrors FromItemsAdded for removals. Here a currency entry with quantity 20 becomes
            /// its id followed by "-20".
            /// </summary>
            public static RewardVanity FromItemsRemoved(IEnumerable<ItemRemovedDto> itemsRemoved)
            {
                var vanity = new RewardVanity();

                if (itemsRemoved == null)
                {
                    return vanity;
                }

                var index = 0;

                foreach (var addedItem in itemsRemoved)
                {
                    var quantity = addedItem.GetItemRemovedQuantity();

                    if (quantity <= 0)
                    {
                        continue;
                    }

                    var id = addedItem.GetItemId();

                    if (addedItem.ContentType == "currencies")
                    {
                        id += $"-{quantity}";
                    }

                    vanity.Add(index.ToString(), id);
                    index++;
                }

                return vanity;
            }
            #endregion

            /// <summary>
            /// Maps an unset selection to null so the slot key is kept with no value, instead of
            /// throwing on a null item.
            /// </summary>
            internal static string AsIdOrNull(IItemDefinition item)
            {
                return item != null ? item.FullItemId : null;
            }
        }
        #endregion RewardVanity

        #region UnclaimedReward
        /// <summary>
        /// A plain record of one unclaimed reward. Equality compares all nine fields, so two
        /// separate instances with identical values are equal.
        /// </summary>
        public class UnclaimedReward : IEquatable<UnclaimedReward>
        {
            public string Id;
            public string Currency;
            public string Type;
            public int Value;
            public string BundleId;

            public string StoreId;
            public int Quantity;

            public string Rarity;
            public string Source;

            /// <summary>
            /// Copies field by field. All fields are strings or ints, so the clone shares no
            /// mutable state with the original.
            /// </summary>
            public UnclaimedReward Clone()
            {
                return new UnclaimedReward
                {
                    Id = Id,
                    Currency = Currency,
                    Type = Type,
                    Value = Value,
                    BundleId = BundleId,
                    StoreId = StoreId,
                    Quantity = Quantity,
                    Rarity = Rarity,
                    Source = Source
                };
            }

            public Dictionary<string, object> ToDictionary()
            {
                var dictionary = new Dictionary<string, object>();

                dictionary.Add("id", Id);
                dictionary.Add("currency", Currency);
                dictionary.Add("type", Type);
                dictionary.Add("value", Value);
                dictionary.Add("bundleId", BundleId);
                dictionary.Add("storeId", StoreId);
                dictionary.Add("quanity", Quantity);
                dictionary.Add("rarity", Rarity);
                dictionary.Add("source", Source);

                return dictionary;
            }

            /// <summary>
            /// Strings are compared with ==, which compares contents in C#, so equal text in
            /// different string objects still counts as a match.
            /// </summary>
            public bool Equals(UnclaimedReward other)
            {
                if (other == null) return false;
                if (ReferenceEquals(this, other)) return true;

                return
                Id == other.Id &&
                Currency == other.Currency &&
                Type == other.Type &&
                Value == other.Value &&
                BundleId == other.BundleId &&
                StoreId == other.StoreId &&
                Quantity == other.Quantity &&
                Rarity == other.Rarity &&
                Source == other.Source;
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (ReferenceEquals(this, obj)) return true;
                // The exact type check means an instance of a derived type is never equal to a
                // base instance, even if every field matches.
                if (obj.GetType() != this.GetType()) return false;
                return Equals((UnclaimedReward)obj);
            }

            public override string ToString()
            {
                return $"[Id: {Id}, Currency: {Currency}, Type: {Type}, Value: {Value}, BundleId :{BundleId}, " +
                       $"StoreId :{StoreId}, Quantity :{Quantity}, Rarity :{Rarity}, Source :{Source}]";
            }
        }
        #endregion UnclaimedReward

        #region RewardCurrencies
        /// <summary>
        /// Holds a full balance snapshot. The store events keep one from before and one from after
        /// an action and compare them.
        /// </summary>
        [Serializable]
        public class RewardCurrencies : IEquatable<RewardCurrencies>
        {
            public int Kudos;
            public int Fame;
            public int Crown;
            public int CrownShards;
            public int GemsGranted;

            /// <summary>
            /// A field copy like this lets a caller keep a "before" snapshot that is not affected
            /// when the live balances change later.
            /// </summary>
            public RewardCurrencies Clone()
            {
                return new RewardCurrencies
                {
                    Kudos = Kudos,
                    Fame = Fame,
                    Crown = Crown,
                    CrownShards = CrownShards,
                    GemsGranted = GemsGranted,
                };
            }

            /// <summary>
            /// Produces the nested object written under the currencyBalancesBefore and
            /// currencyBalancesAfter keys.
            /// </summary>
            public Dictionary<string, object> ToDictionary()
            {
                var dictionary = new Dictionary<string, object>();

                dictionary.Add("kudos", Kudos);
                dictionary.Add("fame", Fame);
                dictionary.Add("crown", Crown);
                dictionary.Add("crownShards", CrownShards);
                dictionary.Add("gemsGranted", GemsGranted);

                return dictionary;
            }

            public bool Equals(RewardCurrencies other)
            {
                if (other == null) return false;
                if (ReferenceEquals(this, other)) return true;

                return
                    Kudos == other.Kudos &&
                    Fame == other.Fame &&
                    Crown == other.Crown &&
                    CrownShards == other.CrownShards &&
                    GemsGranted == other.GemsGranted;
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals((RewardCurrencies)obj);
            }

            public override string ToString()
            {
                return $"[Kudos: {Kudos}, Crowns: {Crown}, CrownShards: {CrownShards}, Fame: {Fame}, GemsGranted :{GemsGranted}]";
            }

            /// <summary>
            /// This is the usual multiply-by-397-then-XOR pattern, and it uses the same five fields
            /// as Equals, so equal balances hash alike. unchecked lets overflow wrap. For example,
            /// Kudos 1 with everything else 0 gives 397^4, which is 24,840,596,881 and wraps to
            /// -929,206,895. All zeros gives 0.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = Kudos;
                    hashCode = (hashCode * 397) ^ Fame;
                    hashCode = (hashCode * 397) ^ Crown;
                    hashCode = (hashCode * 397) ^ CrownShards;
                    hashCode = (hashCode * 397) ^ GemsGranted;
                    return hashCode;
                }
            }
        }
        #endregion RewardCurrencies
    }
    #endregion RewardsAnalyticsData
}
