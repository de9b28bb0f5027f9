/*
 * Store transaction processor whose steps do no platform work. Beginning a transaction yields one
 * default PaymentOption and completes, completing a transaction echoes the DTO back unchanged, and
 * Shutdown and duplicate reports do nothing.
 */
using System;
using FallGuys.Store.Protocol.Client;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos;
using BrisaRa.CatapultServices;
using UniRx;
using MIVAREX.Utility;
using UnityEngine;

public partial class EGSIapTransactionProcessor : IStoreTransactionProcessor
{
    IEGSStoreRemoteService _storeRemoteService;

    public IObservable<PaymentOption> BeginTransaction(FGProduct fgProduct)
    {
        // Observable.Create runs this lambda once per subscription, so each subscriber gets its
        // own new PaymentOption.
        IObservable<PaymentOption> observable = Observable.Create<PaymentOption>(observer =>
        {
            observer.OnNext(new PaymentOption());
            observer.OnCompleted();
            return Disposable.Empty;
        });
        return observable;
    }

    public void Initialize(IStoreRemoteService storeRemoteService)
    {
        // The explicit cast throws InvalidCastException when the passed service does not implement
        // IEGSStoreRemoteService.
        _storeRemoteService = (IEGSStoreRemoteService)storeRemoteService;
    }

    public void Shutdown()
    {
    }

    public IObservable<CompletedPurchaseDto> OnCompleteTransaction(CompletedPurchaseDto completedPurchaseDto)
    {
        return Observable.Return(completedPurchaseDto);
    }

    public void OnTransactionReportedDuplicateByRemoteService(FGProduct fgProduct)
    {
    }
}
