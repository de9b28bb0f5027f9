/*
 * A dictionary of discovery settings groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class SettingsDiscoveryData : Dictionary<string, SettingsDiscoverySchema>
    {
    }
}
