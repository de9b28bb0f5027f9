/*
 * Declares a purchase flow whose Initialize receives an IStoreRemoteService. BeginTransaction
 * turns an FGProduct into an observable PaymentOption, and OnCompleteTransaction takes and yields
 * a CompletedPurchaseDto. A separate callback takes a product the remote service reported as a
 * duplicate.
 */
using System;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos;

namespace BrisaRa.CatapultServices
{
    public interface IStoreTransactionProcessor
    {
        void Initialize(IStoreRemoteService storeRemoteService);
        void Shutdown();

        IObservable<PaymentOption> BeginTransaction(FGProduct fgProduct);
        IObservable<CompletedPurchaseDto> OnCompleteTransaction(CompletedPurchaseDto completedPurchaseDto);
        void OnTransactionReportedDuplicateByRemoteService(FGProduct fgProduct);
    }
}
