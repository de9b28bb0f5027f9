/*
 * Declares the fraggle_items_budget_additional_costing group, a list of cost entries, and looks up
 * the amount for one cost type.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("fraggle_items_budget_additional_costing", true)]
    public class CMSFraggleBudgetAdditionalCostSchema : CMSDataGroup
    {
        [CMSField("additional_costs")]
        public CMSFraggleBudgetCostsSchema[] Costs { get; private set; }

        /// <summary>
        /// Returns Amount from the first entry whose parsed Type matches, or 0 when none match. For
        /// example, [physics 5, physics 9] gives 5 for Physics.
        /// </summary>
        public int GetAdditiveAmount(CostType costType)
        {
            var schemas = Costs;
            foreach(var cost in schemas)
            {
                if (cost.Type == costType)
                    return cost.Amount;
            }
            return 0;
        }
    }
}
