/*
 * A dictionary of store bundle groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSStoreBundlesData : Dictionary<string, CMSStoreBundlesSchema>
    {
    }
}
