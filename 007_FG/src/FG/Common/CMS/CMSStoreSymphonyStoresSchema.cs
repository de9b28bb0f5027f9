/*
 * Declares the sym_stores group: a referenced currency storefront, an opacity for unfocused
 * storefronts defaulting to 1, and a nested platform store strings collection read from the
 * egs_store_strings field.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("sym_stores", false)]
    public class CMSStoreSymphonyStoresSchema : CMSDataGroup
    {
        private const string StoreStringsFieldId = "egs_store_strings";

        [CMSField("currency_storefront")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSStoreSymphonyStorefrontsSchema CurrencyStorefront { get; private set; }

        [CMSField("unfocused_storefront_opacity")]
        [CMSDefault(1f)]
        public float UnfocusedStorefrontOpacity { get; private set; }

        [CMSField("egs_store_strings")]
        [CMSDefault(null)]
        public CMSStorePlatformStoreStringsSchema PlatformStoreStrings { get; private set; }
    }
}
