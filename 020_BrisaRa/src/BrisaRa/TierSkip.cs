using System;
using BrisaRa.CatapultServices;
using BrisaRa.Store;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using UniRx;

namespace BrisaRa
{
    /// <summary>
    /// Buys fame tier skips: opens the purchase confirmation popup and runs the skip bundle's
    /// purchase through the store service as a pass transaction.
    /// </summary>
    public class TierSkip : Singleton<TierSkip>
    {
        /// <summary>
        /// The popup's close callback runs on every close path, confirmed or not.
        /// </summary>
        public static void ShowConfirmationPopup(TierSkipPurchaseConfirmationPopup.Data data, Action onClosed)
        {
            UIManager.Instance.ShowScreen<TierSkipPurchaseConfirmationPopup>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                RewiredMap = InputMap.SymphonyStorePopup,
                Transition = ScreenTransitionType.FadeInAndOut,
                Data = data,
                OnClosedAction = onClosed,
                UseScrim = true,
            });
        }

        /// <summary>
        /// onSuccess runs once the store service has completed the purchase; onError gets the
        /// failure of any step.
        /// </summary>
        public void BeginTierSkipTransactionRequest(SymphonyFGProduct product, int bundleOption, Action onSuccess, Action<Exception> onError)
        {
            CatapultServices.CatapultServices.Instance.SymphonyStoreService.BeginPassTransaction(product, bundleOption)
                .Subscribe(_ => onSuccess?.Invoke(), e => onError?.Invoke(e));
        }

        private void Awake()
        {
            RegisterInstance(this);
        }
    }
}
