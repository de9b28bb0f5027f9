/*
 * Holds the product descriptions used by the store and two transaction processors: one for bundles
 * paid with inventory items and one for free bundles. A processor is initialized with the store
 * remote service and the generic item handler. BeginTransaction turns a product into a payment
 * option, and OnCompleteTransaction adjusts local inventory once a completed purchase arrives. The
 * item processor subtracts the spent items locally; the free processor passes the purchase through
 * unchanged.
 */
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using NoPaymentDto = FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Identifies a bundle by store, section and bundle IDs and carries its payment, which each
    /// processor downcasts to its own payment DTO type.
    /// </summary>
    public class FGProduct
    {
        public string StoreId { get; set; }
        public string StoreSectionId { get; set; }
        public string StoreBundleId { get; set; }
        public PaymentDto Payment { get; set; }

        public FGProduct(string storeId, string storeSectionId, string storeBundleId, PaymentDto payment)
        {
            StoreId = storeId;
            StoreSectionId = storeSectionId;
            StoreBundleId = storeBundleId;
            Payment = payment;
        }

        public override string ToString()
        {
            return $"StoreId: {StoreId}, StoreSectionId: {StoreSectionId}, StoreBundleId: {StoreBundleId}";
        }
    }

    /// <summary>
    /// Always passes a null Payment to the base, so its pricing lives in PurchaseDto and the IAP
    /// fields instead.
    /// </summary>
    public class SymphonyFGProduct : FGProduct
    {
        public string StorefrontId { get; set; }
        public string StoreSlotId { get; set; }

        public PurchaseDto PurchaseDto { get; set; }
        public string IapId { get; set; }
        public string IapDisplayCostLocalString { get; set; }
        public List<string> ItemsIds { get; set; }
        public IapRegionPriceDto IapRegionPriceDto { get; set; }

        public SymphonyFGProduct(
            string storeId,
            string storefrontId,
            string storeSectionId,
            string storeSlotId,
            string storeBundleId,
            PurchaseDto purchase,
            string iapId = null,
            string iapDisplayCostLocalString = null,
			List<string> itemsIds = null,
            IapRegionPriceDto iapRegionPriceDto = null
        ) : base(storeId, storeSectionId, storeBundleId, payment: null)
        {
            StorefrontId = storefrontId;
            StoreSlotId = storeSlotId;
            PurchaseDto = purchase;
            IapId = iapId;
            IapDisplayCostLocalString = iapDisplayCostLocalString;
            ItemsIds = itemsIds;
            IapRegionPriceDto = iapRegionPriceDto;
        }

        public override string ToString()
        {
            return $"StoreId: {StoreId}, StorefrontId: {StorefrontId}, StoreSectionId: {StoreSectionId}, StoreSlotId: {StoreSlotId}, StoreBundleId: {StoreBundleId}, ItemsIds: {ItemsIds}";
        }
    }

    public class ItemPaymentTransactionProcessor : IStoreTransactionProcessor
    {
        IStoreRemoteService _storeRemoteService;
        IItemHandler _itemHandler;

        /// <summary>
        /// Must be called before OnCompleteTransaction, which uses the item handler set here.
        /// </summary>
        public void Initialize(IStoreRemoteService storeRemoteService)
        {
            _storeRemoteService = storeRemoteService;
            _itemHandler = ServiceUtils.GetGenericItemHandler();
        }
        public void Shutdown() {
        }

        /// <summary>
        /// Expects Payment to be an ItemPaymentDto, since the as cast yields null otherwise. Each
        /// line's item ID joins type and id with a dot, e.g. type "a" and id "b" give "a.b", and a
        /// missing quantity becomes 0.
        /// </summary>
        public IObservable<PaymentOption> BeginTransaction(FGProduct fgProduct)
        {
            ItemPaymentDto option = fgProduct.Payment as ItemPaymentDto;
            List<ItemPaymentLine> lines = new List<ItemPaymentLine>();

            foreach(ItemPaymentLineDto line in option.Items)
            {
                var paymentLine = new ItemPaymentLine {
                    ItemId = line.Type + "." + line.Id,
                    Quantity = line.Quantity.GetValueOrDefault()
                };
                lines.Add(paymentLine);
            }

            ItemPaymentOption itemPaymentOption = new ItemPaymentOption
            {
                StoreId = fgProduct.StoreId,
                StoreSectionId = fgProduct.StoreSectionId,
                StoreBundleId = fgProduct.StoreBundleId,
                Lines = lines.ToArray()
            };
            return Observable.Return(itemPaymentOption);
        }
        /// <summary>
        /// Takes the first payment option of each purchased bundle as an item payment and subtracts
        /// each of its lines from local inventory.
        /// </summary>
        public IObservable<CompletedPurchaseDto> OnCompleteTransaction(CompletedPurchaseDto completedPurchaseDto)
        {
            foreach (StoreBundleDto bundle in completedPurchaseDto.PurchasedBundles)
            {
                ItemPaymentDto itemPaymentDto = (ItemPaymentDto)bundle.PaymentOptions[0];
                foreach(ItemPaymentLineDto line in itemPaymentDto.Items)
                {
                    int oldQuantity;
                    bool gotQuantity = _itemHandler.TryGetQuantity(line.Type, line.Id, out oldQuantity);

                    // Items the handler cannot report a quantity for are skipped, since the
                    // removal DTO needs the quantity currently held.
                    if (!gotQuantity) 
                        continue;

                    // The removal DTO gets both the quantity held and the quantity spent from the
                    // payment line, with a missing quantity becoming 0.
                    var itemRemoved = ItemDtoUtils.CreateItemRemovedDto(line.Type, line.Id, oldQuantity, line.Quantity.GetValueOrDefault());

                    if (!_itemHandler.TryRemoveItem(itemRemoved))
                    {
                        Debug.LogWarning($"Item was not removed! {line.Id}");
                    }
                }
            }

            return Observable.Return(completedPurchaseDto);
        }

        /// <summary>
        /// Nothing is done locally when the remote service reports a duplicate transaction.
        /// </summary>
        public void OnTransactionReportedDuplicateByRemoteService(FGProduct fgProduct)
        {
        }
    }
    /// <summary>
    /// Handles bundles with no cost: the payment option carries only identifiers, and completion
    /// changes no inventory.
    /// </summary>
    public class NoPaymentTransactionProcessor : IStoreTransactionProcessor
    {
        IStoreRemoteService _storeRemoteService;
        IItemHandler _itemHandler;

        public void Initialize(IStoreRemoteService storeRemoteService)
        {
            _storeRemoteService = storeRemoteService;
            _itemHandler = ServiceUtils.GetGenericItemHandler();
        }
        public void Shutdown()
        {
        }

        /// <summary>
        /// The option carries only the product's store, section and bundle IDs.
        /// </summary>
        public IObservable<PaymentOption> BeginTransaction(FGProduct fgProduct)
        {
            NoPaymentDto option = fgProduct.Payment as NoPaymentDto;
            NoPaymentOption noPaymentOption = new NoPaymentOption
            {
                StoreId = fgProduct.StoreId,
                StoreSectionId = fgProduct.StoreSectionId,
                StoreBundleId = fgProduct.StoreBundleId,
            };
            return Observable.Return(noPaymentOption);
        }
        /// <summary>
        /// The completed purchase is emitted unchanged with no inventory change.
        /// </summary>
        public IObservable<CompletedPurchaseDto> OnCompleteTransaction(CompletedPurchaseDto completedPurchaseDto)
        {
            return Observable.Return(completedPurchaseDto);
        }

        public void OnTransactionReportedDuplicateByRemoteService(FGProduct fgProduct)
        {
        }
    }
}
