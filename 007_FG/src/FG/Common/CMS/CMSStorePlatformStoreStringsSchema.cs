/*
 * Holds four localised texts for a platform store: three purchase button labels and an in-app
 * purchase disclaimer. Each is tagged with CMSReference and a declared default of null, so a
 * caller reading any of them should expect it may be missing.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CMSStorePlatformStoreStringsSchema : CMSDataCollection
    {
        [CMSField("normal_purchase_button_text")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString NormalPurchaseButtonText { get; private set; }

        [CMSField("hold_purchase_button_text")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString HoldPurchaseButtonText { get; private set; }

        [CMSField("iap_purchase_button_text")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString IapPurchaseButtonText { get; private set; }

        [CMSField("iap_disclaimer_text")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString IapDisclaimerText { get; private set; }
    }
}
