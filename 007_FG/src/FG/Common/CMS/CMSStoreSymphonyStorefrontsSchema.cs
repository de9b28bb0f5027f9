/*
 * Declares the sym_storefronts group: a storefront's referenced name and quick-access name, a
 * quick-access icon id defaulting to an empty string, and a show_main_store flag that defaults to
 * true rather than false.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("sym_storefronts", false)]
    public class CMSStoreSymphonyStorefrontsSchema : CMSDataGroup
    {
        [CMSField("name")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString Name { get; private set; }

        [CMSField("quick_access_name")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString QuickAccessName { get; private set; }

        [CMSField("quick_access_icon")]
        [CMSDefault("")]
        public string QuickAccessIconId { get; private set; }

        [CMSField("show_main_store")]
        [CMSDefault(true)]
        public bool ShowMainStore { get; private set; }
    }
}
