/*
 * Builds store payment options for purchases that cost an item, and deducts that item through the
 * item handler once the purchase completes. Each Begin method reads the product's ItemPurchaseDto
 * into an ItemPaymentLine keyed "Type.Id". It wraps that line with the product's store,
 * storefront, section, bundle and slot ids in an option emitted by a single-value observable.
 * BeginPassTransaction also looks up the matching season pass bundle and records the chosen bundle
 * option. OnCompleteTransaction broadcasts one event per purchased bundle, then resolves that
 * bundle's item cost and hands it to HandleItemRemoval. Initialize must run first so that
 * _itemHandler is set.
 */
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using System;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class SymphonyItemPaymentTransactionProcessor : ISymphonyStoreTransactionProcessor
    {
        private ISymphonyStoreRemoteService _storeRemoteService;
        /// <summary>
        /// Set only in Initialize and read by HandleItemRemoval, so completing a transaction before
        /// Initialize has run fails on a null handler.
        /// </summary>
        private IItemHandler _itemHandler;
        public void Initialize(ISymphonyStoreRemoteService storeRemoteService)
        {
            _storeRemoteService = storeRemoteService;
            _itemHandler = ServiceUtils.GetGenericItemHandler();
        }

        public void Shutdown()
        {
        }

        public IObservable<PaymentOption> BeginItemTransaction(SymphonyFGProduct fgProduct)
        {
            // The product's PurchaseDto must be an ItemPurchaseDto; with any other type the cast
            // gives null and the member access below throws.
            ItemPurchaseDto itemPurchaseDto = fgProduct.PurchaseDto as ItemPurchaseDto;
            // For an item with Type "a" and Id "b", the line id is "a.b"; a null Quantity becomes
            // 0.
            ItemPaymentLine paymentLine = new ItemPaymentLine()
            {
                ItemId = itemPurchaseDto.Item.Type + "." + itemPurchaseDto.Item.Id,
                Quantity = itemPurchaseDto.Item.Quantity.GetValueOrDefault()
            };

            string storeId = fgProduct.StoreId;
            string sectionId = fgProduct.StoreSectionId;
            string storefrontId = fgProduct.StorefrontId;

            SymphonyItemPaymentOption paymentOption = new SymphonyItemPaymentOption()
            {
                StoreId = storeId,
                StorefrontId = storefrontId,
                SectionId = sectionId,
                BundleId = fgProduct.StoreBundleId,
                BundleSlotId = fgProduct.StoreSlotId,
                Line = paymentLine,
            };

            // Emits the option once and completes immediately, since no remote call is needed to
            // build it.
            return UniRx.Observable.Return(paymentOption);
        }

        public IObservable<PaymentOption> BeginCostumeTransaction(SymphonyFGProduct fgProduct)
        {
            ItemPurchaseDto itemPurchaseDto = fgProduct.PurchaseDto as ItemPurchaseDto;
            ItemPaymentLine paymentLine = new ItemPaymentLine()
            {
                ItemId = itemPurchaseDto.Item.Type + "." + itemPurchaseDto.Item.Id,
                Quantity = itemPurchaseDto.Item.Quantity.GetValueOrDefault()
            };

            string storeId = fgProduct.StoreId;
            string sectionId = fgProduct.StoreSectionId;
            string storefrontId = fgProduct.StorefrontId;

            // Same fields as the item option, plus the product's ItemsIds.
            SymphonyCostumeSetPaymentOption paymentOption = new SymphonyCostumeSetPaymentOption()
            {
                StoreId = storeId,
                StorefrontId = storefrontId,
                SectionId = sectionId,
                BundleId = fgProduct.StoreBundleId,
                BundleSlotId = fgProduct.StoreSlotId,
                Line = paymentLine,
                ItemsIds = fgProduct.ItemsIds,
            };
            return UniRx.Observable.Return(paymentOption);
        }

        public IObservable<PaymentOption> BeginPassTransaction(SymphonyFGProduct fgProduct, int bundleOption)
        {
            ItemPurchaseDto itemPurchaseDto = fgProduct.PurchaseDto as ItemPurchaseDto;
            ItemPaymentLine paymentLine = new ItemPaymentLine()
            {
                ItemId = itemPurchaseDto.Item.Type + "." + itemPurchaseDto.Item.Id,
                Quantity = itemPurchaseDto.Item.Quantity.GetValueOrDefault()
            };

            string storeId = fgProduct.StoreId;
            string sectionId = fgProduct.StoreSectionId;
            string storefrontId = fgProduct.StorefrontId;

            // Fetches the bundles listed for this store, storefront and section.
            var bundles = SymphonyDtoUtils.GetBundles(storeId, fgProduct.StorefrontId, sectionId);
            if (bundles != null)
            {
                SeasonPassBundleDto bundle = null;
                // The loop has no break, so if several bundles share the id the last one wins; a
                // matching bundle that is not a SeasonPassBundleDto leaves bundle null.
                foreach (var b in bundles)
                {
                    if (b.BundleId == fgProduct.StoreBundleId)
                        bundle = b as SeasonPassBundleDto;
                }

                if (bundle != null)
                {
                    // The bundle and slot ids come from the looked-up bundle, not from the
                    // product, and bundleOption travels as Option.
                    SymphonySeasonPassItemPaymentOption paymentOption = new SymphonySeasonPassItemPaymentOption()
                    {
                        StoreId = storeId,
                        StorefrontId = storefrontId,
                        SectionId = sectionId,
                        BundleId = bundle.BundleId,
                        Option = bundleOption,
                        BundleSlotId = bundle.BundleSlotId,
                        Line = paymentLine,
                    };

                    return UniRx.Observable.Return(paymentOption);
                }
                else
                {
                    // Callers get null, not an empty observable, when no season pass bundle
                    // matches.
                    return null;
                }
            }
            else
            {
                // Also null when no bundle list is found for this store location.
                return null;
            }
        }
        public IObservable<SymphonyCompletedPurchaseDto> OnCompleteTransaction(SymphonyCompletedPurchaseDto completedPurchaseDto, PaymentOption paymentOption)
        {
            foreach (var bundle in completedPurchaseDto.PurchasedBundles)
            {
                // Every bundle's event carries the whole Items list of the completed purchase, and
                // it is sent before that bundle's item is removed.
                Events.Broadcaster.Instance.Broadcast<SymphonyBundlePurchasedEvent>(new SymphonyBundlePurchasedEvent() { Bundle = bundle, Items = completedPurchaseDto.Items });
                var seasonPassBundle = bundle as SeasonPassBundleDto;
                if (seasonPassBundle != null)
                {
                    HandlePassOnCompleteTransaction(seasonPassBundle, paymentOption);
                }
                else
                {
                    HandleItemsOnCompleteTransaction(bundle);
                }
            }

            return UniRx.Observable.Return(completedPurchaseDto);
        }

        /// <summary>
        /// Uses the option index held by the payment option to pick which season pass option's item
        /// cost to deduct.
        /// </summary>
        void HandlePassOnCompleteTransaction(SeasonPassBundleDto seasonPassBundleDto, PaymentOption paymentOption)
        {
            if (paymentOption == null)
            {
                Debug.LogError("Payment option was null");
                return;
            }

            if (seasonPassBundleDto == null)
            {
                Debug.LogError("SeasonPass Bundle Dto was null");
                return;
            }

            int option = paymentOption.GetOptionOrDefault();
            if (option < 0)
            {
                Debug.LogError("Payment option was -1 and defaulted to 0!");
            }

            // We might not have conveyed the option, assume it's the first
            option = Math.Max(0, option);

            // With three Options, index 3 falls through and logs "There are not 4 options";
            // indices 0 to 2 are used.
            if (seasonPassBundleDto.Options != null && option < seasonPassBundleDto.Options.Count)
            {
                // A null option entry or a purchase option that is not an item purchase removes
                // nothing.
                ItemPurchaseDto itemPurchaseDto = seasonPassBundleDto.Options[option]?.PurchaseOption as ItemPurchaseDto;

                if (itemPurchaseDto != null)
                {
                    HandleItemRemoval(itemPurchaseDto);
                }
            }
            else
            {
                Debug.LogError($"There are not {option + 1} options in the retrieved bundle!");
            }
        }

        /// <summary>
        /// Only default, discount and costume set bundles are checked for an item purchase option;
        /// any other bundle type removes nothing.
        /// </summary>
        void HandleItemsOnCompleteTransaction(SymphonyStoreBundleDto bundle)
        {
            ItemPurchaseDto itemPurchaseDto = null;
            if (bundle is DefaultBundleDto defaultBundleDto)
            {
                itemPurchaseDto = defaultBundleDto.PurchaseOption as ItemPurchaseDto;
            }
            else if (bundle is DiscountBundleDto discountBundleDto)
            {
                itemPurchaseDto = discountBundleDto.PurchaseOption as ItemPurchaseDto;
            }
            else if (bundle is CostumeSetBundleDto costumeSetBundleDto)
            {
                itemPurchaseDto = costumeSetBundleDto.PurchaseOption as ItemPurchaseDto;
            }
            if (itemPurchaseDto != null)
            {
                HandleItemRemoval(itemPurchaseDto);
            }
        }
        
        void HandleItemRemoval(ItemPurchaseDto purchaseDto)
        {
            int quantity;
            // If the handler reports no quantity for this item, nothing is removed and nothing is
            // logged.
            if (_itemHandler.TryGetQuantity(purchaseDto.Item.Type, purchaseDto.Item.Id, out quantity))
            {
                // Passes both the quantity currently held and the purchased quantity, with a null
                // purchased quantity read as 0.
                var itemRounDto = ItemDtoUtils.CreateItemRemovedDto(purchaseDto.Item.Type, purchaseDto.Item.Id,
                    quantity, purchaseDto.Item.Quantity.GetValueOrDefault());
                if (!_itemHandler.TryRemoveItem(itemRounDto))
                {
                    Debug.LogWarning("Item was not removed! " + purchaseDto.Item.Id);
                }
            }
        }

        /// <summary>
        /// Duplicate reports from the remote service need no action here.
        /// </summary>
        public void OnTransactionReportedDuplicateByRemoteService(SymphonyFGProduct fgProduct)
        {
        }
    }
}
