/*
 * Declares the sym_store_bundles group, which describes how one store bundle looks and what it
 * offers. Its text fields (display name, description, subtitle, ribbon and corner labels) are
 * referenced localised strings. Its visuals come from a referenced tile image, pattern and
 * gradient backgrounds built on the customisable image schema, and a colour. The bundle_type field
 * is a nested collection that pairs a SymphonyStoreBundleType with optional season pass options,
 * each holding a list of typed item ids.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    [CMSGroup("sym_store_bundles", false)]
    public class CMSStoreSymphonyBundlesSchema : CMSDataGroup
    {
        [CMSField("display_name")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString DisplayName { get; private set; }

        [CMSField("bundle_description")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString Description { get; private set; }

        [CMSField("bundle_type_subtitle")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString Subtitle { get; private set; }

        [CMSField("rarity")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSRaritySchema ItemRarity { get; private set; }

        [CMSField("has_stock")]
        public bool HasStock { get; private set; }

        [CMSField("bundle_type")]
        public SymphonyBundleOption BundleOption { get; private set; }

        [CMSField("bundle_tile_image")]
        [CMSReference]
        [CMSDefault(null)]
        public DlcImagesSchema TileImage { get; private set; }

        [CMSField("bundle_background_custom_pattern_image")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSStoreSymphonyCustomisableImageSchema CustomPatternBackground { get; private set; }

        [CMSField("bundle_background_custom_gradient_image")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSStoreSymphonyCustomisableImageSchema CustomGradientBackground { get; private set; }

        [CMSField("bundle_background_custom_colour")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSColour BackgroundColour { get; private set; }

        /// <summary>
        /// Each label has a boolean show flag kept separate from its text; the flag and the text
        /// are read independently of each other.
        /// </summary>
        [CMSField("show_ribbon_label")]
        public bool ShowRibbonLabel { get; private set; }

        [CMSField("ribbon_label_text")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString RibbonLabelText { get; private set; }

        [CMSField("show_corner_label")]
        public bool ShowCornerLabel { get; private set; }

        [CMSField("corner_label_text")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString CornerLabelText { get; private set; }
    }

    /// <summary>
    /// Nested under bundle_type. The CMS field inside is also named bundle_type and holds the enum
    /// value itself.
    /// </summary>
    public class SymphonyBundleOption : CMSDataCollection
    {
        [CMSField("bundle_type")]
        public SymphonyStoreBundleType BundleType { get; private set; }

        [CMSField("bundle_options")]
        [CMSDefault(null)]
        public SeasonPassBundleOption[] SeasonPassBundleOptions { get; private set; }
    }

    public class SeasonPassBundleOption : CMSDataCollection
    {
        [CMSField("items")]
        [CMSDefault(null)]
        public SymphonyBundleOptionItem[] Items { get; private set; }
    }

    /// <summary>
    /// An item entry: a SymphonyStoreBundleOptionItemType plus an id whose default is an empty
    /// string.
    /// </summary>
    public class SymphonyBundleOptionItem : CMSDataCollection
    {
        [CMSField("type")]
        public SymphonyStoreBundleOptionItemType Type { get; private set; }

        [CMSField("item_id")]
        [CMSDefault("")]
        public string Id { get; private set; }
    }
}
