namespace BrisaRa.Store
{
    /// <summary>
    /// One slot of the season pass upsell's bundle list, bound by the popup's view.
    /// </summary>
    public class SeasonPassSymphonyBundleSlotData
    {
    }
}
