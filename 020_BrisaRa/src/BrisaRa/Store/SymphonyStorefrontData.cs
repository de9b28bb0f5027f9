using System.Collections.Generic;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa.Store
{
    /// <summary>
    /// One storefront of the store as the screens show it: its DTO, the titles and icon of its
    /// quick navigation button, and the sections built from it.
    /// </summary>
    public class SymphonyStorefrontData
    {
        public SymphonyStorefrontDto StorefrontDto;

        public string Title;
        public string QuickNavTitle;
        public string QuickNavIconId;

        public string StoreId;
        public float UnfocusedOpacity;

        public List<SymphonyStoreSectionData> Sections;

        public SymphonyStorefrontData(bool removeInvalidBundles, SymphonyStorefrontDto storefrontDto, string title, string quickNavTitle, string storeId, float unfocusedOpacity, string quickNavIconId)
        {
            StorefrontDto = storefrontDto;
            Title = title;
            QuickNavTitle = quickNavTitle;
            QuickNavIconId = quickNavIconId;
            StoreId = storeId;
            UnfocusedOpacity = unfocusedOpacity;

            // Built last, as the sections read the fields above.
            Sections = SymphonyDataUtils.GetStoreSections(this, removeInvalidBundles);
        }

        /// <summary>
        /// A storefront shown on its own (e.g. a currency popup), without a navigation button;
        /// its bundles are shown focused, so the ones that can't be offered are left out.
        /// </summary>
        public SymphonyStorefrontData(bool bundlesFocused, SymphonyStorefrontDto storefrontDto, string storeId, float unfocusedOpacity)
            : this(bundlesFocused, storefrontDto, string.Empty, string.Empty, storeId, unfocusedOpacity, string.Empty)
        {
        }

        /// <summary>
        /// A storefront is worth showing only when at least one of its sections is left.
        /// </summary>
        public bool IsDataValid()
        {
            return Sections != null && Sections.Count > 0;
        }
    }
}
