/*
 * A dictionary of Symphony store bundle groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSStoreSymphonyBundlesData : Dictionary<string, CMSStoreSymphonyBundlesSchema>
    {
    }
}
