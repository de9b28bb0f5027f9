/*
 * Handles store purchases that need no payment. Each Begin method returns a
 * SymphonyNoPaymentOption carrying only the product's store, storefront, section, bundle and slot
 * ids as a single-value observable. No payment line is built, and the pass option index is not
 * recorded. On completion it broadcasts one purchase event per purchased bundle and returns the
 * completed DTO unchanged, with no item removal.
 */
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using System;

namespace BrisaRa.CatapultServices
{
    public class SymphonyNoPaymentTransactionProcessor : ISymphonyStoreTransactionProcessor
    {
        private ISymphonyStoreRemoteService _storeRemoteService;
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
            SymphonyNoPaymentOption paymentOption = new SymphonyNoPaymentOption()
            {
                StoreId = fgProduct.StoreId,
                SectionId = fgProduct.StoreSectionId,
                StorefrontId = fgProduct.StorefrontId,
                BundleId = fgProduct.StoreBundleId,
                BundleSlotId = fgProduct.StoreSlotId,
            };
            return UniRx.Observable.Return(paymentOption);
        }

        public IObservable<PaymentOption> BeginCostumeTransaction(SymphonyFGProduct fgProduct)
        {
            SymphonyNoPaymentOption paymentOption = new SymphonyNoPaymentOption()
            {
                StoreId = fgProduct.StoreId,
                SectionId = fgProduct.StoreSectionId,
                StorefrontId = fgProduct.StorefrontId,
                BundleId = fgProduct.StoreBundleId,
                BundleSlotId = fgProduct.StoreSlotId,
            };
            return UniRx.Observable.Return(paymentOption);
        }

        /// <summary>
        /// The option is built the same way as for items and costumes; bundleOption does not go
        /// into it.
        /// </summary>
        public IObservable<PaymentOption> BeginPassTransaction(SymphonyFGProduct fgProduct, int bundleOption)
        {
            SymphonyNoPaymentOption paymentOption = new SymphonyNoPaymentOption()
            {
                StoreId = fgProduct.StoreId,
                SectionId = fgProduct.StoreSectionId,
                StorefrontId = fgProduct.StorefrontId,
                BundleId = fgProduct.StoreBundleId,
                BundleSlotId = fgProduct.StoreSlotId,
            };
            return UniRx.Observable.Return(paymentOption);
        }

        public IObservable<SymphonyCompletedPurchaseDto> OnCompleteTransaction(SymphonyCompletedPurchaseDto completedPurchaseDto, PaymentOption paymentOption)
        {
            foreach (var b in completedPurchaseDto.PurchasedBundles)
            {
                // Each event gets the same Items list from the completed purchase.
                Events.Broadcaster.Instance.Broadcast<SymphonyBundlePurchasedEvent>(new SymphonyBundlePurchasedEvent() { Bundle = b, Items = completedPurchaseDto.Items });
            }

            // The DTO is passed back as received, so later steps see the server's result
            // unchanged.
            return UniRx.Observable.Return(completedPurchaseDto);
        }

        /// <summary>
        /// Nothing to undo or report for a duplicate free purchase.
        /// </summary>
        public void OnTransactionReportedDuplicateByRemoteService(SymphonyFGProduct fgProduct)
        {
        }
    }
}
