/*
 * A dictionary of Symphony store section groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSStoreSymphonySectionsData : Dictionary<string, CMSStoreSymphonySectionsSchema>
    {
    }
}
