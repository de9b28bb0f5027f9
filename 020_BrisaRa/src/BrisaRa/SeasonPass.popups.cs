using System;
using BrisaRa.CatapultServices;
using BrisaRa.Store;
using BrisaRa.UI.Core;
using BrisaRa.UI.SeasonPass;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa
{
    public partial class SeasonPass
    {
        /// <summary>
        /// The fame pass intro popup is also the purchase confirmation: the purchase of the picked
        /// option starts only when it is confirmed.
        /// </summary>
        public static void ShowFamePassIntroAndConfirmationPopup(SymphonySeasonPassPurchaseConfirmationData data)
        {
            UIManager.Instance.ShowScreen<FamePassIntroPopupViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Popup,
                Transition = ScreenTransitionType.FadeInAndOut,
                RewiredMap = InputMap.SymphonyStorePopup,
                UseScrim = true,
                Data = new FamePassIntroPopupData
                {
                    OnClosed = confirmed =>
                    {
                        if (confirmed)
                        {
                            Instance.BeginSeasonPassPurchase(data);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Buys the picked option of the season's pass bundle through the current season's store;
        /// the purchasing flow lasts until the services report the pass as owned, or the
        /// transaction fails.
        /// </summary>
        private void BeginSeasonPassPurchase(SymphonySeasonPassPurchaseConfirmationData data)
        {
            var seasonPass = CurrentSeason?.SeasonPass;
            var bundleDto = data.StoreBundleDto as SeasonPassBundleDto;
            if (seasonPass == null || bundleDto == null)
            {
                return;
            }

            var product = new SymphonyFGProduct(
                seasonPass.Store?.Id,
                seasonPass.StoreFront?.Id,
                seasonPass.StoreSection?.Id,
                bundleDto.BundleSlotId,
                bundleDto.BundleId,
                SymphonyDtoUtils.GetItemPurchaseOptionFromBundleIndex(bundleDto, data.BundleOptionIndex));

            IsSeasonPassPurchasingFlow = true;
            CatapultServices.CatapultServices.Instance.SymphonyStoreService
                .BeginPassTransaction(product, data.BundleOptionIndex)
                .Subscribe(_ => { }, error => IsSeasonPassPurchasingFlow = false);
        }
    }
}
