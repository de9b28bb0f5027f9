using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa.Store
{
    /// <summary>
    /// What a season pass purchase confirmation is opened with: the pass's store bundle and which
    /// of its purchase options (plain pass or pass bundle) was picked.
    /// </summary>
    public class SymphonySeasonPassPurchaseConfirmationData
    {
        public SymphonyStoreBundleDto StoreBundleDto;
        public int BundleOptionIndex;
    }
}
