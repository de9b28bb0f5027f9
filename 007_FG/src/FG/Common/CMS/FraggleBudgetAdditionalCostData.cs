/*
 * A dictionary of additional fraggle budget cost groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class FraggleBudgetAdditionalCostData : Dictionary<string, CMSFraggleBudgetAdditionalCostSchema>
    {
    }
}
