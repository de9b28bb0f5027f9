/*
 * A dictionary of Symphony store groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSStoreSymphonyStoresData : Dictionary<string, CMSStoreSymphonyStoresSchema>
    {
    }
}
