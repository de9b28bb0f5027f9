using System;
using System.Collections.Generic;
using BrisaRa.CatapultServices;
using Rennelor.Tools.MVVM;
using UniRx;
using UnityEngine;

namespace BrisaRa.Store
{
    /// <summary>
    /// The legacy store screen: steps back through its views and runs one purchase at a time
    /// through the game services' store, announcing the end of each purchase whatever its result.
    /// </summary>
    public class StoreManagerViewModel : ViewModel
    {
        [SerializeField, Tooltip("The store's views, first to last; going back shows the one before the last active one")]
        private List<GameObject> _views = new List<GameObject>();

        /// <summary>
        /// Static so menus elsewhere can block their own transitions while a purchase is open.
        /// </summary>
        public static bool ProcessingTransaction { get; private set; }

        public void SetCharacterCamera()
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                canvas.worldCamera = Camera.main;
            }
        }

        public void SetPreviousView()
        {
            for (int i = _views.Count - 1; i > 0; i--)
            {
                if (_views[i] != null && _views[i].activeSelf)
                {
                    _views[i].SetActive(false);
                    _views[i - 1].SetActive(true);
                    return;
                }
            }
        }

        /// <summary>
        /// A request while another purchase is open is dropped.
        /// </summary>
        public void BeginTransactionRequest(FGProduct product)
        {
            StoreService storeService = BrisaRa.CatapultServices.CatapultServices.Instance?.StoreService;
            if (ProcessingTransaction || storeService == null)
            {
                return;
            }

            ProcessingTransaction = true;
            storeService.BeginTransaction(product).Subscribe(
                completedPurchase => Debug.Log($"[StoreManagerViewModel] Purchase of {product.StoreBundleId} completed"),
                exception =>
                {
                    Debug.LogWarning($"[StoreManagerViewModel] Purchase of {product.StoreBundleId} failed: {exception.Message}");
                    EndTransaction();
                },
                EndTransaction);
        }

        private void EndTransaction()
        {
            ProcessingTransaction = false;
            Events.Broadcaster.Instance.Broadcast(new StoreTransactionCompletedEvent());
        }
    }
}
