/*
 * Declares the store_bundles group: a bundle with an optional referenced display name and rarity,
 * plus a reward that nests an array of reward items. Each reward item names its RewardItem group
 * type and an item id. Quantity defaults to 1 and bonus defaults to 0. The display name, rarity,
 * reward and item array all default to null.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("store_bundles", false)]
    public class CMSStoreBundlesSchema : CMSDataGroup
    {
        [CMSField("display_name")]
        [CMSReference]
        [CMSDefault(null)]
        public LocalisedString DisplayName { get; private set; }

        [CMSField("rarity")]
        [CMSReference]
        [CMSDefault(null)]
        public CMSRaritySchema ItemRarity { get; private set; }

        [CMSField("reward")]
        [CMSDefault(null)]
        public StoreBundleReward Reward { get; private set; }

        public class StoreBundleReward : CMSDataCollection
        {
            [CMSField("inventory_items")]
            [CMSDefault(null)]
            public StoreBundleRewardItem[] Items { get; private set; }
        }

        public class StoreBundleRewardItem : CMSDataCollection
        {
            [CMSField("type")]
            public RewardItem.RewardItemGroup Type { get; private set; }

            [CMSField("item_id")]
            public string ItemId { get; private set; }

            [CMSField("quantity")]
            [CMSDefault(1)]
            public int Quantity { get; private set; }

            [CMSField("bonus")]
            [CMSDefault(0)]
            public int Bonus { get; private set; }
        }
    }
}
