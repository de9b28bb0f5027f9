/*
 * Declares the fraggle_items_budget group, which describes one placeable item: its name, stock
 * count and stock key, cost flags, obstacle placement settings, and an array of cost entries. Each
 * cost entry stores its type as a raw string and exposes it as a CostType through a switch, so an
 * unrecognised string falls back to None instead of failing. CMSFraggleBudgetAdditionalCostSchema
 * reuses the same cost entry class for its extra costs.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("fraggle_items_budget", true)]
    public class CMSFraggleBudgetSchema : CMSDataGroup
    {
        [CMSField("item_name")]
        public string ItemName { get; private set; }

        [CMSField("stock")]
        public int Stock { get; private set; }

        [CMSField("stock_key")]
        public string StockKey { get; private set; }

        [CMSField("is_cost_dynamic")]
        public bool IsCostDynamic { get; private set; }

        [CMSField("first_free")]
        public bool FirstFree { get; private set; }

        [CMSField("settings")]
        public CMSFraggleObstacleSettings Settings { get; private set; }

        [CMSField("costs")]
        public CMSFraggleBudgetCostsSchema[] Costs { get; private set; }
    }

    public class CMSFraggleBudgetCostsSchema : CMSDataCollection
    {
        [CMSField("cost_type")]
        public string TypeAsString { get; private set; }

        /// <summary>
        /// Matches cost_type exactly and case-sensitively, so "Physics", an empty string or null
        /// all yield CostType.None. The property is recomputed on every read.
        /// </summary>
        public CostType Type
        {
            get
            {
                switch(TypeAsString)
                {
                    case "additive":
                        return CostType.Additive;
                    case "base":
                        return CostType.Base;
                    case "graphics":
                        return CostType.Graphics;
                    case "network":
                        return CostType.Network;
                    case "physics":
                        return CostType.Physics;
                    default:
                        return CostType.None;
                }
            }
        }

        [CMSField("cost_disable")]
        public bool Disable { get; private set; }

        [CMSField("cost_key")]
        [CMSDefault("")]
        public string Key { get; private set; }

        [CMSField("cost_amount")]
        public int Amount { get; private set; }
    }

    /// <summary>
    /// Per-item placement options nested under the settings field: whether overlap and scaling are
    /// allowed, whether scaling is uniform, and the minimum and maximum scale as floats.
    /// </summary>
    public class CMSFraggleObstacleSettings : CMSDataCollection
    {
        [CMSField("is_overlapping_enabled")]
        public bool IsOverlappingEnabled { get; private set; }

        [CMSField("is_scaling_enabled")]
        public bool IsScalingEnabled { get; private set; }

        [CMSField("is_scaling_uniform")]
        public bool IsScalingUniform { get; private set; }

        [CMSField("minimum_scale")]
        public float MinimumScale { get; private set; }

        [CMSField("maximum_scale")]
        public float MaximumScale { get; private set; }
    }
}
