/*
 * Kinds of Symphony store bundle, with None as the default zero value.
 */
namespace BrisaRa.Store
{
    public enum SymphonyBundleType
    {
        None,
        Default,
        Discount,
        SeasonPass,
        CostumeSet,
        TierSkip
    }
}
