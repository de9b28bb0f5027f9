/*
 * Runs an EOS ecom checkout for a CMS IAP ID. The ID is mapped to its EGS offer ID from CMS data.
 * Checkout wraps the callback-based EOS call in an observable that emits the result code.
 * ProcessTransactionResult then turns that code into a unit on success or an error otherwise.
 */
using System;
using Epic.OnlineServices;
using Epic.OnlineServices.Ecom;
using FallGuys;
using BrisaRa.CatapultServices.Exceptions;
using UniRx;
using MIVAREX.Utility;

public class EGSTransactionService
{
	public IObservable<Unit> PurchaseProduct(string productCMSId)
	{
		EcomInterface ecomInterface = PlayEveryWare.EpicOnlineServices.EOSManager.Instance.GetEOSEcomInterface();
		if (ecomInterface == null)
		{
			GDbg.DebugLogError($"[{nameof(EGSTransactionService)}] failed to purchase product. ecom interface was null");
			return null;
		}
		
		var productIdForPurchase  = GetProductIdForPurchase( productCMSId );
		// Missing CMS data, an unknown CMS ID or an empty EGS product ID all arrive here as null
		// or empty, and they surface as an error observable rather than an exception.
		if(productIdForPurchase.IsNullOrEmpty())
		{
			return Observable.Throw<Unit>( new Exception("[EGSTransactionService] ProductId not found"));
		}

		var observable = Checkout(ecomInterface, productIdForPurchase);

		return observable.ContinueWith(result =>
		{
			return ProcessTransactionResult(result);
		});
	}

	private string GetProductIdForPurchase(string productCMSId)
	{
		FG.Common.CMS.CMSIapsSchema iapSchema = null;
		var data = FG.Common.CMS.CMSLoader.Instance.CMSData?.Iaps;
		if (data == null || !data.TryGetValue(productCMSId, out iapSchema))
		{
			return null;
		}

		return iapSchema.EGS.ProductId;
	}

	private IObservable<Result> Checkout(EcomInterface ecomInterface, string productID)
	{
		// The checkout request is sent only on subscription, and it is sent again for each
		// subscriber. The state overload passes productID into the lambda.
		return Observable.CreateWithState<Result, string>(productID, (productId, observer) =>
		{
			CheckoutOptions loginOptions = new CheckoutOptions();

			CheckoutEntry entry = new CheckoutEntry();
			entry.OfferId = productId;
			loginOptions.Entries = new CheckoutEntry[] { entry };
			loginOptions.LocalUserId = EOSManagerFG.AccountID;
		
			// The result code is emitted, and the observable completes, only from inside the EOS
			// callback, after the checkout is logged.
			ecomInterface.Checkout(ref loginOptions, null, (ref CheckoutCallbackInfo data) =>
			{
				this.OnCheckoutCompletion(data);
				observer.OnNext(data.ResultCode);
				observer.OnCompleted();
			});

			// Disposing the subscription does not cancel a checkout that has already been
			// requested.
			return Disposable.Empty;
		});
	}
	
	private void OnCheckoutCompletion(CheckoutCallbackInfo data)
	{
		GDbg.DebugLog($"[EGSTransactionService] Checkout Finished - {data.ResultCode}");
        if (data.ResultCode == Epic.OnlineServices.Result.Success)
        {
	        GDbg.DebugLog($"[EGSTransactionService] Checkout TransactionID - {data.TransactionId}");
        }
    }
	
	private IObservable<Unit> ProcessTransactionResult(Result transactionResult)
	{
		switch (transactionResult)
		{
			// Every result code other than Success becomes a TransactionCancelledException,
			// whatever the reason for the failure.
			case Result.Success:
				return Observable.ReturnUnit();
			default :
				return Observable.Throw<Unit>(new TransactionCancelledException($"[EGSTransactionService] transaction unsuccessful - {transactionResult}"));
		}
	}
}
