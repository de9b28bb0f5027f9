/*
 * Declares settings_matchmaking_multiplay_regions entries holding two strings. DisplayNameId is
 * tagged with the key name, and RegionId with region_id.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class SettingsMultiplayRegionsData : Dictionary<string, SettingsMultiplayRegion>{}
    
    [CMSGroup("settings_matchmaking_multiplay_regions")]
    public class SettingsMultiplayRegion : CMSDataGroup
    {
        [CMSField("name")] public string DisplayNameId { get; private set; }
        [CMSField("region_id")] public string RegionId { get; private set; }
    }
}
