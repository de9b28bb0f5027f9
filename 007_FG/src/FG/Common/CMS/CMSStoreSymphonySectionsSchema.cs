/*
 * Declares the sym_store_sections group: a named section with a height, a refresh timer flag, an
 * order preference and an array of bundle slots. Each slot names a bundle slot id and a tile
 * layout. The layout width and height and the section height all default to 1.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("sym_store_sections", false)]
    public class CMSStoreSymphonySectionsSchema : CMSDataGroup
    {
        [CMSField("name")]
        public string Name { get; private set; }

        [CMSField("section_height")]
        [CMSDefault(1)]
        public int SectionHeight { get; private set; }

        [CMSField("show_refresh_timer")]
        [CMSDefault(false)]
        public bool ShowRefreshTimer { get; private set; }

        [CMSField("bundle_slots")]
        public SymphonyStoreBundleSlot[] BundleSlots { get; private set; }

        [CMSField("order_preference")]
        [CMSDefault(0)]
        public int OrderPreference { get; private set; }
    }

    public class SymphonyStoreBundleSlot : CMSDataCollection
    {
        /// <summary>
        /// The slot id is a plain string, not a CMS reference to a bundle group.
        /// </summary>
        [CMSField("bundle_slot")]
        public string BundleSlotId { get; private set; }

        [CMSField("layout")]
        public SymphonyStoreBundleSlotLayout Layout { get; private set; }
    }

    public class SymphonyStoreBundleSlotLayout : CMSDataCollection
    {
        [CMSField("tile_width")]
        [CMSDefault(1)]
        public int Width { get; private set; }

        [CMSField("tile_height")]
        [CMSDefault(1)]
        public int Height { get; private set; }
    }
}
