namespace BrisaRa.Store
{
    /// <summary>
    /// Popup asking the player to confirm a store purchase; confirming runs the purchase the
    /// opening screen handed in, cancelling just closes it.
    /// </summary>
    public class PurchaseConfirmationScreenViewModel : BasePurchaseConfirmationScreenViewModel
    {
        private PurchaseConfirmationPopupData _data;

        public string Title => _data?.ChosenItemTitle ?? _data?.BundleData?.BundleCMS?.DisplayName;
        public string Subtitle => _data?.ChosenItemSubtitle;

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is PurchaseConfirmationPopupData popupData)
            {
                _data = popupData;
                SetupPurchaseButtonData();
                RaiseAllPropertiesChanged();
            }
        }

        public void OnConfirm()
        {
            if (IsBeingRemoved)
                return;

            HideScreen();
            _data?.OnPurchaseConfirmed?.Invoke();
        }

        public void OnCancel()
        {
            if (IsBeingRemoved)
                return;

            HideScreen();
        }
    }
}
