/*
 * A dictionary of store settings groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSSettingsStoreData : Dictionary<string, CMSSettingsStoreSchema>
    {
    }
}
