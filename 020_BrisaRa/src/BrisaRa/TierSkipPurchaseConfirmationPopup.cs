using System;
using BrisaRa.UI.Core;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa
{
    /// <summary>
    /// Popup that asks the player to confirm a tier skip purchase: it shows the tier the skip
    /// reaches and runs the purchase only when confirm is pressed.
    /// </summary>
    public class TierSkipPurchaseConfirmationPopup : ScreenViewModel
    {
        /// <summary>
        /// Payload passed through ScreenMetaData.Data.
        /// </summary>
        public class Data
        {
            public int NewLevel;
            public Action OnConfirmation;
            public SeasonPassBundleDto SeasonPassBundleDto;
            public SeasonPassOptionDto SeasonPassOptionDto;
        }

        private Data _data;

        public int NewLevel => _data?.NewLevel ?? 0;

        public override void SetData(object data)
        {
            base.SetData(data);
            _data = data as Data;
            RaisePropertyChanged(nameof(NewLevel));
        }

        public void OnConfirmPressed()
        {
            _data?.OnConfirmation?.Invoke();
            HideScreen();
        }

        public void OnCancelPressed()
        {
            HideScreen();
        }
    }
}
