/*
 * Routes store purchases to a processor chosen by payment type, and exposes the remote store
 * service's data. Processors are registered for payment DTO types and initialised with the remote
 * service. BeginTransaction picks one by the exact runtime type of the product's payment and lets
 * it start the transaction. It then sends the resulting payment option to the remote purchase,
 * lets the processor finish, and sends analytics. Store data and the refresh gate pass straight
 * through to the remote service.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using static CatapultAnalyticsClient;
using static CatapultAnalyticsClient.Store;
using FallGuys.Store.Protocol.Client.Commands.Purchase;
using FallGuys.Store.Protocol.Client.Dtos;
using BrisaRa.CatapultServices.Exceptions;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class StoreService
    {
        /// <summary>
        /// Keyed by exact type, so a subclass of a registered payment type finds no processor.
        /// </summary>
        private Dictionary<Type, IStoreTransactionProcessor> _transactionProviders;
        private const string TransactionProviderNotFoundKey = "store_no_provider_error";
        /// <summary>
        /// Looked for as text inside the error message to detect a receipt the server has already
        /// redeemed.
        /// </summary>
        private const int ServerCodeReceiptAlreadyRedeemed = 301000004;

        private static readonly Type IapPaymentType = typeof(IapPaymentDto);
        
        public IStoreRemoteService RemoteService { get; private set; }
        public StoreDto PrimaryStore => RemoteService.PrimaryStore;
        public StoreDto SecondaryStore => RemoteService.SecondaryStore;
        public DateTime? LastUpdate => RemoteService.LastUpdate;

        public StoreService(IStoreRemoteService storeRemoteService)
        {
            _transactionProviders = new Dictionary<Type, IStoreTransactionProcessor>();
            RemoteService = storeRemoteService;
        }

        /// <summary>
        /// Rejects types not derived from PaymentDto. A second registration for the same type
        /// throws from Add, after the processor has already been initialised.
        /// </summary>
        public void RegisterProcessor(Type paymentType, IStoreTransactionProcessor transactionProcessor)
        {
            if (!typeof(PaymentDto).IsAssignableFrom(paymentType))
            {
                throw new Exception($"{paymentType.Name} is not a PaymentDto");
            }

            transactionProcessor.Initialize(RemoteService);
            _transactionProviders.Add(paymentType, transactionProcessor);
            Debug.Log($"Register transaction provider [{paymentType} => {transactionProcessor}]");
        }

        public IObservable<CompletedPurchaseDto> BeginTransaction(FGProduct fgProduct)
        {
            IStoreTransactionProcessor transactionProvider;
            Type paymentType = fgProduct.Payment.GetType();
            if (_transactionProviders.TryGetValue(paymentType, out transactionProvider))
            {
                Debug.Log($"Begin transaction using provider [{transactionProvider}] | storeBundle: [{fgProduct.StoreBundleId}]");
                // Captured before the purchase so the analytics can record the player's currencies
                // as they were beforehand.
                var currenciesBefore = AnalyticsUtilsClient.GetCurrenciesOfPlayer();
                return transactionProvider.BeginTransaction(fgProduct).ContinueWith(CompleteTransaction).DoOnError(exception =>
                {
                    Debug.Log($"Serverside transaction error");
                    // DoOnError only observes the error. It still reaches the caller, and the
                    // completion and analytics steps are skipped.
                    if (exception.Message.ToLower().Contains(ServerCodeReceiptAlreadyRedeemed.ToString()))
                    {
                        transactionProvider.OnTransactionReportedDuplicateByRemoteService(fgProduct);
                    }
                }).ContinueWith(transactionProvider.OnCompleteTransaction)
                .ContinueWith(x => SendTransactionAnalytics(x, fgProduct, currenciesBefore));
            }
            else
            {
                // A missing processor is reported as an observable error rather than thrown.
                return Observable.Throw<CompletedPurchaseDto>(
                    new TransactionProviderNotFoundException(TransactionProviderNotFoundKey, paymentType));
            }
        }

        private IObservable<CompletedPurchaseDto> CompleteTransaction(
            PaymentOption paymentOption)
        {
            return RemoteService.PurchaseBundle(paymentOption);
        }

        public void ShouldUpdateStore(bool shouldUpdate)
        {
            if (RemoteService != null)
            {
                RemoteService.ShouldUpdate = shouldUpdate;
            }
        }
        
        private IObservable<CompletedPurchaseDto> SendTransactionAnalytics(CompletedPurchaseDto completedPurchaseDto, FGProduct fgProduct, CatapultAnalyticsClient.RewardAnalyticsData.RewardCurrencies currenciesBefore)
        {   
            Debug.Log($"[StoreService] Send Transaction analytics");
            // Exact type comparison, so only IapPaymentDto itself counts as an in-app purchase.
            // Every other payment is tracked as a soft purchase.
            if (fgProduct.Payment.GetType() == IapPaymentType)
            {
                StoreIAPEvent.TrackEvent(fgProduct, currenciesBefore);
            }
            else
            {
                StoreSoftPurchaseEvent.TrackEvent(fgProduct, currenciesBefore, completedPurchaseDto?.Items);
            }
            return Observable.Return(completedPurchaseDto);
        }
    }
}
