/*
 * A dictionary of fraggle item budget groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class FraggleBudgetData : Dictionary<string, CMSFraggleBudgetSchema>
    {
    }
}
