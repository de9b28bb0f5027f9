/*
 * Declares the Symphony counterpart of IStoreTransactionProcessor, initialized with an
 * ISymphonyStoreRemoteService. It has separate begin calls for items, costumes and passes, and the
 * pass call takes an extra int bundleOption. OnCompleteTransaction takes a PaymentOption, the type
 * the begin calls yield, alongside the completed purchase.
 */
using System;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa.CatapultServices
{
    public interface ISymphonyStoreTransactionProcessor
    {
        void Initialize(ISymphonyStoreRemoteService storeRemoteService);
        void Shutdown();

        IObservable<PaymentOption> BeginItemTransaction(SymphonyFGProduct fgProduct);
        IObservable<PaymentOption> BeginCostumeTransaction(SymphonyFGProduct fgProduct);
        IObservable<PaymentOption> BeginPassTransaction(SymphonyFGProduct fgProduct, int bundleOption);
        IObservable<SymphonyCompletedPurchaseDto> OnCompleteTransaction(SymphonyCompletedPurchaseDto completedPurchaseDto, PaymentOption paymentOption);
        void OnTransactionReportedDuplicateByRemoteService(SymphonyFGProduct fgProduct);
    }
}
