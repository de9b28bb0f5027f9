namespace BrisaRa.Store
{
    using BrisaRa.CatapultServices;

    /// <summary>
    /// Confirmation screen for an ordinary bundle: a confirm buys the whole bundle, after the
    /// confirmation popup unless the wallet is short (then the store service opens the currency
    /// popup straight away).
    /// </summary>
    public class SymphonyStoreDefaultConfirmationScreen : SymphonyStoreConfirmationScreen
    {
        public override void OnConfirm()
        {
            if (IsProcessing || IsOwned || !IsViewOnTop || PurchaseButtonStateDisabled)
            {
                return;
            }

            if (PurchaseButtonState == PurchaseButtonUIState.Refill)
            {
                OnPurchaseBundle();
            }
            else
            {
                ShowPurchaseConfirmation(OnPurchaseBundle);
            }
        }

        private void OnPurchaseBundle()
        {
            // Checked again when the popup's callback fires, as the state may have changed meanwhile.
            if (!IsProcessing && !IsOwned && !PurchaseButtonStateDisabled)
            {
                SymphonyStoreService symphonyStoreService = CatapultServices.Instance?.SymphonyStoreService;
                symphonyStoreService?.PurchaseBundle(_bundleData, OnTransactionBegin, GrantRewards, OnTransactionError, () => OnTransactionCompleted(_bundleData));
            }
        }
    }
}
