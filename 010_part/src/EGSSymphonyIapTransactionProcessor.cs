/*
 * Symphony transaction processor that sends item, costume and pass purchases the same way through
 * the EGS native store's checkout service, ignoring the pass bundle option. A purchase emits a
 * default PaymentOption once checkout succeeds. Completing a purchase broadcasts one
 * SymphonyBundlePurchasedEvent for each purchased bundle and echoes the DTO back.
 */
using System;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using BrisaRa.CatapultServices;
using UniRx;
using UnityEngine;

public class EGSSymphonyIapTransactionProcessor : ISymphonyStoreTransactionProcessor
{
	public void Initialize(ISymphonyStoreRemoteService storeRemoteService)
	{
	}
	
	public void Shutdown()
	{
	}

	public IObservable<PaymentOption> BeginItemTransaction(SymphonyFGProduct fgProduct)
	{
		return BeginTransaction(fgProduct);
	}
		
	public IObservable<PaymentOption> BeginCostumeTransaction(SymphonyFGProduct fgProduct)
	{
		return BeginTransaction(fgProduct);
	}
	
	public IObservable<PaymentOption> BeginPassTransaction(SymphonyFGProduct fgProduct, int bundleOption)
	{
		return BeginTransaction(fgProduct);
	}

	public IObservable<PaymentOption> BeginTransaction(SymphonyFGProduct fgProduct)
	{
		// When the current native store is not an EGSNativeStore, the null-conditionals make this
		// return null instead of an observable. A checkout error skips ContinueWith and passes
		// through.
		return (FG.Common.PlatformServices.Current?.NativeStore as EGSNativeStore)?.TransactionServiceInstance.PurchaseProduct(fgProduct.IapId)
				.ContinueWith(_ => Observable.Return(new PaymentOption()));
	}

	public IObservable<SymphonyCompletedPurchaseDto> OnCompleteTransaction(SymphonyCompletedPurchaseDto completedPurchaseDto, PaymentOption paymentOption)
	{
		foreach (var bundle in completedPurchaseDto.PurchasedBundles)
		{
			// Each event carries the purchase's full Items list, not only the items of that
			// bundle.
			Events.Broadcaster.Instance.Broadcast(new SymphonyBundlePurchasedEvent{Bundle = bundle, Items = completedPurchaseDto.Items});
		}
        return Observable.Return(completedPurchaseDto);
	}
	
	public void OnTransactionReportedDuplicateByRemoteService(SymphonyFGProduct fgProduct)
	{
	}

}
