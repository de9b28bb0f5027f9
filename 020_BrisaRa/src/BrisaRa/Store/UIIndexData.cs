/*
 * Groups storefront, section and bundle indices into one value-type position.
 */
namespace BrisaRa.Store
{
    public struct UIIndexData
    {
        public int StorefrontIndex;
        public int SectionIndex;
        public int BundleIndex;
    }
}
