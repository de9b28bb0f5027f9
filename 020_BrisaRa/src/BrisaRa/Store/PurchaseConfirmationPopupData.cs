namespace BrisaRa.Store
{
    using System;

    /// <summary>
    /// What the purchase confirmation popup is opened with: the bundle, and, when only one piece
    /// of it is being bought, that piece with its title and subtitle.
    /// </summary>
    public class PurchaseConfirmationPopupData
    {
        public SymphonyStoreBundleData BundleData;
        public SymphonyStoreBundleData.BundleItem ChosenItem;
        public string ChosenItemTitle;
        public string ChosenItemSubtitle;
        public Action OnPurchaseConfirmed;
    }
}
