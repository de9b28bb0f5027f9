/*
 * A dictionary of Symphony storefront groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSStoreSymphonyStorefrontsData : Dictionary<string, CMSStoreSymphonyStorefrontsSchema>
    {
    }
}
